// Stand-in for Unity's audio: clips with a length, sources that advance with time and stop at the
// clip's end, and the listener. No sound is made. Not Unity's code.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency == 0 ? 0f : samples / (float)frequency; } }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1f;
        public float volume = 1f;
        public float time;
        float m_Delay;
        bool m_Playing;
        public bool isPlaying { get { return m_Playing; } }

        public void Play() { PlayDelayed(0f); }
        public void PlayDelayed(float delay)
        {
            m_Delay = delay;
            m_Playing = clip != null;
            time = 0f;
        }

        /// <summary>Each frame a playing source moves on by deltaTime × pitch.</summary>
        internal void Advance(float deltaTime)
        {
            if (!m_Playing) return;
            if (m_Delay > 0f) { float wait = Mathf.Min(m_Delay, deltaTime); m_Delay -= wait; deltaTime -= wait; }
            time += deltaTime * pitch;
            if (time < clip.length) return;
            if (loop && clip.length > 0f) time %= clip.length;
            else { m_Playing = false; time = 0f; }
        }
    }

    public class AudioListener : Behaviour { }
}
