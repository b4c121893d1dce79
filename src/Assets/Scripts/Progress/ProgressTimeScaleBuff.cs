/*
 * Stores the remaining buff seconds in ObscuredPrefs, reloads them in Awake and counts them down
 * in Update. AddBuffTime extends the timer. For crystal purchases it also charges the price and
 * records which product was bought and on which day.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

// 게임 속도 1.5배 버프 (ProgressManager.Update 가 켜져 있는 동안 Time.timeScale 에 1.5 를 곱한다).
// 실제 시간으로 줄어든다. 크리스탈로 사면 그 상품(30분 / 900분)은 그날 다시 살 수 없다.
public class ProgressTimeScaleBuff : MonoBehaviour
{
	public bool isTimeScaleBuffOn;
	public float timeScaleBuffTime;

	void Awake()
	{
		timeScaleBuffTime = ObscuredPrefs.GetFloat("time_scale_buff_time", 0f);
		isTimeScaleBuffOn = timeScaleBuffTime > 0;
	}

	void Update()
	{
		if (timeScaleBuffTime <= 0)
			return;

		timeScaleBuffTime -= Time.unscaledDeltaTime;
		if (timeScaleBuffTime <= 0)
		{
			// Clamping keeps the saved value from going negative, and the state is saved once, at
			// the moment the buff ends.
			timeScaleBuffTime = 0;
			isTimeScaleBuffOn = false;
			Save();
		}
	}

	public void AddBuffTime(double _price, float _seconds, bool _useCash)
	{
		if (_useCash)
		{
			ProgressGlobalData.instance.ChangeCash(-_price);

			// Purchases of up to 1800 seconds mark the first product and longer ones the second; a
			// 54000-second purchase sets buyTimeBuff_2.
			if (_seconds <= 30 * 60f)
			{
				ProgressGlobalData.instance.buyTimeBuff_1 = true;
			}
			else
			{
				ProgressGlobalData.instance.buyTimeBuff_2 = true;
			}
			ProgressGlobalData.instance.buyTimeScaleDate = ProgressGlobalData.instance.todayDateOnly;
		}

		timeScaleBuffTime += _seconds;
		isTimeScaleBuffOn = true;

		Save();
		ObscuredPrefs.Save();
	}

	public void Save()
	{
		ObscuredPrefs.SetFloat("time_scale_buff_time", timeScaleBuffTime);
		ObscuredPrefs.SetBool("buyTimeBuff_1", ProgressGlobalData.instance.buyTimeBuff_1);
		ObscuredPrefs.SetBool("buyTimeBuff_2", ProgressGlobalData.instance.buyTimeBuff_2);
		ObscuredPrefs.SetString("buyTimeScaleDate", ProgressGlobalData.instance.buyTimeScaleDate);
	}
}
