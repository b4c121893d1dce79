/*
 * Shows a buff icon with a bar for its remaining time, and freezes while the game is stopped. For
 * a normal buff, Update counts curTime down, fills the bar with curTime/maxTime, and goes inactive
 * at zero. The rebirth buff keeps the bar full until the current main stage reaches the
 * super-rebirth clear stage, and then goes inactive.
 */
using UnityEngine;
using MadCommons;
using MadCommons.MadUnity;

public class ProgressBuffStateIconController : MonoBehaviour
{
	public UISprite sprite_Main;
	public UISprite sprite_Background;
	public UIProgressBar progress;

	public float maxTime;
	public float curTime;

	public int index;
	public bool bActive;

	void Start ()
	{
	}

	void Update () {
		if (bActive && !ProgressManager.instance.StopAllGame) {
			if (index == ProgressBuffManager.BUFF_REBIRTH) // 슈퍼각성369스킬 판매중지
			{
				if (ProgressGlobalData.instance.playInfo_CoreDungeon.curMainStage < ProgressGlobalData.instance.superRebirth.superRebirthClearMainStage)
				{
					progress.value = 1f;
				}
				else
				{
					bActive = false;
				}
			}
			else
			{
				
				curTime -= Time.deltaTime;
		
				progress.value = curTime / maxTime;
		
				// The last frame can overshoot below zero, so the bar is clamped.
				if (progress.value < 0f)
				{
					progress.value = 0f;
				}
		
				if (curTime <= 0) {
					bActive = false;
					return;
				}
			}
		}
	}

	public void AddRemainTime (float _addedTime)
	{
		// Extending adds to both values, so the bar moves toward full: 5 of 10 plus 10 gives 15 of
		// 20, which is 0.75. It also reactivates an expired icon.
		curTime += _addedTime;
		maxTime += _addedTime;
		bActive = true;
	}

	public void SetBuffState(string _iconName,int _index, float _curTime, float _maxTime)
	{
		index = _index;
		curTime = _curTime;
		maxTime = _maxTime;
		sprite_Main.spriteName = _iconName;
		sprite_Background.spriteName = _iconName;

		progress.value = curTime / maxTime;

		bActive = true;
	}
}
