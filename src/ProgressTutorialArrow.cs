/*
 * Animates a tutorial hand by swapping its sprite between two frames, resizing it pixel-perfect on
 * each swap; SetOriginal positions it and restarts the timer.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class ProgressTutorialArrow : MonoBehaviour
{
	private float delay;

	public float duration = 0.35f;

	public bool isStart;

	public UISprite sprite;

	private int type = 1;

	private void Start()
	{
	}

	private void Update()
	{
		// delay counts down only while isStart is true; with duration 0.35 the frame swaps about
		// three times a second.
		if (this.isStart && (this.delay -= Time.deltaTime) <= 0f)
		{
			if (this.type == 1)
			{
				this.sprite.spriteName = "Img_UI_TutorialHand02";
				this.type = 2;
			}
			else if (this.type == 2)
			{
				this.sprite.spriteName = "Img_UI_TutorialHand01";
				this.type = 1;
			}
			this.sprite.MakePixelPerfect();
			this.delay = this.duration;
		}
	}

	public void SetOriginal(Vector3 psition, Vector3 localPosition)
	{
			this.delay = this.duration;
			base.transform.position = psition;
			base.transform.localPosition += localPosition;
	}
}
