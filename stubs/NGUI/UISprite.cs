// Stand-in for NGUI's UISprite (headless).
using UnityEngine;

/// Keeps its atlas and sprite name; the atlas holds no sprite data here.
public class UISprite : UIBasicSprite
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName;

    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

    /// NGUI sizes the sprite from its atlas data and does nothing when the sprite is unknown; no atlas data exists
    /// here, so the size stays as set.
    public override void MakePixelPerfect() { }
}
