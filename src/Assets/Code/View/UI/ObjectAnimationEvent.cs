/*
 * Base for UI objects animated by the Animator triggers "Show" and "Hide", whose coroutines wait
 * until ContinueGame is called. _isPlayingAnimation links the two: WaitUntilAnimationFinished sets
 * it and yields a frame at a time until ContinueGame clears it, so without that call the coroutine
 * never ends. Other public methods start or stop particles and play sounds or character voices by
 * name.
 */
using System.Collections;
using Assets.Code.Data;
using Assets.Code.Manager;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code.View.UI
{
    public class ObjectAnimationEvent : SerializedMonoBehaviour
    {
        public Animator Animator;
        protected bool _isPlayingAnimation;
        public bool IsVisible;

        public virtual IEnumerator Show()
        {
            // Activated before the trigger because an inactive object's Animator does not run.
            gameObject.SetActive(true);
            Animator.SetTrigger("Show");
            // Set before waiting, so callers see the new state while the animation plays. Hide
            // clears it first for the same reason.
            IsVisible = true;
            yield return WaitUntilAnimationFinished();
        }

        public virtual IEnumerator Hide()
        {
            IsVisible = false;
            Animator.SetTrigger("Hide");
            yield return WaitUntilAnimationFinished();
        }

        public virtual void Deactivate()
        {
            gameObject.SetActive(false);
        }

        protected IEnumerator WaitUntilAnimationFinished()
        {
            // Set on entry, so a ContinueGame call made before this point is lost and the wait
            // goes on.
            _isPlayingAnimation = true;
            while (_isPlayingAnimation)
            {
                yield return null;
            }
        }

        public void ContinueGame()
        {
            _isPlayingAnimation = false;
        }

        public void StartParticles(string particlesName)
        {
            ParticlesManager.Instance.StartParticles(transform, particlesName);
        }

	    public void StopParticles(string particlesName)
	    {
            ParticlesManager.Instance.StopParticles(transform, particlesName);
        }
		
        public void PlaySound(string soundName)
        {
            SoundManager.Instance.PlaySound(soundName);
        }

        public void PlayVoice(DataCharacter dataCharacter, string soundName)
        {
            // Checked first so a missing key logs a warning instead of throwing from the
            // dictionary indexer. A sound that is found plays at volume 1.
            if (dataCharacter.VoiceProfile.Sounds.ContainsKey(soundName))
            {
                var sound = dataCharacter.VoiceProfile.Sounds[soundName];
                SoundManager.Instance.Play(sound, 1f);
            }
            else 
            {
                Debug.LogWarning($"PlayVoice {dataCharacter.KeyName} do not have voice {soundName}");
            }
        }
    }
}
