// Stand-in for NGUI's UIRect (headless).
using UnityEngine;

/// Base of widgets and panels: what TweenAlpha fades.
public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}
