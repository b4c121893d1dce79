// Stand-in for NGUI's UIWidget (headless).
using UnityEngine;

/// A rectangle on the UI that keeps its colour, size, depth and pivot; nothing is drawn.
public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
    public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth = 0;
    public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
    public float aspectRatio = 1f;

    public Color color { get { return mColor; } set { mColor = value; } }
    public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
    public int depth { get { return mDepth; } set { mDepth = value; } }

    public int width
    {
        get { return mWidth; }
        set { if (keepAspectRatio != AspectRatioSource.BasedOnHeight) SetDimensions(Mathf.Max(2, value), mHeight); }
    }

    public int height
    {
        get { return mHeight; }
        set { if (keepAspectRatio != AspectRatioSource.BasedOnWidth) SetDimensions(mWidth, Mathf.Max(2, value)); }
    }

    public void SetDimensions(int w, int h)
    {
        mWidth = w;
        mHeight = h;
        if (keepAspectRatio == AspectRatioSource.BasedOnWidth) mHeight = Mathf.RoundToInt(mWidth / aspectRatio);
        else if (keepAspectRatio == AspectRatioSource.BasedOnHeight) mWidth = Mathf.RoundToInt(mHeight * aspectRatio);
        else aspectRatio = mWidth / (float)mHeight;
    }

    /// Changing the pivot moves the transform so that the rectangle stays where it was (rotation ignored).
    public Pivot pivot
    {
        get { return mPivot; }
        set
        {
            if (mPivot == value) return;
            Vector2 before = GetPivotOffset(mPivot);
            mPivot = value;
            Vector2 after = GetPivotOffset(mPivot);
            Vector3 s = transform.localScale;
            Vector3 pos = transform.localPosition;
            pos.x += (after.x - before.x) * mWidth * s.x;
            pos.y += (after.y - before.y) * mHeight * s.y;
            transform.localPosition = pos;
        }
    }

    public Vector2 pivotOffset { get { return GetPivotOffset(mPivot); } }

    /// Snaps the position to whole pixels and the scale to 1, as NGUI does for a plain widget.
    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
        Vector3 ls = transform.localScale;
        transform.localScale = new Vector3(Mathf.Sign(ls.x), Mathf.Sign(ls.y), 1f);
        if (keepAspectRatio == AspectRatioSource.Free) aspectRatio = mWidth / (float)mHeight;
    }

    /// 0..1 from the left and from the bottom, as NGUIMath.GetPivotOffset.
    public static Vector2 GetPivotOffset(Pivot pv)
    {
        float x = (pv == Pivot.Top || pv == Pivot.Center || pv == Pivot.Bottom) ? 0.5f
            : (pv == Pivot.TopRight || pv == Pivot.Right || pv == Pivot.BottomRight) ? 1f : 0f;
        float y = (pv == Pivot.Left || pv == Pivot.Center || pv == Pivot.Right) ? 0.5f
            : (pv == Pivot.TopLeft || pv == Pivot.Top || pv == Pivot.TopRight) ? 1f : 0f;
        return new Vector2(x, y);
    }
}
