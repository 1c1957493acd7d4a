// Stand-in for Unity's UnityEngine.AudioSource: plays nothing, but records what it was asked to play.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        // Every clip passed to Play (the current clip) or PlayOneShot, in order.
        public readonly List<AudioClip> playedClips = new List<AudioClip>();

        [field: SerializeField]
        public AudioClip clip { get; set; }

        [field: SerializeField]
        public float volume { get; set; } = 1f;

        [field: SerializeField]
        public bool mute { get; set; }

        [field: SerializeField]
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            playedClips.Add(clip);
            isPlaying = true;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip == null)
            {
                return;
            }
            playedClips.Add(clip);
            isPlaying = true;
        }
    }
}
