// Stand-in for UnityEngine.Video: src imports the namespace and uses nothing from it; VideoPlayer only makes the namespace exist.
namespace UnityEngine.Video
{
    public sealed class VideoPlayer : Behaviour { }
}
