// Stand-in for Unity's audio and video players: they keep their state (position, url, playing); nothing is heard or seen.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public float time;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() { isPlaying = false; time = 0; }
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public string url = "";
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
