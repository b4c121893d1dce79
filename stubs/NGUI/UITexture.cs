// Stand-in for NGUI's UITexture (headless).

/// A widget that would draw a texture: only its widget state (alpha, colour, size) is kept.
public class UITexture : UIBasicSprite
{
}
