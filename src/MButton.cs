/*
 * UIButton subclass that forwards NGUI input events to per-event EventDelegate lists and adds a
 * press-and-hold tooltip. The static current works as a guard: each handler sets it while its
 * delegates run, clears it afterwards, and returns early when it is already set. Most handlers
 * also skip when neither a Collider nor a Collider2D is enabled, but the drag start, drag end and
 * drag handlers do not check this. Press and drag-over start a timer that Update advances, firing
 * onTooltipStart once it exceeds pressTime; release and drag-out stop the timer and fire
 * onTooltipEnd.
 */
using UnityEngine;
using System.Collections.Generic;

public class MButton : UIButton {
	/// <summary>
	/// Non-null only while some MButton's delegates are running, so any event raised from inside
	/// those delegates is dropped, whichever button it targets.
	/// </summary>
	public static MButton current;
	//버튼이 눌리자마자 발동하는 것이 아닌, 잠시 시간이 지나면 발동하도록 한다(일부 상황 제외)
	public float pressTime = 0.1f;
	bool mIsTouched;
	bool mShowedTooltip;
	///////////////////////////////////////////////////////////////////////
	/// Button delegate
	public List<EventDelegate> onTooltipStart = new List<EventDelegate>();
	public List<EventDelegate> onTooltipEnd = new List<EventDelegate>();
	public List<EventDelegate> onHoverOver = new List<EventDelegate>();
	public List<EventDelegate> onHoverOut = new List<EventDelegate>();
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onSelect = new List<EventDelegate>();
	public List<EventDelegate> onDeselect = new List<EventDelegate>();
	public List<EventDelegate> onDoubleClick = new List<EventDelegate>();
	public List<EventDelegate> onDragStart = new List<EventDelegate>();
	public List<EventDelegate> onDragEnd = new List<EventDelegate>();
	public List<EventDelegate> onDragOver = new List<EventDelegate>();
	public List<EventDelegate> onDragOut = new List<EventDelegate>();
	public List<EventDelegate> onDrag = new List<EventDelegate>();

	public bool isColliderEnabled
	{
		get
		{
			// A 3D Collider takes precedence; the Collider2D is checked only when there is none,
			// and having no collider counts as disabled.
			Collider c = GetComponent<Collider>();
			if (c != null) return c.enabled;
			
			Collider2D b = GetComponent<Collider2D>();
			return (b != null && b.enabled);
		}
	}
	/// <summary>
	/// Seconds held since the last press; press and release reset it to 0, and drag-over sets it to
	/// 1.
	/// </summary>
	float tickTouched = 1f;
	void Update(){
		if(mIsTouched){
			tickTouched += Time.deltaTime;
			// With the default pressTime of 0.1 at 60 frames per second, this first passes on the
			// seventh frame, at about 0.117 s.
			if(tickTouched > pressTime){
				// Latches so that onTooltipStart fires only once per press.
				if(!mShowedTooltip){
					mShowedTooltip = true;
					EventDelegate.Execute(onTooltipStart);
				}
			}
		}
	}

	public void OnHover (bool isOver)
	{
		base.OnHover (isOver);

		if (current != null) return;
		if (!isColliderEnabled) return;

		current = this;
		if (isOver) 	EventDelegate.Execute (onHoverOver);
		else				EventDelegate.Execute (onHoverOut);
		current = null;
	}

	public void OnPress (bool pressed)
	{
		base.OnPress (pressed);

		if (current != null) return;
		if (!isColliderEnabled) return;

		current = this;
		if (pressed) OnPressStart ();
		else OnReleaseOut ();
		current = null;
	}

	public void OnSelect(bool selected)
	{
		if (current != null) return;
		if (!isColliderEnabled) return;
		
		current = this;
		if (selected)	EventDelegate.Execute(onSelect);
		else			EventDelegate.Execute(onDeselect);
		current = null;
	}
	
	public void OnDoubleClick()
	{
		if (current != null) return;
		if (!isColliderEnabled) return;
		
		current = this;
		EventDelegate.Execute(onDoubleClick);
		current = null;
	}

	public void OnDragStart()
	{
		if (current != null) return;
		current = this;
		EventDelegate.Execute(onDragStart);
		current = null;
	}
	
	public void OnDragEnd()
	{
		if (current != null) return;
		current = this;
		EventDelegate.Execute(onDragEnd);
		current = null;
	}

	public void OnDragOver(GameObject go)
	{
		base.OnDragOver ();
		
		if (current != null) return;
		if (!isColliderEnabled) return;

		current = this;
		OnButtonDragOver();
		current = null;
	}
	
	public void OnDragOut(GameObject go)
	{
		base.OnDragOut ();
		
		if (current != null) return;
		if (!isColliderEnabled) return;

		current = this;
		OnButtonDragOut();
		current = null;
	}

	public void OnDrag(Vector2 delta)
	{
		if (current != null) return;
		current = this;
		EventDelegate.Execute(onDrag);
		current = null;
	}

	public void OnPressStart(){
		EventDelegate.Execute (onPress);

		mIsTouched = true;
		tickTouched = 0;
		mShowedTooltip = false;
	}
	public void OnReleaseOut(){
		EventDelegate.Execute (onRelease);

		mIsTouched = false;
		tickTouched = 0;
		mShowedTooltip = false;

		// Fires on every release, even when the tooltip never started.
		EventDelegate.Execute (onTooltipEnd);
	}
	
	public void OnButtonDragOut(){
		EventDelegate.Execute (onDragOut);

		mIsTouched = false;
		tickTouched = 0;
		mShowedTooltip = false;
		
		EventDelegate.Execute (onTooltipEnd);


	}
	public void OnButtonDragOver(){
		EventDelegate.Execute (onDragOver);
		
		mIsTouched = true;
		// 1 already exceeds the default 0.1 pressTime, so the next Update fires onTooltipStart
		// without waiting.
		tickTouched = 1;//빠른 반응
		mShowedTooltip = false;
	}
}
