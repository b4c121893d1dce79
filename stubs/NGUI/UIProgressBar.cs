// Stand-in for NGUI's UIProgressBar (headless).
using UnityEngine;

/// Keeps its value in 0..1; the foreground is not redrawn.
public class UIProgressBar : MonoBehaviour
{
    [SerializeField] protected float mValue = 1f;

    public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}
