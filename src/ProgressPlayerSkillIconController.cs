using UnityEngine;

// 영웅 스킬 아이콘: 남은 쿨타임을 세고(0 이면 준비 완료), 누르면 그 영웅의 스킬을 예약한다.
// 회사 스킬 3(스킬 쿨타임 버프)이 켜져 있으면 그만큼 빨리 돈다.
public class ProgressPlayerSkillIconController : MonoBehaviour
{
	public UISprite spriteCooltime;		// 쿨타임 가림막 (fillAmount = 남은 비율)
	public GameObject objReady;			// 준비 완료 표시
	public GameObject objReserved;		// 예약됨 표시
	public GameObject objDisable;		// 영웅 사망 시 표시

	public int job;
	public float maxCooltime = 1.0f;
	public float curCooltime;			// 남은 쿨타임(초)
	public float cooltimeRatio = 1.0f;

	bool bDisable;
	bool bReserved;

	public void InitSkills(int _job, int _type, float _maxCooltime, float _curCooltime, float _ratio)
	{
		job = _job;
		maxCooltime = _maxCooltime;
		curCooltime = _curCooltime;
		cooltimeRatio = _ratio;
		bDisable = false;
		bReserved = false;
		Refresh();
	}

	void Update()
	{
		// A disabled icon keeps its remaining time frozen until SetResume.
		if (bDisable || curCooltime <= 0)
			return;

		// Countdown speed is the product of cooltimeRatio and the company skill multiplier, so a
		// zero from either stops the cooldown.
		curCooltime -= Time.deltaTime * cooltimeRatio * (float)ProgressManager.instance.GetCompanySkill_SkillCooltimeDescrease();
		// Clamped so the fill and IsReadySkill see exactly zero.
		if (curCooltime < 0)
		{
			curCooltime = 0;
		}
		Refresh();
	}

	public void OnClickSkill()
	{
		ProgressPlayerController player = ProgressManager.instance.playerCharacters[job];
		// The player's first skill icon fires skill 1; any other icon fires skill 2.
		if (player.skillIcons[0] == this)
		{
			player.Click_Skill_01();
		}
		else
		{
			player.Click_Skill_02();
		}
	}

	public float GetCooltime()
	{
		return curCooltime;
	}

	public void SetCooltime(float _curCooltime)
	{
		// Values outside 0 to maxCooltime are clamped.
		curCooltime = Mathf.Clamp(_curCooltime, 0, maxCooltime);
		Refresh();
	}

	public void SetMaxCooltime(float _maxCooltime)
	{
		maxCooltime = _maxCooltime;
		if (curCooltime > maxCooltime)
		{
			curCooltime = maxCooltime;
		}
		Refresh();
	}

	public bool IsReadySkill()
	{
		return !bDisable && curCooltime <= 0;
	}

	// 스킬이 예약되었다 (다음 공격 차례에 나간다)
	public void ReservedSkill()
	{
		bReserved = true;
		Refresh();
	}

	// 스킬이 나갔다: 쿨타임을 처음부터 돈다
	public void ResetCooltime()
	{
		bReserved = false;
		curCooltime = maxCooltime;
		Refresh();
	}

	public void SetReadySkill()
	{
		curCooltime = 0;
		Refresh();
	}

	public void SetDisable()
	{
		bDisable = true;
		bReserved = false;
		Refresh();
	}

	public void SetResume()
	{
		bDisable = false;
		Refresh();
	}

	void Refresh()
	{
		// A max of zero or less shows an empty mask instead of dividing by zero.
		spriteCooltime.fillAmount = maxCooltime > 0 ? curCooltime / maxCooltime : 0;
		// Ready shows only when alive, not reserved and fully cooled down.
		objReady.SetActive(!bDisable && !bReserved && curCooltime <= 0);
		objReserved.SetActive(bReserved);
		objDisable.SetActive(bDisable);
	}
}
