// Stand-in for Unity's UnityEngine.Animator: a trigger or a bool moves to a state whose clip plays in game time and then
// sends its controller's animation events to the scripts of the animator's object; other parameters are ignored.
using System.Collections;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [field: SerializeField]
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void SetBool(string name, bool value)
        {
            PlayClip();
        }

        public void SetFloat(string name, float value)
        {
        }

        public void SetInteger(string name, int value)
        {
        }

        public void SetTrigger(string name)
        {
            PlayClip();
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
        }

        private void PlayClip()
        {
            RuntimeAnimatorController controller = runtimeAnimatorController;
            MonoBehaviour host = GetComponent<MonoBehaviour>();
            if (controller == null || controller.EndEvents.Count == 0 || !isActiveAndEnabled || host == null || !host.isActiveAndEnabled)
            {
                return;
            }
            host.StartCoroutine(Clip(controller));
        }

        private IEnumerator Clip(RuntimeAnimatorController controller)
        {
            yield return new WaitForSeconds(controller.ClipLength);
            foreach (string animationEvent in controller.EndEvents)
            {
                foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
                {
                    Lifecycle.Send(script, animationEvent);
                }
            }
        }
    }
}
