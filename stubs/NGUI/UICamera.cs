// Stand-in for NGUI's UICamera (headless).
using UnityEngine;

public class UICamera : MonoBehaviour
{
    /// Whether a UI collider is under the screen point: headless, nothing is.
    public static bool Raycast(Vector3 inPos) { return false; }
}
