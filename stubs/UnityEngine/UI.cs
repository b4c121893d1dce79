// Stand-in for UnityEngine.UI (uGUI): src imports the namespace and builds its UI with NGUI; Text only makes the namespace exist.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour { }
}
