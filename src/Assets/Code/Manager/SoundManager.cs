/*
 * Plays background music through one audio source and sound effects through another. Music changes
 * go through SetMusic: if a clip is already loaded, a coroutine fades the old track out and the
 * new one in; otherwise the new clip is set and played at once. Effects go through Play, which
 * fires one-shots so they can overlap. PlayRandom avoids repeating the last clip chosen for a
 * name, PlaySound looks clips up by key, and PlayWithDelay waits before calling Play.
 */
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using System;
using System.Collections;
using System.Collections.Generic;
using RentaBex.Common.Plugin.Manager.Coroutine;
using UnityEngine;

using DG.Tweening;

namespace Assets.Code.Manager
{
    public class SoundManager : SerializedMonoBehaviour
    {
        /// <summary>
        /// Assigned in OnEnable, so it points at whichever instance was enabled most recently.
        /// </summary>
        public static SoundManager Instance;

        [Title("Audio sources")]
        public AudioSource AudioSourceMusic;
        public AudioSource AudioSourceSoundFX;

        [Title("Music clips")]
        public AudioClip MenuMusic;
        public AudioClip InGameMusic;

        [Title("Audio clips")]
        public AudioClip[] PickCards;
        public AudioClip[] ShoveCards;
        public AudioClip Shoot;
        public AudioClip SlotMachineSuccess;
        public AudioClip SlotMachineFailure;
        public AudioClip DynamiteFuse;
        public AudioClip DynamiteExplosion;

        [Title("Audio UI clips")]
        public AudioClip ButtonClick;
        public AudioClip ButtonRelease;
        public AudioClip ButtonToggle;
        public AudioClip MainMenuButton;
        public AudioClip UnrollingPoster;
        public AudioClip PanelOpen;
        public AudioClip PanelClose;
        public AudioClip TabOpen;

        [Title("Animations Sounds")]
        public Dictionary<string, AudioClip> Sounds;

        private void OnEnable()
        {
            Instance = this;
        }

        // Start is called before the first frame update
        void Start()
        {
        }

        /// <summary>
        /// Stores, for each sound name, the index PlayRandom chose last; -1 means nothing has been
        /// chosen yet.
        /// </summary>
        private Dictionary<string, int> _dicMultiAudioClips = new Dictionary<string, int>();



        public void SetMusicVolume(float volume)
        {
            float initialVolume = AudioSourceMusic.volume;

            AudioSourceMusic.volume = volume;
            // Mute follows the volume, and PlayMusic refuses to play while muted.
            AudioSourceMusic.mute = volume == 0;

            // Restarts playback only on a change from zero to above zero, since music that was
            // muted never started. For example, 0 to 0.4 calls PlayMusic, but 0.4 to 0.6 only
            // changes the volume.
            if (initialVolume == 0 && volume > 0)
            {
                PlayMusic();
            }
        }

        public void SetSoundFXVolume(float volume)
        {
            AudioSourceSoundFX.volume = volume;
            AudioSourceSoundFX.mute = volume == 0;
        }

        public void PlayMusic()
        {
            if (AudioSourceMusic != null)
            {
                AudioSourceMusic.loop = true;
                if (!AudioSourceMusic.mute) AudioSourceMusic.Play();
            }
        }

        public void SetMusic(AudioClip audioClip)
        {
            // Asking for the track already loaded does nothing, so it neither restarts nor fades.
            if (AudioSourceMusic.clip == audioClip) return;

            // The fade is used only when a previous clip exists; the very first clip is set
            // directly below.
            if(AudioSourceMusic.clip != null)
            {
                StartCoroutine(FadeMusic(audioClip));
                return;
            }

            AudioSourceMusic.clip = audioClip;
            PlayMusic();
        }

