/*
 * Drives a UFO that flies across the UI and gives a gift after enough taps. AppearNow resets HP,
 * picks a random speed, side, tilt and start point, and activates it. Update moves it in unscaled
 * time and hides it after 30 seconds. Each click removes one HP, and at 1 HP or less the click
 * reports ufoType to ProgressManager instead. A touch-down plays a random scale tween that
 * OnFinishedTween reverses.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class ProgressUFOGiftController : MonoBehaviour
{
	public Vector3 curDir;

	public int speedType = 1;
	public float CurveSpeed = 5f;

	public float MoveSpeed = 1f;

	public Transform myTransform;

	public float tickAppear;

	public UFOType ufoType;

	public bool bActiveUFO;
	public UISlider sliderHPGauge;

	public double maxHp = 10.0;

	public double curHp = 10.0;

	public TweenScale ts;

	private void Awake()
	{
			this.tickAppear = 0f;
			this.bActiveUFO = false;
			this.myTransform = base.transform;
			this.CurveSpeed = 5f;
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (!this.bActiveUFO)
		{
			return;
		}
		// Unscaled time keeps it moving even when Time.timeScale is changed, for example set to
		// zero.
		this.myTransform.localPosition += Time.unscaledDeltaTime * this.MoveSpeed * this.curDir;
		this.tickAppear += Time.unscaledDeltaTime;
		if (this.tickAppear > 30f)
		{
			this.HideNow();
		}
	}

	public void OnTouchDown()
	{
		Vector3 to = default(Vector3);
		switch (UnityEngine.Random.Range(0, 3))
		{
			case 0:
				to = new Vector3(1.2f, 1f, 1f);
				break;
			case 1:
				to = new Vector3(1f, 1.2f, 1f);
				break;
			case 2:
				to = new Vector3(1.2f, 1.2f, 1f);
				break;
			default:
				to = new Vector3(1f, 1f, 1f);
				break;
		}
		this.ts.to = to;
		this.ts.PlayForward();
	}

	public void OnClick()
	{
		// With maxHp 10, nine clicks bring curHp down to 1, and the tenth click gives the gift.
		if (this.curHp <= 1.0)
		{
			this.curHp = 0.0;
			ProgressManager.instance.TouchGiftBox(this.ufoType);
			this.tickAppear = 0f;
			this.bActiveUFO = false;
			base.gameObject.SetActive(false);
		}
		else
		{
			this.curHp -= 1.0;
		}
		this.SetHP();
	}

	public void OnFinishedTween()
	{
		this.ts.PlayReverse();
	}

	private void SetHP()
	{
		this.sliderHPGauge.value = (float)(this.curHp / this.maxHp);
	}

	private void SetSpeed()
	{
		// The upper bound 4 is excluded, so speedType is 1, 2 or 3.
		this.speedType = UnityEngine.Random.Range(1, 4);
		if (this.speedType == 1)
		{
			this.MoveSpeed = 50f;
		}
		else if (this.speedType == 2)
		{
			this.MoveSpeed = 150f;
		}
		else if (this.speedType == 3)
		{
			this.MoveSpeed = 200f;
		}
	}

	public void AppearNow()
	{
		this.curHp = this.maxHp;
		this.SetHP();
		this.SetSpeed();
		base.gameObject.SetActive(true);
		this.tickAppear = 0f;
		int posY = UnityEngine.Random.Range(-40, 370);
		// Starts at X -400 to -351 on the left; the leftward case mirrors this to 351 to 400.
		int posX = -400 + UnityEngine.Random.Range(0, 50);
		if (UnityEngine.Random.Range(0, 2) == 0)
		{
			this.curDir = Vector3.right;
			base.GetComponentInChildren<UISprite>().flip = UIBasicSprite.Flip.Horizontally;
		}
		else
		{
			this.curDir = Vector3.left;
			posX = -posX;
			base.GetComponentInChildren<UISprite>().flip = UIBasicSprite.Flip.Nothing;
		}
		float tiltY = UnityEngine.Random.Range(0f, 0.5f);
		// Above Y 200 the tilt is negated so that the path heads downward.
		if (posY > 200)
		{
			tiltY = -tiltY;
		}
		this.curDir += new Vector3(0f, tiltY, 0f);
		// Normalizing keeps the speed equal to MoveSpeed whatever the tilt.
		this.curDir.Normalize();
		this.myTransform.localPosition = new Vector3(posX, posY, 0f);
		this.bActiveUFO = true;
	}

	public void HideNow()
	{
		this.tickAppear = 0f;
		this.bActiveUFO = false;
		base.gameObject.SetActive(false);
	}

}
