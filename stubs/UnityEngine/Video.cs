// Stand-in for UnityEngine.Video: a VideoPlayer that plays nothing (it reaches its end at once when played).
// src imports the namespace and uses nothing from it: VideoPlayer is kept only so that the namespace exists.
namespace UnityEngine.Video
{
    public sealed class VideoPlayer : Behaviour { }
}
