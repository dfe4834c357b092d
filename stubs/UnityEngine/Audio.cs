// Stand-in for the Unity engine: audio sources that keep a clip, a volume and a playing flag. The
// blank clips have no length, so a source plays until it is stopped. No sound is made.
namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }
}
