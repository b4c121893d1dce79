/*
 * Starts a toast: plays the child scale tween, sets the text, then plays this object's alpha
 * tween.
 */
using UnityEngine;

public class ProgressToastMessageController : MonoBehaviour
{
	public UILabel labelDesc;
	private void Start()
	{
	}
	private void Update()
	{
	}
	public void SetProgressToastMessage(string _text)
	{
		base.GetComponentInChildren<TweenScale>().PlayForward();
		this.labelDesc.text = _text;
		base.GetComponent<TweenAlpha>().PlayForward();
	}
}
