// Stand-in for Unity's audio (AudioClip, AudioSource, UnityEngine.Audio.AudioMixer): the state is kept, no sound is made.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        // Stand-in: settable, so a one-shot source stops playing after it.
        public float length = 1f;
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        double m_StartTime = double.NaN;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }

        public bool isPlaying
        {
            get { return !double.IsNaN(m_StartTime) && m_Clip != null && (loop || Engine.s_UnscaledTime < m_StartTime + m_Clip.length); }
        }

        public void Play() { m_StartTime = Engine.s_UnscaledTime; }
        public void Stop() { m_StartTime = double.NaN; }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }

        void OnEnable()
        {
            if (playOnAwake && m_Clip != null) Play();
        }

        void OnDisable() { Stop(); }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}
