// Stand-in for UnityEngine's AudioSource and AudioClip (engine not rebuilt): state only, nothing heard
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public const int frequency = 44100;
        float clipLength;

        public float length { get { return clipLength; } }

        public AudioClip() { name = ""; }

        // Stand-in extra: a blank clip with a name and a length in seconds.
        public static AudioClip Create(string name, float length)
        {
            return new AudioClip { name = name, clipLength = length };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public float time;

        // Stand-in extra for tests: the clip last given to PlayOneShot.
        public AudioClip lastOneShot;

        public int timeSamples
        {
            get { return (int)(time * AudioClip.frequency); }
            set { time = value / (float)AudioClip.frequency; }
        }

        public void Play() { }
        public void Stop() { time = 0f; }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            lastOneShot = clip;
        }
    }
}
