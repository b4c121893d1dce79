// Stand-in for NGUI's UIButton (headless).
using System.Collections.Generic;
using UnityEngine;

/// A click runs onClick. NGUI's UIButtonColor part is folded in: the state (normal, hover, pressed, disabled) sets
/// the target widget's colour at once (NGUI tweens it) and swaps the sprite name.
public class UIButton : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    // The widget whose colour and sprite follow the state: the button's own (NGUI sets it so in the editor). Not
    // serialized here, so that the prefab files' blank-reference rule does not point it at a blank child.
    [System.NonSerialized] public GameObject tweenTarget;
    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = Color.grey;
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;

    [System.NonSerialized] protected State mState = State.Normal;
    [System.NonSerialized] protected bool mInitDone;
    [System.NonSerialized] protected UIWidget mWidget;
    [System.NonSerialized] protected UISprite mSprite;
    [System.NonSerialized] protected Color mDefaultColor = Color.white;
    [System.NonSerialized] protected string mNormalSprite;

    public Color defaultColor
    {
        get { if (!mInitDone) OnInit(); return mDefaultColor; }
        set
        {
            if (!mInitDone) OnInit();
            mDefaultColor = value;
            State st = mState;
            mState = State.Disabled;
            SetState(st, false);
        }
    }

    public string normalSprite
    {
        get { if (!mInitDone) OnInit(); return mNormalSprite; }
        set
        {
            if (!mInitDone) OnInit();
            if (mSprite != null && !string.IsNullOrEmpty(mNormalSprite) && mNormalSprite == mSprite.spriteName)
            {
                mNormalSprite = value;
                SetSprite(value);
            }
            else
            {
                mNormalSprite = value;
                if (mState == State.Normal) SetSprite(value);
            }
        }
    }

    /// A collider, when there is one, decides (as in NGUI); an object without one (headless prefabs) uses `enabled`.
    public virtual bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider col = GetComponent<Collider>();
            if (col != null) return col.enabled;
            Collider2D c2d = GetComponent<Collider2D>();
            if (c2d != null) return c2d.enabled;
            return true;
        }
        set
        {
            if (isEnabled == value) return;
            Collider col = GetComponent<Collider>();
            Collider2D c2d = col == null ? GetComponent<Collider2D>() : null;
            if (col != null) col.enabled = value;
            else if (c2d != null) c2d.enabled = value;
            else enabled = value;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    protected virtual void OnInit()
    {
        mInitDone = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        mWidget = tweenTarget.GetComponent<UIWidget>();
        if (mWidget != null) mDefaultColor = mWidget.color;
        mSprite = mWidget as UISprite;
        if (mSprite != null) mNormalSprite = mSprite.spriteName;
    }

    protected virtual void Start()
    {
        if (!mInitDone) OnInit();
        if (!isEnabled) SetState(State.Disabled, true);
    }

    protected virtual void OnHover(bool isOver)
    {
        if (isEnabled) SetState(isOver ? State.Hover : State.Normal, false);
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal, false);
    }

    protected virtual void OnDragOver()
    {
        if (isEnabled) SetState(State.Pressed, false);
    }

    protected virtual void OnDragOut()
    {
        if (isEnabled) SetState(State.Normal, false);
    }

    /// What NGUI's UICamera sends on a tap: runs onClick when the button is enabled.
    protected virtual void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            EventDelegate.Execute(onClick);
            current = null;
        }
    }

    /// The stand-in's own entry point for the host and tests: a tap on this button (NGUI's OnClick).
    public void StandInClick() { OnClick(); }

    public virtual void SetState(State state, bool instant)
    {
        if (!mInitDone) OnInit();
        if (mState == state) return;
        mState = state;
        if (mWidget != null)
            mWidget.color = state == State.Hover ? hover : state == State.Pressed ? pressed
                : state == State.Disabled ? disabledColor : mDefaultColor;
        if (state == State.Normal) SetSprite(mNormalSprite);
        else if (state == State.Hover) SetSprite(string.IsNullOrEmpty(hoverSprite) ? mNormalSprite : hoverSprite);
        else if (state == State.Pressed) SetSprite(pressedSprite);
        else SetSprite(disabledSprite);
    }

    protected void SetSprite(string sp)
    {
        if (mSprite != null && !string.IsNullOrEmpty(sp) && mSprite.spriteName != sp) mSprite.spriteName = sp;
    }
}
