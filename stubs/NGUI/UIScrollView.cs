// Stand-in for NGUI's UIScrollView (headless).
using UnityEngine;

/// Nothing is dragged or clipped headless, so the view always shows its content from the start: ResetPosition and
/// Scroll (the mouse wheel) change nothing.
public class UIScrollView : MonoBehaviour
{
    public void ResetPosition() { }
    public void Scroll(float delta) { }
}
