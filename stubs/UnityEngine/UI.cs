// Stand-in for UnityEngine.UI (uGUI). The game imports the namespace but builds its UI with NGUI;
// nothing of uGUI is used: Text is kept only so that the namespace exists.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour { }
}
