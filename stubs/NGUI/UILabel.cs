// Stand-in for NGUI's UILabel (headless).
using UnityEngine;

/// Keeps its text as given; there is no font layout, so width and height stay as set and printedSize is that size.
public class UILabel : UIWidget
{
    [SerializeField] string mText = "";
    [SerializeField] int mFontSize = 16;
    [SerializeField] Font mTrueTypeFont;
    [SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
    [SerializeField] Color mEffectColor = Color.black;

    public string text { get { return mText; } set { mText = value ?? ""; } }
    public int fontSize { get { return mFontSize; } set { mFontSize = value; } }
    public Font trueTypeFont { get { return mTrueTypeFont; } set { mTrueTypeFont = value; } }
    public NGUIText.Alignment alignment { get { return mAlignment; } set { mAlignment = value; } }
    public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }
    public Vector2 printedSize { get { return new Vector2(mWidth, mHeight); } }

    // NGUI's UIRect runs these; MLabel calls them through base. Nothing to do headless.
    protected virtual void OnEnable() { }
    protected virtual void Start() { }
    protected virtual void Update() { }
}
