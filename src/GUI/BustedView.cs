/*
 * Starts the tween sequence and a timed chain of three one-shot sounds when the view opens.
 * OnInitialize caches the TweenSequence, OnOpen starts the tween and the sound coroutine, and
 * OnClose stops that coroutine so sounds still pending are not played after the view closes. Each
 * SoundInfo delay is waited before its own clip, so the delays add up: with 0.5, 1 and 2 seconds,
 * the clips play 0.5, 1.5 and 3.5 seconds after opening.
 */
using UnityEngine;
using System.Collections;
using Game.Settings;

namespace Game.GUI
{
    /// <summary>
    /// Shows <c>Level Failed</c>.
    /// </summary>
    public class BustedView : View
    {
        [SerializeField]
        SoundInfo m_OpenSound;

        [SerializeField]
        SoundInfo m_BustedSound;

        [SerializeField]
        SoundInfo m_CloseSound;

        // get respective components on start from the game object
        TweenSequence m_TweenSequence;

        // running sound playback
        Coroutine m_Coroutine;

        /// <summary>
        /// Inspector pair of a clip and the wait in seconds before it plays; a delay of zero or
        /// less plays it in the same frame as the clip before it.
        /// </summary>
        [System.Serializable]
        public class SoundInfo
        {
            public AudioClip Clip;
            public float Delay;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            
            // get respective components
            m_TweenSequence = GetComponent<TweenSequence>();
        }

        protected override void OnOpen()
        {
            base.OnOpen();

            m_TweenSequence.BeginSequence();

            m_Coroutine = StartCoroutine(PlaySounds_Coroutine());
        }

        protected override void OnClose()
        {
            base.OnClose();

            // stop the sounds if not all were played
            StopCoroutine();
        }

        IEnumerator PlaySounds_Coroutine()
        {
            if (m_OpenSound.Delay > 0)
                yield return new WaitForSeconds(m_OpenSound.Delay);

            this.Frontend.AudioSource.PlayOneShot(m_OpenSound.Clip);

            if (m_BustedSound.Delay > 0)
                yield return new WaitForSeconds(m_BustedSound.Delay);

            this.Frontend.AudioSource.PlayOneShot(m_BustedSound.Clip);

            if (m_CloseSound.Delay > 0)
                yield return new WaitForSeconds(m_CloseSound.Delay);

            this.Frontend.AudioSource.PlayOneShot(m_CloseSound.Clip);

            // Cleared when the chain has finished, so a later stop call finds nothing to stop.
            m_Coroutine = null;
        }

        /// <summary>
        /// The call inside resolves to MonoBehaviour.StopCoroutine(Coroutine), not to this
        /// parameterless method. The early return lets a close that comes after the sounds
        /// finished, or a second close, do nothing.
        /// </summary>
        void StopCoroutine()
        {
            if (m_Coroutine == null)
                return;

            StopCoroutine(m_Coroutine);
            m_Coroutine = null;
        }
    }
}
