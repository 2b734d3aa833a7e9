// Stand-in for the Unity engine's audio module: clips and sources that only hold their state (no sound).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        [SerializeField] float m_Length;

        // Length in seconds (zero for a blank placeholder).
        public float length { get { return m_Length; } }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_audioClip;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] float m_Pitch = 1f;
        [SerializeField] bool Loop;

        public AudioClip clip { get { return m_audioClip; } set { m_audioClip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
        public bool loop { get { return Loop; } set { Loop = value; } }

        bool paused;

        // Plays from Play until Stop or Pause; UnPause goes on only after a Pause.
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; paused = false; }
        public void Stop() { isPlaying = paused = false; }
        public void Pause() { if (isPlaying) { isPlaying = false; paused = true; } }
        public void UnPause() { if (paused) { paused = false; isPlaying = true; } }
    }
}
