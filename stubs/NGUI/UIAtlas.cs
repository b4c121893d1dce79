// Stand-in for NGUI's UIAtlas (headless).
using UnityEngine;

/// An atlas reference only: sprite names are kept by UISprite, no sprite data is loaded.
public class UIAtlas : MonoBehaviour
{
}
