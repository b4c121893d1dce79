// Stand-in for UnityEngine.Video: a VideoPlayer that plays nothing (it reaches its end at once when played).
namespace UnityEngine.Video
{
    public sealed class VideoClip : Object { public double length { get; set; } }

    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler loopPointReached;
        public VideoClip clip { get; set; }
        public string url { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isLooping { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = isLooping; loopPointReached?.Invoke(this); }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
    }
}