        IEnumerator FadeMusic(AudioClip newMusic)
        {
             // The fade-up returns to the volume read here. For example, 0.8 goes to 0 and back to
             // 0.8, so a SetMusicVolume call made during the fade is overwritten.
             float initialVolume = AudioSourceMusic.volume;
            // Fader down the current music
            yield return DOTween.To(() => AudioSourceMusic.volume, x => AudioSourceMusic.volume = x, 0f, 0.5f).WaitForCompletion();

            // Change the music clip
            AudioSourceMusic.clip= newMusic;
            PlayMusic();

            // Fader up the new music
            yield return DOTween.To(() => AudioSourceMusic.volume, x => AudioSourceMusic.volume = x, initialVolume, 0.5f).WaitForCompletion();

        }

        public void PlayMenuMusic()
        {
            SetMusic(MenuMusic);
        }

        public void PlayInGameMusic()
        {
            SetMusic(InGameMusic);
        }

        public void Play(AudioClip audioClip, float volumeModifier = 1)
        {
            if (AudioSourceSoundFX != null)
            {
                AudioSourceSoundFX.loop = false;
                // PlayOneShot lets effects overlap on one source, and volumeModifier scales the
                // clip relative to the source volume.
                AudioSourceSoundFX.PlayOneShot(audioClip, volumeModifier);
            }
        }

        public void PlayWithDelay(AudioClip audioClip, float delay)
        {
            CoroutineManager.StartCoroutine(PlayAsync(audioClip, delay));
        }

        public void PlayRandom(string soundName, AudioClip[] audioClips, float volumeModifier = 1)
        {
            var previousRandom = -1;
            if (_dicMultiAudioClips.ContainsKey(soundName))
            {
                previousRandom = _dicMultiAudioClips[soundName];
            }
            else
            {
                _dicMultiAudioClips.Add(soundName, -1);
            }

            int random = previousRandom;
            // Redraws until the index differs from the previous one. For example, with 3 clips and
            // a previous index of 1, draws of 1, 1, 2 end on 2.
            while (random == previousRandom)
            {
                random = UnityEngine.Random.Range(0, audioClips.Length);
                // With a single clip every draw would match, so the loop breaks after the first
                // draw instead of spinning.
                if (audioClips.Length <= 1) break;
            }

            _dicMultiAudioClips[soundName] = random;

            Play(audioClips[random], volumeModifier);
            return;
        }

        internal void PlaySound(string soundName)
        {
            // A missing key logs an error with this component as context instead of throwing.
            if (Sounds.ContainsKey(soundName))
                Play(Sounds[soundName]);
            else
                Debug.LogError("Sound " + soundName + " not found in SoundManager", this);
        }

        public void PlayPickCard()
        {
            PlayRandom("PickCards", PickCards);
        }

        public void PlayShoveCard()
        {
            PlayRandom("ShoveCards", ShoveCards);
        }

        public void PlayButtonClick()
        {
            Play(ButtonClick);
        }

        public void PlayButtonRelease()
        {
            Play(ButtonRelease);
        }

        public void PlayButtonToggle()
        {
            Play(ButtonToggle);
        }

        public void PlayMainMenuButton()
        {
            Play(MainMenuButton);
        }

        public void PlayUnrollingPoster()
        {
            Play(UnrollingPoster);
        }

        public void PlaySpecialButton()
        {
            // Plays the same clip as PlayButtonToggle.
            Play(ButtonToggle);
        }

        public void PlayPanelOpen()
        {
            Play(PanelOpen);
        }

        public void PlayPanelClose()
        {
            Play(PanelClose);
        }

        public void PlayTabOpen()
        {
            Play(TabOpen);
        }

        public void PlayShoot()
        {
            Play(Shoot);
        }

        public void PlaySlotMachineSuccess()
        {
            Play(SlotMachineSuccess);
        }

        public void PlaySlotMachineFailure()
        {
            Play(SlotMachineFailure);
        }

        public void PlayDynamiteFuse()
        {
            Play(DynamiteFuse);
        }

        public void PlayDynamiteExplosion()
        {
            Play(DynamiteExplosion);
        }

        private IEnumerator PlayAsync(AudioClip audioClip, float time)
        {
            // WaitForSeconds counts scaled time, so the delay stretches or pauses with
            // Time.timeScale.
            yield return new WaitForSeconds(time);

            Play(audioClip);
        }
    }
}
