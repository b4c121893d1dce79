/*
 * Keeps one countdown per buff slot, shows each running slot as an icon under the UI manager, and
 * writes all slots to ObscuredPrefs after every insert. InsertBuff starts or extends a slot.
 * Update counts the slots down and calls EndBuff when one reaches zero. Starting or ending a
 * stat-related slot recalculates hero stats. The rebirth slot has no timer: its flag counts as on
 * only while the current main stage is below the saved rebirth stage.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

// 시간제 버프들의 남은 시간을 관리한다. 인덱스는 다음과 같다:
//  2 치명타 회사스킬, 3 스킬 쿨타임/위력 회사스킬, 4 공격속도 2배(상점 15), 5 자동 레벨업(상점 16),
//  6 체력 2배(상점 17), 7 공격력 2배(상점 18), 8 보상 2배(상점 19), 9 프리미엄(골드 2배, 체력/공격력 2배),
//  10~15 펫 1~6 의 액티브 스킬, 16 자동 스킬(상점 20),
//  17 환생 보너스: 시간이 아니라 현재 스테이지가 환생 전 스테이지에 닿을 때까지 켜져 있다 (InsertBuff(17, -1, -1)).
public class ProgressBuffManager : MonoBehaviour
{
	private static ProgressBuffManager mInstance;

	public static ProgressBuffManager instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = FindObjectOfType(typeof(ProgressBuffManager)) as ProgressBuffManager;
				if (mInstance == null)
				{
					GameObject obj = new GameObject("ProgressBuffManager");
					mInstance = obj.AddComponent<ProgressBuffManager>();
				}
			}
			return mInstance;
		}
	}

	public const int MAX_BUFF = 18;
	public const int BUFF_REBIRTH = 17;
	public const int BUFF_PREMIUM = 9;

	/// <summary>
	/// Both arrays are indexed by buff slot, 0 to 17. maxTime is the full length given to the icon,
	/// and it grows with every extension.
	/// </summary>
	float[] remainTime = new float[MAX_BUFF];
	float[] maxTime = new float[MAX_BUFF];
	bool bRebirthBuff;

	public double GetRemainTime(int _index)
	{
		if (_index == BUFF_REBIRTH)
		{
			return IsRebirthBuffOn() ? 1.0 : 0.0;
		}
		return remainTime[_index];
	}

	public double GetRemainTime(ProgressBuffGenre _genre)
	{
		return GetRemainTime((int)_genre);
	}

	// 버프를 넣거나(아이콘 생성) 이미 켜져 있으면 시간을 더한다. 남은 시간을 돌려준다.
	public double InsertBuff(int _index, float _addTime, float _maxTime)
	{
		if (_index == BUFF_REBIRTH)
		{
			if (!IsRebirthBuffOn())
			{
				// The flag is set first and then rechecked. If the player is already at or past
				// the rebirth stage, no icon appears, and Update clears the flag on the next
				// frame.
				bRebirthBuff = true;
				if (IsRebirthBuffOn())
				{
					ProgressManager.instance.uiManager.SetBuffIcon(_index, _addTime, _maxTime);
					RefreshStatus(_index);
				}
			}
			SaveGameState();
			return GetRemainTime(_index);
		}

		// Extending a running buff adds the same amount to both the remaining and the maximum
		// time, and _maxTime is ignored. For example, 30 s left of 60, plus 60, gives 90 of 120.
		if (remainTime[_index] > 0)
		{
			remainTime[_index] += _addTime;
			maxTime[_index] += _addTime;

			ProgressBuffStateIconController icon = FindIcon(_index);
			if (icon != null)
			{
				icon.AddRemainTime(_addTime);
			}
			else
			{
				ProgressManager.instance.uiManager.SetBuffIcon(_index, remainTime[_index], maxTime[_index]);
			}
		}
		else
		{
			remainTime[_index] = _addTime;
			maxTime[_index] = _maxTime;
			ProgressManager.instance.uiManager.SetBuffIcon(_index, remainTime[_index], maxTime[_index]);
			RefreshStatus(_index);
		}

		SaveGameState();
		return remainTime[_index];
	}

	void Update()
	{
		for (int i = 0; i < MAX_BUFF; i++)
		{
			if (remainTime[i] > 0)
			{
				// Scaled time is used, so while timeScale is 0 every timed buff is frozen.
				remainTime[i] -= Time.deltaTime;
				if (remainTime[i] <= 0)
				{
					EndBuff(i);
				}
			}
		}

		if (bRebirthBuff && !IsRebirthBuffOn())
		{
			EndBuff(BUFF_REBIRTH);
		}
	}

	void EndBuff(int _index)
	{
		remainTime[_index] = 0;
		maxTime[_index] = 0;
		if (_index == BUFF_REBIRTH)
		{
			bRebirthBuff = false;
		}

		ProgressBuffStateIconController icon = FindIcon(_index);
		if (icon != null)
		{
			Destroy(icon.gameObject);
		}

		RefreshStatus(_index);
		if (_index == BUFF_PREMIUM)
		{
			ProgressManager.instance.OffPremiumBuffVFX();
		}
	}

	bool IsRebirthBuffOn()
	{
		return bRebirthBuff && ProgressGlobalData.instance.playInfo_CoreDungeon.curMainStage < ProgressGlobalData.instance.superRebirth.superRebirthClearMainStage;
	}

	// 체력/공격력 버프가 켜지거나 꺼지면 영웅 능력치를 다시 계산한다
	void RefreshStatus(int _index)
	{
		// Only indices that are values of ProgressBuffGenre (6, 7, 9, 13, 15, 17) trigger a stat
		// recalculation. Other slots skip it.
		if (System.Enum.IsDefined(typeof(ProgressBuffGenre), _index))
		{
			ProgressManager.instance.RefreshStatus_ByBuff();
		}
	}

	ProgressBuffStateIconController FindIcon(int _index)
	{
		ProgressBuffStateIconController[] icons = ProgressManager.instance.uiManager.parentBuffIcons.GetComponentsInChildren<ProgressBuffStateIconController>();
		for (int i = 0; i < icons.Length; i++)
		{
			if (icons[i].index == _index)
			{
				return icons[i];
			}
		}
		return null;
	}

	public void SaveGameState()
	{
		for (int i = 0; i < MAX_BUFF; i++)
		{
			ObscuredPrefs.SetFloat(string.Format("buff_remain_time_{0}", i), remainTime[i]);
			ObscuredPrefs.SetFloat(string.Format("buff_max_time_{0}", i), maxTime[i]);
		}
		ObscuredPrefs.SetBool("buff_rebirth", bRebirthBuff);
	}

	// 게임 시작 시: 저장된 버프를 되살리고 아이콘을 다시 만든다
	public void LoadGameState()
	{
		ProgressManager.instance.uiManager.RemoveAllBuffIcons();

		for (int i = 0; i < MAX_BUFF; i++)
		{
			remainTime[i] = ObscuredPrefs.GetFloat(string.Format("buff_remain_time_{0}", i), 0f);
			maxTime[i] = ObscuredPrefs.GetFloat(string.Format("buff_max_time_{0}", i), 0f);
			if (remainTime[i] > 0)
			{
				ProgressManager.instance.uiManager.SetBuffIcon(i, remainTime[i], maxTime[i]);
			}
		}

		// The rebirth flag is restored after the timed slots. Its icon is rebuilt with -1 for both
		// times because the slot has no countdown.
		bRebirthBuff = ObscuredPrefs.GetBool("buff_rebirth", false);
		if (IsRebirthBuffOn())
		{
			ProgressManager.instance.uiManager.SetBuffIcon(BUFF_REBIRTH, -1, -1);
		}

		ProgressManager.instance.RefreshStatus_ByBuff();
	}
}
