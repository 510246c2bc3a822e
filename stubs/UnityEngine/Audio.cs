// Stand-in for UnityEngine's AudioSource, AudioClip, AudioListener and the audio filters, written for this project.
// No sound is made. A playing source's time runs with the real-time clock (Time.realtimeSinceStartup, times its
// pitch) and it stops at the clip's end unless it loops, as in the engine: the game reads time, timeSamples and
// isPlaying back (music stems are kept in step by timeSamples).
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal int m_Samples;
        internal int m_Channels = 1;
        internal int m_Frequency = 44100;

        public AudioClip() { name = ""; }

        // the engine's way to make a clip in code; here it is blank sound of that many samples
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
        {
            var c = new AudioClip();
            c.name = name;
            c.m_Samples = lengthSamples < 0 ? 0 : lengthSamples;
            c.m_Channels = channels;
            c.m_Frequency = frequency;
            return c;
        }

        public int samples { get { return m_Samples; } }
        public int channels { get { return m_Channels; } }
        public int frequency { get { return m_Frequency; } }
        public float length { get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; } }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool ignoreListenerVolume;
        public bool ignoreListenerPause;
        AudioClip m_Clip;
        bool m_Playing;
        float m_Position;   // seconds into the clip at m_Stamp
        float m_Stamp;      // Time.realtimeSinceStartup when m_Position was last brought up to date
        float m_Delay;      // seconds still to wait before playback starts (PlayDelayed)

        public AudioSource() { }

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }

        // bring the playback position up to the present
        void Sync()
        {
            float now = Time.realtimeSinceStartup;
            if (!m_Playing) { m_Stamp = now; return; }
            float dt = now - m_Stamp;
            if (dt < 0f) dt = 0f;
            else m_Stamp = now;
            if (dt > 0f && m_Delay > 0f)
            {
                float d = Math.Min(dt, m_Delay);
                m_Delay -= d;
                dt -= d;
            }
            if (dt > 0f && m_Delay <= 0f) m_Position += dt * Math.Abs(pitch);
            float len = m_Clip != null ? m_Clip.length : 0f;
            if (m_Delay <= 0f && m_Position >= len)
            {
                if (loop && len > 0f) m_Position %= len;
                else
                {
                    m_Playing = false;
                    m_Position = 0f;
                }
            }
        }

        public bool isPlaying { get { Sync(); return m_Playing; } }

        public float time
        {
            get { Sync(); return m_Position; }
            set { Sync(); m_Position = value < 0f ? 0f : value; }
        }

        public int timeSamples
        {
            get { Sync(); return m_Clip != null ? (int)(m_Position * m_Clip.frequency) : 0; }
            set
            {
                Sync();
                if (m_Clip != null && m_Clip.frequency > 0) m_Position = (value < 0 ? 0 : value) / (float)m_Clip.frequency;
            }
        }

        // from the set position if stopped; from the start if already playing
        public void Play()
        {
            Sync();
            if (m_Clip == null) return;
            if (m_Playing) m_Position = 0f;
            m_Playing = true;
            m_Delay = 0f;
        }

        public void PlayDelayed(float delay)
        {
            Sync();
            if (m_Clip == null) return;
            if (m_Playing) m_Position = 0f;
            m_Playing = true;
            m_Delay = delay > 0f ? delay : 0f;
        }

        public void Stop()
        {
            Sync();
            m_Playing = false;
            m_Position = 0f;
            m_Delay = 0f;
        }

        public void Pause()
        {
            Sync();
            m_Playing = false;
        }

        // a one-shot plays beside the source's own clip and cannot be read back
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class AudioListener : Behaviour
    {
        static float s_volume = 1f;
        static bool s_pause;

        public AudioListener() { }

        public static float volume { get { return s_volume; } set { s_volume = value; } }
        public static bool pause { get { return s_pause; } set { s_pause = value; } }
    }

    public class AudioChorusFilter : Behaviour
    {
        public AudioChorusFilter() { }
    }

    public class AudioHighPassFilter : Behaviour
    {
        public AudioHighPassFilter() { }
    }

    public class AudioLowPassFilter : Behaviour
    {
        public AudioLowPassFilter() { }
    }
}
