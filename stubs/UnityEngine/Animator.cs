// Stand-in for Unity's UnityEngine.Animator: animation parameters and states are accepted and ignored.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [field: SerializeField]
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void SetBool(string name, bool value)
        {
        }

        public void SetFloat(string name, float value)
        {
        }

        public void SetInteger(string name, int value)
        {
        }

        public void SetTrigger(string name)
        {
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
        }
    }
}
