/*
 * Holds the game's audio sources and the music volume, and cross-fades for sneaking. Starting
 * sneaking fades the main music to zero over one second and plays the sneaking track. Stopping
 * ramps the music back up to the stored volume and stops that track. Each start or stop first
 * halts any fade still running, so two coroutines never write Music.volume at once. The sources
 * are found by child name at initialization, which must come before any volume change or sneaking
 * call.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace Game.Gameplay
{
    public class AudioManager : GameplayManager
    {
        public AudioSource     Music { get; private set; } = null;
        public AudioSource     Footsteps { get; private set; } = null;
        public AudioSource     MusicSneaking { get; private set; } = null;
        public AudioSource     Effects { get; private set; } = null;

        public float MusicVolume { get { return m_MusicVolume; } set { SetMusicVolume(value); } }

        private float   m_MusicMaxVolume = 0f;
        private float   m_SneakingMaxValue = 0f;
        private float   m_MusicVolume;

        private Coroutine   m_StartSneakingCoroutine;
        private Coroutine   m_StopSneakingCoroutine;

        #region Public_Methods 

        public void StartSneaking()
        {
            if (m_StartSneakingCoroutine != null) StopCoroutine(m_StartSneakingCoroutine);
            if (m_StopSneakingCoroutine != null) StopCoroutine(m_StopSneakingCoroutine);
            m_StartSneakingCoroutine = StartCoroutine(VolumeDown_Coroutine(Music, 1f, MusicVolume, 0f));

            MusicSneaking.Play();
        }

        public void StopSneaking()
        {
            if (m_StartSneakingCoroutine != null) StopCoroutine(m_StartSneakingCoroutine);
            if (m_StopSneakingCoroutine != null) StopCoroutine(m_StopSneakingCoroutine);
            m_StopSneakingCoroutine = StartCoroutine(VolumeUp_Corotuine(Music, 1f, 0, MusicVolume));

            MusicSneaking.Stop();
        }

        #endregion

        protected override void OnInitialize(GameplayDirector director)
        {
            base.OnInitialize(director);

            Music = GetComponentInChildren<AudioSource>("Music", true);
            Footsteps = GetComponentInChildren<AudioSource>("Footsteps", true);
            MusicSneaking = GetComponentInChildren<AudioSource>("MusicSneaking", true);
            Effects = GetComponentInChildren<AudioSource>("Effects", true);

            m_MusicMaxVolume = MusicVolume;
            m_SneakingMaxValue = MusicVolume;
        }

        private IEnumerator VolumeDown_Coroutine(AudioSource audio, float duration, float fromValue, float toValue)
        {
            // The speed is chosen so the whole of fromValue is covered in the given duration. For
            // example, fading from 0.8 over 1 second drops 0.8 per second, about 0.013 per frame
            // at 60 fps.
            float speed = fromValue / duration;
            audio.volume = fromValue;

            while (audio.volume > toValue)
            {
                // Clamping at zero lets the loop end exactly at 0, which is the target
                // StartSneaking passes.
                audio.volume = Mathf.Max(audio.volume - (speed * Time.deltaTime), 0f);
                yield return null;
            }
        }

        private IEnumerator VolumeUp_Corotuine(AudioSource audio, float duration, float fromValue, float toValue)
        {
            // The ramp speed comes from the target. If MusicVolume is 0, the volume starts at 0,
            // the while condition is false from the start, and the coroutine ends at once.
            float speed = toValue / duration;
            audio.volume = fromValue;

            while (audio.volume < toValue)
            {
                audio.volume = Mathf.Min(audio.volume + (speed * Time.deltaTime), 1f);
                yield return null;
            }
        }

        private void SetMusicVolume(float volume)
        {
            m_MusicVolume = volume;
            Music.volume = volume;
            MusicSneaking.volume = volume;
        }
    }
}
