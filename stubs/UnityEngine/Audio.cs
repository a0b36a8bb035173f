// Stand-in for the Unity engine (UnityEngine): plain .NET replacement so the game's scripts run without Unity.
using System;

namespace UnityEngine
{
    /// <summary>A sound asset; only its length matters (blank placeholders come from Create).</summary>
    public sealed class AudioClip : Object
    {
        int m_Samples, m_Frequency;

        AudioClip() { }

        public float length { get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { m_Name = name ?? string.Empty, m_Samples = lengthSamples, m_Frequency = frequency };
        }
    }

    /// <summary>Plays only with a clip, on an active object; isPlaying until Stop or the clip's length has passed (scaled time).</summary>
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] bool m_Loop;
        double m_PlayEnd = double.NegativeInfinity;  // end of Play()
        double m_OneShotEnd = double.NegativeInfinity;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }

        public bool isPlaying
        {
            get
            {
                if (!m_EnabledState)
                    return false;
                double now = Time.s_Time;
                bool playing = m_Clip != null && (m_Loop ? !double.IsNegativeInfinity(m_PlayEnd) : now < m_PlayEnd);
                return playing || now < m_OneShotEnd;
            }
        }

        public void Play()
        {
            if (!m_EnabledState || m_Clip == null)
                return;
            m_PlayEnd = Time.s_Time + Math.Max(m_Clip.length, 1E-04f);
        }

        public void Stop()
        {
            m_PlayEnd = double.NegativeInfinity;
            m_OneShotEnd = double.NegativeInfinity;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null || !m_EnabledState)
                return;
            m_OneShotEnd = Math.Max(m_OneShotEnd, Time.s_Time + Math.Max(clip.length, 1E-04f));
        }

        internal override void EngineDisable() { Stop(); }
    }
}
