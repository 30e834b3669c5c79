// Stand-in for Unity's audio: clips and sources. Nothing is heard; a source only keeps when it was
// started, so isPlaying can be answered from the clip's length.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        float clipLength;

        AudioClip() { }

        /// <summary>Host: makes a clip asset of the given length in seconds.</summary>
        public static AudioClip Create(string name, float length) { return new AudioClip { name = name, clipLength = length }; }

        public float length { get { return clipLength; } }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        [System.NonSerialized] bool started;
        [System.NonSerialized] double startTime;

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            started = true;
            startTime = Time.timeAsDouble;
        }

        public bool isPlaying
        {
            get
            {
                if (!started || clip == null) return false;
                return loop || Time.timeAsDouble - startTime < clip.length;
            }
        }
    }
}
