/*
 * Drives one hero in the battle scene. It builds the hero's visible body from armor, helmet and
 * weapon prefabs, or from a single costume prefab. It runs a per-physics-step state machine that
 * walks to the next battle, waits, attacks, casts skills, dies and wins. It also applies damage in
 * both directions. Hero stats such as HP, equipment and costume options are read from and written
 * to ProgressGlobalData under the index (int)myJob, so they are shared with other systems rather
 * than kept here. Targets are picked in FixedUpdate when an attack or skill starts. The
 * ef-prefixed handlers then read EventFrame string parameters to spawn VFX, launch blasters and
 * deal the hits. InitCharacter creates the HP bar, shadow, ghost VFX and shader controller that
 * later methods use without null checks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProgressPlayerController : MonoBehaviour {
	
	/// <summary>
	/// Built in Awake from myJob. setCostume swaps its attack data through ChangeAttack, and the
	/// attacking and skills states advance its tracks with the animation's normalized time.
	/// </summary>
	public PlayerETL etls;
	/// <summary>
	/// These three names select the hit VFX that BlasterHit spawns for blaster id 0 (normal shot),
	/// id 1 (skill 1) and id 2 (skill 2), unless an Archer costume override applies.
	/// </summary>
	public string vfxNameDefaultBlaster = string.Empty;
	public string vfxNameSkillBlaster1 = string.Empty;
	public string vfxNameSkillBlaster2 = string.Empty;
	
	/// <summary>
	/// -1 means no costume. While it is 0 or more, ChangeArmor, ChangeHelmet and ChangeWeapon
	/// return at once, so gear changes only become visible after setCostume(-1) clears it.
	/// </summary>
	public int				curCostumeID = -1;
	/// <summary>
	/// Each list holds at most one live object once a change completes. The new object is appended,
	/// and when Count exceeds 1 the oldest entry is destroyed and removed.
	/// </summary>
	public List<GameObject> objList_EquipArmor = new List<GameObject>();
	public List<GameObject> objList_EquipWeapon = new List<GameObject>();
	public List<GameObject> objList_EquipedHelmet = new List<GameObject>();

	/// <summary>
	/// Last positive helmet index passed to ChangeHelmet, kept so that ToggleHelmet(true) can
	/// restore the real helmet after it was hidden behind the default head.
	/// </summary>
	public int				curHelmetID = -1;
	public bool				bHelmetShow = true;
	
	public ProgressPlayerJob	myJob;
	public progressPlayerState	state = progressPlayerState.waitAttack;
	public Vector3				myPosition;
	
	public ProgressAttackType		attackType 		= ProgressAttackType.NearOne;
	public ProgressAttackAttribute	attackAttribute = ProgressAttackAttribute.Physical;
	public ProgressAttackType		skillType1 		= ProgressAttackType.AllRangeAll;
	public ProgressAttackAttribute	skillAttribute1 = ProgressAttackAttribute.Physical;
	public ProgressAttackType		skillType2 		= ProgressAttackType.AllRangeAll;
	public ProgressAttackAttribute	skillAttribute2 = ProgressAttackAttribute.Physical;
	
	public float baseDelayAttack 	= 2.0f;					// 공격 딜레이는 단일과 범위가 같다.
	public float baseDelayDamageSet = 0.2f;					// 애니메이션 시작부터 타격점까지의 딜레이.
	
	public bool bEquipCostume;

	public ParentHead   		parentHead;
	public ParentLeftHand 	  	parentLeftHand;
	public ParentRightHand 	  	parentRightHand;
	/// <summary>
	/// A state queued by SetNextPosition or SetWining. FixedUpdate applies it from waitAttack or
	/// dead and then sets it back to none.
	/// </summary>
	progressPlayerState reserveNextState;
	
	public Animator	anim;
    /// <summary>
    /// Starts true, so Update defers a shader refresh. The first Update only sets tickShaderChanger
    /// to 1, and the second Update performs the refresh and clears the flag.
    /// </summary>
    bool bReserveShaderController = true;
	public ProgressFomationLine fomationLine;
	/// <summary>
	/// m_etlNowTime counts seconds since the attack or skill began. m_etlPrevTime is the last
	/// normalized time handed to a track, so each track update covers the span from the previous
	/// value to the current one.
	/// </summary>
	float m_etlNowTime, m_etlPrevTime;
	/// <summary>
	/// Shared timer. In waitAttack it builds up scaled time toward baseDelayAttack, and in dying it
	/// counts real seconds toward the 2.5 s death threshold.
	/// </summary>
	public float curDelay;
	/// <summary>
	/// moveSpeed is in world units per second along transform.forward while in moveNextBattle.
	/// </summary>
	private float moveSpeed = 8.0f, moveDelay = 0.1f;
	ShaderController		shaderController;
	/// <summary>
	/// Holds 1 or 2, the skill_index of the entry taken from listSkillReserve this step; 0 means no
	/// skill is pending.
	/// </summary>
	int     reservedSkill;

    float      tickShaderChanger;

    /// <summary>
    /// Deferred weapon lookup. It is set by SetReserveWeaponController and consumed by Update one
    /// frame after the request.
    /// </summary>
    bool    bReserveWeaponController = false;
    float   tickWeaponChanger;
	public WeaponController weaponController;

	public GameObject  SelectedRing;
	GameObject  ShadowObject;
	GameObject ObjGhostVFX;

	MiniHPGaugeController miniHPController;
	public bool bTest_DoNotAttack = false;

	Vector3 pivotCurrentPoint;
	Vector3 moveNextPoint;
	/// <summary>
	/// Index into ProgressManager's monster set for a single-target hit; -1 means none was chosen.
	/// </summary>
	public int targetMonsterArry = -1;
	/// <summary>
	/// Three target slots for area attacks, where -1 marks an empty slot. FindTargetMonsterMultiple
	/// may replace the whole array instead of filling it in place.
	/// </summary>
	public int[] multiTargetMonster = new int[3];
	public ProgressPlayerSkillIconController[] skillIcons;
	/// <summary>
	/// FIFO of requested skills. Click_Skill_01 and Click_Skill_02 refuse a second entry for the
	/// same slot, so the list never holds more than two entries.
	/// </summary>
	List<QueueReserveSkill> listSkillReserve = new List<QueueReserveSkill>();

	public float testPremiumBuffStartDelay = 0.8f;

	float m_shakePower 		= 0f;	// 흔들기 파워
	float m_shakeTime 		= 0f;	// 흔들기 시간
	/// <summary>
	/// Power lost per second, chosen so the shake fades to zero exactly when its time runs out. For
	/// example, setShake(0.1, 0.04) gives a decay of 0.4 per second.
	/// </summary>
	float m_shakeDecay		= 0f;
	AudioSource soundChannel;
	public bool	bUIPortraitMode;

	// 프리미엄 버프 VFX
	GameObject	objPremiumBuff = null;
	/// <summary>
	/// Countdown from the premium start VFX to spawning the looping small premium VFX, which is
	/// stored in objPremiumBuff.
	/// </summary>
	float		delayPremiumBuff;
	/// <summary>
	/// Interval timer for automatic skill clicks while auto skill or buff 16 is active; it is
	/// re-armed to 0.4 s after each pair of clicks.
	/// </summary>
	public float delayAutoSkill;
	/// <summary>
	/// Seconds during which HitMe shows 0 and takes no damage. It only counts down while this hero
	/// is in waitAttack in battle.
	/// </summary>
	public float remainGodMode;
	public double increasedPower_atNoDeath;
	public double increasedPower_atStep = 10.0f;
	/// <summary>
	/// Damage multiplier from an IncreaseAttack_AtClearStage accessory. SetNextPosition grows it,
	/// and setDead and SetDead_AtFirst reset it together with the step to 1.
	/// </summary>
	float AcceEquipPower = 1.0f;
	public int AcceEquipPowerStep = 1;

	/// <summary>
	/// Delay set by UseGlobalSkill_Refresh. When it reaches zero, Update fires
	/// UseGlobalSkill(Dominate_Boost).
	/// </summary>
	float triggerRemainPremiumBuff = 0.0f;

	/// <summary>
	/// Last values computed by CheckCritical, stored before the AlwaysCriticalAttack doubling is
	/// applied to the local ratio.
	/// </summary>
	public float criticalRatio = 1.0f;
	public float criticalPower = 1.0f;

	private void Awake()
	{
		// Created in Awake so the object exists before anything calls setCostume, which calls
		// etls.ChangeAttack.
		etls = new PlayerETL(myJob);
	}

    void Start () {
		AcceEquipPowerStep = 1;
		// Helmet visibility is stored per job in global data, so each hero remembers its own
		// toggle.
		bHelmetShow = ProgressGlobalData.instance.playerHelmetShow[(int)myJob];

		// Portrait previews never fetch an AudioSource, so efPlaySound relies on this being a
		// battle instance.
		if(!bUIPortraitMode)
			soundChannel = GetComponent<AudioSource>();
    }

	public void InitPortraitMode(int _armor, int _head, int _helmet, int _weapon, int _costume = -1)
	{
		bHelmetShow = ProgressGlobalData.instance.playerHelmetShow[(int)myJob];

		// Negative costume means dress piece by piece. curCostumeID is cleared first because the
		// Change methods return immediately while it is 0 or more. Armor goes first, because it
		// supplies the head and hand parents that the helmet and weapon attach to.
		if (_costume < 0) {
			curCostumeID = -1;
			ChangeArmor (_armor);
			ChangeHelmet (_helmet);
			ChangeWeapon (_weapon);
		} else {
			setCostume (_costume);
		}

		// Applied after dressing so the newly created children are moved to layer 30 too.
		ChangeLayers (gameObject, 30);

		// The shader controller is initialized after the model is built and ambient is turned off
		// for the preview.
		if (shaderController == null)
			shaderController = GetComponent<ShaderController> ();
		shaderController.Init();
		shaderController.SetAmbientOff(true);
	}

	/// <summary>
	/// Stores the flag before swapping, because ChangeHelmet itself swaps to the default head
	/// whenever bHelmetShow is false. Passing 0 selects the default head prefab. In portrait mode
	/// the layer is reapplied so the new head joins layer 30.
	/// </summary>
	public void ToggleHelmet(bool _bOn)
	{
		bHelmetShow = _bOn;

		if(curCostumeID > 0)
			return;
		
		if(_bOn)
			ChangeHelmet(curHelmetID);
		else
			ChangeHelmet(0);

		ProgressGlobalData.instance.SetPlayerHelmetState((int)myJob, bHelmetShow);
        
        if(bUIPortraitMode)
        {
            ChangeLayers (gameObject, 30);
            refreshShaderState();
        }
        else
        {
		    refreshShaderState();
		}
	}

    public void SetReserveAmbientOff(bool _isOff)
    {
    }

	/// <summary>
	/// Recursive depth-first walk that sets the layer on the object and every descendant.
	/// </summary>
	public static void ChangeLayers(GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform g in go.transform)
			ChangeLayers(g.gameObject, layer);
	}

	/// <summary>
	/// Resets the hero's status and then overwrites curHP with finalHP × ratio. For example,
	/// finalHP 1000 and ratio 0.5 give 500. It restores the visuals that setDead hid, plays a
	/// level-up VFX and sound, and resumes both skill icons. State returns to waitAttack only if it
	/// was dead or dying, so an in-progress move or attack is kept.
	/// </summary>
	public void RevivalCharacter(float _hpRecoverRatio = 1.0f)
	{
		ProgressGlobalData.instance.ResetHeroStatus((int)myJob);
		ProgressGlobalData.instance.GetHeroInfo((int)myJob).curHP = ProgressGlobalData.instance.GetHeroInfo((int)myJob).finalHP * _hpRecoverRatio;
		miniHPController.SetValue(ProgressGlobalData.instance.GetHeroInfo((int)myJob).curHP);

		shaderController.SetGhost(false);
		shaderController.SetAmbientOff (false);
		ObjGhostVFX.SetActive(false);
		ShadowObject.GetComponent<ProgressShadowController>().SetShadow(transform, transform.position, 1.5f);
		ShadowObject.SetActive(true);
		SelectedRing.SetActive(true);

        GameObject vfx = Instantiate(ProgressManager.instance.GetVFX("VFX_Levelup_01"), transform.position, Quaternion.identity);
		vfx.transform.parent = transform;
		ProgressManager.instance.PlaySound(4);

		skillIcons[0].SetResume();
		skillIcons[1].SetResume();

		anim.Play("Idle", 0, 0);
		if(state == progressPlayerState.dead || state == progressPlayerState.dying)
			state = progressPlayerState.waitAttack;
	}

	/// <summary>
	/// Marks both skill icons as ready to cast at once.
	/// </summary>
	public void SetSkillFullCharge()
	{
		skillIcons[0].SetReadySkill();
		skillIcons[1].SetReadySkill();
	}

	/// <summary>
	/// Arms a free first attack if the equipped accessory has NoAttackDelayAtStage. option_value1
	/// is a percent bonus, so 50 gives firstAttackPower 1.5. The method only sets the flag to true;
	/// waitAttack clears it after the first swing.
	/// </summary>
	public void CheckNoDelayAttack()
	{
        int accessory = ProgressGlobalData.instance.FindHeroPacket((int)myJob).equipAcc;
		if (accessory > 0) {
			xmlProgressEquipItems accessoryDB = ProgressGlobalData.instance.FindEquipItemInfo_Acce (accessory);
			if (accessoryDB.convertedOption == EquipEnchantOptions.NoAttackDelayAtStage) {
				reserveFirstAttackNoDelay = true;
				firstAttackPower = ((float)accessoryDB.option_value1 * 0.01f) + 1.0f;
			}
		}
	}
	/// <summary>
	/// Starts true, so the very first swing after creation fires without waiting even without the
	/// accessory.
	/// </summary>
	public bool reserveFirstAttackNoDelay = true;
	public float firstAttackPower = 1.0f;

	/// <summary>
	/// Prepares the hero for a stage. _bFirstLoad dresses the model and sets up skill icons.
	/// _fullCharge restores full status, otherwise only the realtime values are refreshed. Portrait
	/// instances return at once.
	/// </summary>
	public void InitCharacter(bool _bFirstLoad, bool _fullCharge)
	{
		if(bUIPortraitMode)
			return;

		// Clears targets left over from the previous stage so a late attack event cannot hit a
		// stale index.
		for(int i = 0;i < 3; i++)
			multiTargetMonster[i] = -1;
		targetMonsterArry = -1;

		if(_fullCharge)
			ProgressGlobalData.instance.ResetHeroStatus((int)myJob);
		else
			ProgressGlobalData.instance.packetHeroList[(int)myJob].RefreshRealtime();

		// The HP bar is taken from the UI pool once and then reused across stages.
		if(miniHPController == null)
		{
			GameObject hpBar = ProgressManager.instance.uiManager.GetMiniHPBar(true);
			miniHPController = hpBar.GetComponent<MiniHPGaugeController>();
		}
		miniHPController.ResetObject(transform, ProgressGlobalData.instance.GetHeroInfo((int)myJob).finalHP,
		                             ProgressGlobalData.instance.GetHeroInfo((int)myJob).curHP, -1.6f);
		miniHPController.SetValue(ProgressGlobalData.instance.GetHeroInfo((int)myJob).curHP);
		miniHPController.Show();

		if(_bFirstLoad)
		{
			if(ProgressGlobalData.instance.GetHeroInfo((int)myJob).equipedCostumeID > 0)
			{
				setCostume(ProgressGlobalData.instance.FindCostume(ProgressGlobalData.instance.GetHeroInfo((int)myJob).equipedCostumeID).prefab_index);
			}
			else
			{
				ChangeArmor(ProgressGlobalData.instance.GetHeroInfo((int)myJob).newEquipArmor);
				ChangeHelmet(ProgressGlobalData.instance.GetHeroInfo((int)myJob).equipHelmet);
				ChangeWeapon(ProgressGlobalData.instance.GetHeroInfo((int)myJob).newEquipWeapon);
			}
		}

		SelectedRing.SetActive(true);

		// Placed at PlayerCenter offset by myPosition. Arrival is tested on x alone, so the walk
		// depends on forward pointing toward decreasing x.
		transform.position = ProgressManager.instance.PlayerCenter;
		transform.localRotation = ProgressManager.instance.GetEntryPoint().localRotation;
		transform.position -= myPosition;

		// The target is the formation spot. The hero then starts 12 units behind it, so
		// moveNextBattle walks in from off position.
		moveNextPoint = transform.position;
		transform.position -= transform.forward*12.0f;
		state = progressPlayerState.moveNextBattle;
		reserveNextState = progressPlayerState.none;
		CheckNoDelayAttack();
		anim.Play("Idle", 0, 0);

		// 그림자와 유령 VFX를 넣어준다.
		if(_bFirstLoad || _fullCharge)
		{
			// The shadow and ghost objects are created once and kept; later loads only toggle
			// them.
			if(ShadowObject == null)
			{
				ShadowObject = Instantiate (ProgressManager.instance.GetVFX ("ShadowPlane"));
				ShadowObject.GetComponent<ProgressShadowController>().SetShadow(transform, transform.position, 1.5f);
			}

			if(ObjGhostVFX == null)
			{
				ObjGhostVFX = Instantiate(ProgressManager.instance.GetVFX("VFX_GhostFire"), transform.position, transform.rotation);
				ObjGhostVFX.transform.parent = transform;
			}

			if(shaderController == null)
				shaderController = GetComponent<ShaderController>();
			shaderController.Init();

			shaderController.SetGhost(false);
			shaderController.SetAmbientOff (false);
			ObjGhostVFX.SetActive(false);
			ShadowObject.GetComponent<ProgressShadowController>().SetShadow(transform, transform.position, 1.5f);
			ShadowObject.SetActive(true);
			SelectedRing.SetActive(true);

			if(_bFirstLoad)
			{
				// Magician skill 1 cooldown is cut by costume option 9 as a percent. A value of 20
				// gives 1 − 0.2 = 0.8, so the cooldown is multiplied by 0.8.
				double magickCooltime = 1.0f;
				if(myJob == ProgressPlayerJob.Magician)
				{
					magickCooltime = ProgressGlobalData.instance.FindHeroPacket((int)myJob).GetCostumeOption(9);
					magickCooltime *= 0.01;
					magickCooltime = 1.0 - magickCooltime;
				}

				skillIcons[0].InitSkills((int)myJob, 0, (ProgressGlobalData.instance.FindHeroInfo((int)myJob).skill_1_cooltime * (float)magickCooltime), 0.0f, 1.0f);
				skillIcons[1].InitSkills((int)myJob, 0, ProgressGlobalData.instance.FindHeroInfo((int)myJob).skill_2_cooltime, 0.0f, 1.0f);
			}
		}
		else
		{
			// This branch expects ObjGhostVFX and shaderController from an earlier first load or
			// full charge. A hero at 0 HP keeps ghost visuals into the new stage.
			if(ProgressGlobalData.instance.GetHeroInfo((int)myJob).curHP > 0)
			{
				ObjGhostVFX.SetActive(false);
				shaderController.SetGhost(false);
			}
			else
			{
				shaderController.SetGhost(true);
			}

			refreshShaderState();
		}

		// A dead hero stays a ghost. A living hero on a later stage gets its skill icons, HP bar,
		// shadow and ring restored through setRivive.
		if(ProgressGlobalData.instance.GetHeroInfo((int)myJob).curHP <= 0)
		{
			anim.Play("Ghost", 0, 0);
		}
		else if(!_bFirstLoad)
		{
			setRivive();
		}
	}

	/// <summary>
	/// Shows a hero as already dead at stage start. Unlike setDead, it does not change state,
	/// notify ProgressManager or trigger on-death equipment effects.
	/// </summary>
	public void SetDead_AtFirst()
	{
        AcceEquipPowerStep = 1;
        AcceEquipPower = 1.0f;

        shaderController.SetGhost(true);
		ObjGhostVFX.SetActive(true);
		ShadowObject.SetActive(false);
		SelectedRing.SetActive(false);
		miniHPController.Hide();
		skillIcons[0].SetDisable();
		skillIcons[1].SetDisable();
		anim.Play("Ghost", 0, 0);
	}

	/// <summary>
	/// Rescales the Magician's skill 1 cooldown from costume option 9. It returns without change
	/// for other jobs or when the option is 0.
	/// </summary>
	public void RefreshSkillCooltime_Magician()
	{
		double magickCooltime = 1.0f;
		if(myJob == ProgressPlayerJob.Magician)
		{
			magickCooltime = ProgressGlobalData.instance.FindHeroPacket((int)myJob).GetCostumeOption(9);
			if (magickCooltime == 0)
				return;

			magickCooltime *= 0.01;
			magickCooltime = 1.0 - magickCooltime;
		}
		else
			return;

		skillIcons[0].SetMaxCooltime((ProgressGlobalData.instance.FindHeroInfo((int)myJob).skill_1_cooltime * (float)magickCooltime));
	}
	
	/// <summary>
	/// Restores only the living visuals and skill icons. HP and state are left unchanged.
	/// </summary>
	public void setRivive()
	{
		skillIcons[0].SetResume();
		skillIcons[1].SetResume();
		miniHPController.Show();
		ObjGhostVFX.SetActive(false);
		ShadowObject.GetComponent<ProgressShadowController>().SetShadow(transform, transform.position, 1.5f);
		ShadowObject.SetActive(true);
		SelectedRing.SetActive(true);
	}
	/// <summary>
	/// Finalizes death after the dying animation. It resets the stage attack bonus, shows ghost
	/// visuals, disables skills and reports to ProgressManager.
	/// </summary>
	public void setDead()
	{
        AcceEquipPowerStep = 1;
        AcceEquipPower = 1.0f;

        shaderController.SetGhost (true);
		ObjGhostVFX.SetActive(true);
		ShadowObject.SetActive(false);
		SelectedRing.SetActive(false);

		state = progressPlayerState.dead;
		miniHPController.Hide();
		skillIcons[0].SetDisable();
		skillIcons[1].SetDisable();

		ProgressManager.instance.SetPlayerDead((int)myJob, true);

		// 죽었을 때 적용되는 효과들
		int helmet		= ProgressGlobalData.instance.GetHeroInfo((int)myJob).equipHelmet;
		int accessory	= ProgressGlobalData.instance.GetHeroInfo((int)myJob).equipAcc;
		if (helmet > 0) {
			xmlProgressEquipItems helmetDB = ProgressGlobalData.instance.FindEquipItemInfo_Helmet(helmet);
			SetOtherCharacterGodMode (helmetDB);
			ProcessAutoRivival (helmetDB);
		}
		if (accessory > 0) {
			xmlProgressEquipItems accessoryDB = ProgressGlobalData.instance.FindEquipItemInfo_Acce(accessory);
			SetOtherCharacterGodMode (accessoryDB);
			ProcessAutoRivival (accessoryDB);
		}
	}

	/// <summary>
	/// Gives every other hero option_value1 seconds of god mode. The loop assumes four heroes
	/// indexed by job value.
	/// </summary>
	public void SetOtherCharacterGodMode(xmlProgressEquipItems _itemDB)
	{
		if (_itemDB.convertedOption == EquipEnchantOptions.AtDead_BuffOtherCharacter) {
			for (int i = 0; i < 4; ++i) {
				if(i != (int)myJob)
					ProgressManager.instance.playerCharacters[i].remainGodMode = (float)_itemDB.option_value1;
			}
		}
	}
	/// <summary>
	/// Revives only when this hero's auto-revive cooldown has run out. HP is restored to
	/// option_value1 percent, so 30 gives 30% of finalHP. The cooldown is then set to option_value2
	/// seconds, which FixedUpdate counts down, and a toast shows that value.
	/// </summary>
	public void ProcessAutoRivival(xmlProgressEquipItems _itemDB)
	{
		if (_itemDB.convertedOption == EquipEnchantOptions.AutoRevival) {

			if (ProgressGlobalData.instance.GetHeroInfo ((int)myJob).remainAutoReviveCooltime <= 0) {
				ProgressGlobalData.instance.ResetHeroStatus((int)myJob);
				RevivalCharacter((float)_itemDB.option_value1 * 0.01f);
				ProgressGlobalData.instance.GetHeroInfo ((int)myJob).remainAutoReviveCooltime = (float)_itemDB.option_value2;
				ProgressManager.instance.ShowToastMessage (string.Format (ProgressStringSet.instance.GetString (557), _itemDB.option_value2), 0);
			}
		}
	}

	/// <summary>
	/// Null-guarded, because portrait and battle objects may not have fetched the controller yet.
	/// </summary>
	public void refreshShaderState()
    {
		if( shaderController != null)
			shaderController.RefreshController(true);
	}
	
	/// <summary>
	/// Queues a walk to a new pivot, which is applied the next time FixedUpdate sees waitAttack or
	/// dead. It re-arms the free first attack. For a stage-clear accessory, the step is incremented
	/// before use, so with option_value2 5 the first clear gives 1 + 0.05 × 2 = 1.1. A different
	/// accessory option resets the bonus. With no accessory, the bonus is left as is.
	/// </summary>
	public void SetNextPosition(Vector3 PivotPosition, float _delay = 0.0f)
	{
        moveNextPoint 	= PivotPosition - myPosition;
		reserveNextState = progressPlayerState.moveNextBattle;

		miniHPController.Hide();
		CheckNoDelayAttack();

		// 스테이지 증가에 따른 공격력 증가 아템 체크 및 적용.
		int accessory = ProgressGlobalData.instance.FindHeroPacket((int)myJob).equipAcc;
		if (accessory > 0) {
			xmlProgressEquipItems accessoryDB = ProgressGlobalData.instance.FindEquipItemInfo_Acce (accessory);
			if (accessoryDB.convertedOption == EquipEnchantOptions.IncreaseAttack_AtClearStage) {
                AcceEquipPowerStep++;
				AcceEquipPower = 1.0f + ((float)accessoryDB.option_value2 * 0.01f * AcceEquipPowerStep);
            }
            else
            {
                AcceEquipPower = 1.0f;
                AcceEquipPowerStep = 1;
            }
		}
	}
	
	/// <summary>
	/// Only queued. waitAttack applies it, and the wining state then loops the Win animation.
	/// </summary>
	public void SetWining()
	{
		reserveNextState = progressPlayerState.wining;
	}
	
	public void ChangeHead(int _newHead)
	{
	}

	/// <summary>
	/// A negative id removes the costume, restores the attack data and rebuilds armor, helmet and
	/// weapon from global equipment. A positive id replaces the body with a costume prefab that
	/// carries its own gear.
	/// </summary>
	public void setCostume(int _id)
	{
		if(_id < 0)
		{
			curCostumeID = -1;
			etls.ChangeAttack(myJob, -1);
			ChangeArmor(ProgressGlobalData.instance.GetHeroInfo((int)myJob).newEquipArmor);
			ChangeHelmet(ProgressGlobalData.instance.GetHeroInfo((int)myJob).equipHelmet);
			ChangeWeapon(ProgressGlobalData.instance.GetHeroInfo((int)myJob).newEquipWeapon);
			if(ProgressGlobalData.instance.GetHeroInfo((int)myJob).curHP <= 0)
			{
				anim.Play("Ghost", 0, 0);
				shaderController.SetGhost(true);
			}
			return;
		}

		// Re-applying the current costume does nothing, which avoids rebuilding the body.
		if(curCostumeID == _id)
			return;

		curCostumeID = _id;
		// The separate weapon and helmet objects are destroyed, because the costume body replaces
		// them. The armor list is rotated below instead.
		for(int i = 0;i < objList_EquipWeapon.Count; ++i)
			Destroy(objList_EquipWeapon[i]);
		objList_EquipWeapon.Clear ();

		for(int i = 0;i < objList_EquipedHelmet.Count; ++i)
			Destroy(objList_EquipedHelmet[i]);
		objList_EquipedHelmet.Clear ();

		RuntimeAnimatorController changeStanceAnimator = null;
		GameObject changeStanceBody = null;
		switch(myJob)
		{
		case ProgressPlayerJob.Sword:
			// The costume id selects both the prefab and, for some ids (Sword 4; Archer 4, 5 and
			// 7), a swim animator instead of the normal one. The id indexes the costume arrays
			// directly.
			if(_id == 4)
				changeStanceAnimator = Progress3DResourceManager.instance.animationController_Sword_Swim;
			else
				changeStanceAnimator = Progress3DResourceManager.instance.animationController_Sword;
			changeStanceBody = Instantiate(Progress3DResourceManager.instance.CostumeObjectSwordman[_id]);
			
			break;
			
		case ProgressPlayerJob.Lancer:
			changeStanceAnimator = Progress3DResourceManager.instance.animationController_Spear;
			changeStanceBody = Instantiate(Progress3DResourceManager.instance.CostumeObjectSpearman[_id]);
			break;
			
		case ProgressPlayerJob.Archer:
			if(_id == 4 || _id == 5 || _id == 7)
				changeStanceAnimator = Progress3DResourceManager.instance.animationController_Bow_Swim;
			else
				changeStanceAnimator = Progress3DResourceManager.instance.animationController_Bow;
			changeStanceBody = Instantiate(Progress3DResourceManager.instance.CostumeObjectArcher[_id]);

			break;
			
		case ProgressPlayerJob.Magician:
			changeStanceAnimator = Progress3DResourceManager.instance.animationController_Magician;
			changeStanceBody = Instantiate(Progress3DResourceManager.instance.CostumeObjectMagician[_id]);
			break;
		}

		// The attack data must follow the costume, because the skills and attacking states read
		// etls tracks.
		etls.ChangeAttack(myJob, _id);

		changeStanceBody.transform.parent 	  	  = transform;
		changeStanceBody.transform.localPosition  = Vector3.zero;
		changeStanceBody.transform.localRotation  = Quaternion.identity;
		
		// Head and right-hand parents are taken from the new body so later VFX, such as the golden
		// sword, attach to it.
		parentHead 		= changeStanceBody.GetComponentInChildren<ParentHead>();
		parentRightHand = changeStanceBody.GetComponentInChildren<ParentRightHand>();
		
		changeStanceBody.GetComponentInChildren<EquipInfo_Armor>().SetRuntimeAnimationController (changeStanceAnimator);
		anim = changeStanceBody.GetComponentInChildren<Animator>();

		// Cleared because the old weapon is gone. The costume's own WeaponController is found
		// later through the deferred lookup.
		weaponController = null;

		// Appending before destroying means the list briefly holds old and new, and then only the
		// new body remains.
		objList_EquipArmor.Add (changeStanceBody);
		if (objList_EquipArmor.Count > 1) {
			Destroy(objList_EquipArmor[0]);
			objList_EquipArmor.RemoveAt (0);
		}

        SetReserveWeaponController();
		// A dead hero wearing a new costume must still look like a ghost.
		if(!bUIPortraitMode && ProgressGlobalData.instance.GetHeroInfo((int)myJob).curHP <= 0)
		{
			anim.Play("Ghost", 0, 0);
			shaderController.SetGhost(true);
		}
	}

    /// <summary>
    /// Update waits one frame before calling GetComponentInChildren. Unity destroys objects at the
    /// end of the frame, so an immediate lookup could return the outgoing weapon.
    /// </summary>
    public void SetReserveWeaponController()
    {
        bReserveWeaponController = true;
        tickWeaponChanger = 0;
    }
	
	/// <summary>
	/// Builds a non-costume body for the job. The existing helmet and weapon are moved onto the new
	/// body's head and hand before the old body is destroyed; otherwise they would be destroyed
	/// with it as children.
	/// </summary>
	public void ChangeArmor(int _newID)
	{
		if(curCostumeID >= 0)
			return;

		GameObject changeStance 	  = null;
		RuntimeAnimatorController changeStanceAnimator = null;
		
		xmlProgressEquipItems equipInfo = ProgressManager.instance.FindEquipItemInfo_Armor(_newID);
		
		switch(myJob)
		{
		case ProgressPlayerJob.Sword:
			changeStanceAnimator = Progress3DResourceManager.instance.animationController_Sword;
			break;
			
		case ProgressPlayerJob.Lancer:
			changeStanceAnimator = Progress3DResourceManager.instance.animationController_Spear;
			break;
			
		case ProgressPlayerJob.Archer:
			changeStanceAnimator = Progress3DResourceManager.instance.animationController_Bow;
			break;
			
		case ProgressPlayerJob.Magician:
			changeStanceAnimator = Progress3DResourceManager.instance.animationController_Magician;
			break;
		}

		// The armor row's prefab_name picks the body model for this job.
		changeStance = Progress3DResourceManager.instance.getEquipDataArmor_Prefab(myJob, equipInfo.prefab_name, Vector3.zero, Quaternion.identity);

		changeStance.transform.parent 	  	  = transform;
		changeStance.transform.localPosition  = Vector3.zero;
		changeStance.transform.localRotation  = Quaternion.identity;
		
		parentHead 		= changeStance.GetComponentInChildren<ParentHead>();
		parentRightHand = changeStance.GetComponentInChildren<ParentRightHand>();

		if(objList_EquipedHelmet.Count > 0)
		{
			objList_EquipedHelmet[objList_EquipedHelmet.Count-1].transform.parent = parentHead.transform;
			objList_EquipedHelmet[objList_EquipedHelmet.Count-1].transform.localPosition  = Vector3.zero;
			objList_EquipedHelmet[objList_EquipedHelmet.Count-1].transform.localRotation  = Quaternion.identity;
		}
		if(objList_EquipWeapon.Count > 0)
		{
			objList_EquipWeapon[objList_EquipWeapon.Count-1].transform.parent = parentRightHand.transform;
			objList_EquipWeapon[objList_EquipWeapon.Count-1].transform.localPosition  = Vector3.zero;
			objList_EquipWeapon[objList_EquipWeapon.Count-1].transform.localRotation  = Quaternion.identity;
		}
		
		changeStance.GetComponentInChildren<EquipInfo_Armor>().SetRuntimeAnimationController (changeStanceAnimator);
		// anim now points at the new body, so all later animation calls drive it.
		anim = changeStance.GetComponentInChildren<Animator>();

		objList_EquipArmor.Add (changeStance);
		if (objList_EquipArmor.Count > 1) {
			Destroy(objList_EquipArmor[0]);
			objList_EquipArmor.RemoveAt (0);
		}
	}
	
	/// <summary>
	/// An index of 0 or less, or a hidden helmet, loads the default head prefab. curHelmetID
	/// changes only for a real helmet, so hiding keeps the remembered id. parentHead must already
	/// exist, so armor has to be built first.
	/// </summary>
	public void ChangeHelmet(int _index)
	{
		if(curCostumeID >= 0)
			return;

		string prefabName = string.Empty;
		if(_index <= 0) {
			prefabName = "ProgressHeroHead";
		} else {
            curHelmetID = _index;
            xmlProgressEquipItems equipInfo = ProgressManager.instance.FindEquipItemInfo_Helmet(_index);
			prefabName = equipInfo.prefab_name;
		}

        if(!bHelmetShow)
            prefabName = "ProgressHeroHead";

        GameObject equip = Progress3DResourceManager.instance.getEquipDataHelmet_Prefab(myJob, prefabName, Vector3.zero, Quaternion.identity);
		
		equip.transform.parent 	  	 = parentHead.transform;
		equip.transform.localPosition = Vector3.zero;
		equip.transform.localRotation = Quaternion.identity;
		// The scale is reset as well, because the helmet is parented under a head bone whose scale
		// it would otherwise inherit.
		equip.transform.localScale 	 = Vector3.one;

		objList_EquipedHelmet.Add (equip);
		if (objList_EquipedHelmet.Count > 1) {
			Destroy(objList_EquipedHelmet[0]);
			objList_EquipedHelmet.RemoveAt (0);
		}
	}
	
	/// <summary>
	/// Looks up the weapon row in the table for this job, attaches the prefab to the right hand,
	/// and turns its trail off until an efSetTrail event enables it.
	/// </summary>
	public void ChangeWeapon(int _index)
	{
		if(curCostumeID >= 0)
			return;

		GameObject equip = null;
        xmlProgressEquipItems equipInfo = null;
		
		switch(myJob)
		{
		case ProgressPlayerJob.Sword:
			equipInfo = ProgressManager.instance.FindEquipItemInfo_Sword(_index);
			break;
			
		case ProgressPlayerJob.Lancer:
            equipInfo = ProgressManager.instance.FindEquipItemInfo_Spear(_index);
			break;
			
		case ProgressPlayerJob.Archer:
            equipInfo = ProgressManager.instance.FindEquipItemInfo_Bow(_index);
			break;
			
		case ProgressPlayerJob.Magician:
            equipInfo = ProgressManager.instance.FindEquipItemInfo_Wand(_index);
			break;
		}

		equip = Progress3DResourceManager.instance.getEquipData_Prefab(equipInfo.prefab_name, Vector3.zero, Quaternion.identity);
		
		equip.transform.parent 	  	 = parentRightHand.transform;
		equip.transform.localPosition = Vector3.zero;
		equip.transform.localRotation = Quaternion.identity;

		weaponController = equip.GetComponentInChildren<WeaponController>();
		if(weaponController != null)
		{
			weaponController.SetTrail(false);
		}

		objList_EquipWeapon.Add (equip);
		if (objList_EquipWeapon.Count > 1) {
			Destroy(objList_EquipWeapon[0]);
			objList_EquipWeapon.RemoveAt (0);
		}
	}

	/// <summary>
	/// Handles frame-based visual timers only: the premium buff VFX chain and the deferred shader
	/// and weapon lookups. Portrait instances skip it.
	/// </summary>
	void Update()
	{
		if(bUIPortraitMode)
			return;

		// 프리미엄 버프 VFX 타이밍에 맞춰 실행
        if (triggerRemainPremiumBuff > 0)
        {
            triggerRemainPremiumBuff -= Time.deltaTime;
            if (triggerRemainPremiumBuff <= 0.0f)
                UseGlobalSkill((int)progressGlobalSkillType.Dominate_Boost);
        }
		if(delayPremiumBuff > 0)
		{
			delayPremiumBuff -= Time.deltaTime;
			if(delayPremiumBuff <= 0)
			{
				// The looping VFX is parented to the hero so it follows movement. It stays until
				// OffPremiumBuffVFX or the next Dominate_Boost destroys it.
				objPremiumBuff = Instantiate(ProgressManager.instance.GetVFX("VFX_PremiumBuff_Small"), transform.position, Quaternion.identity);
				objPremiumBuff.transform.forward = transform.forward;
				objPremiumBuff.transform.parent = transform;
			}
		}

		// Two-pass deferral. The first frame only sets the tick, and the next frame does the work.
		if(bReserveShaderController)
        {
            if (tickShaderChanger > 0.0f)
            {
                refreshShaderState();
                bReserveShaderController = false;
            }
            else
            {
                tickShaderChanger = 1.0f;
            }
        }
        
        if (bReserveWeaponController)
        {
            if (tickWeaponChanger > 0.0f)
            {
                weaponController = GetComponentInChildren<WeaponController>();
                if (weaponController != null)
                {
                    weaponController.SetTrail(false);
                }
                bReserveWeaponController = false;
            }
            else
            {
                tickWeaponChanger = 1.0f;
            }
        }
	}

	/// <summary>
	/// The acending state makes FixedUpdate do nothing. The coroutine plays Teleport after 0.2 s
	/// and, 2.5 s later, moves the hero far off screen rather than deactivating it.
	/// </summary>
	public void SetAcending()
	{
		state = progressPlayerState.acending;
        StartCoroutine("AcendingHide");
	}

    IEnumerator AcendingHide()
    {
        yield return new WaitForSeconds(0.2f);
        anim.Play("Teleport", 0, 0);
        yield return new WaitForSeconds(2.5f);
        transform.position = new Vector3(100000, 0, 0);
    }

	/// <summary>
	/// Seconds left of the Sword's golden-sword bonus, set to 6 by efSetVFX. While it is above 0,
	/// efAttackNormal multiplies Sword power by 1 + skill2_subValue percent.
	/// </summary>
	float remainNemoGoldenSword = 0.0f;

	/// <summary>
	/// Inside FixedUpdate, Time.deltaTime returns the fixed step, so all timers here advance per
	/// physics step.
	/// </summary>
	void FixedUpdate()
    {
		if (remainNemoGoldenSword > 0)
			remainNemoGoldenSword -= Time.deltaTime;

		if(bUIPortraitMode)
			return;

		// The auto-revive cooldown keeps counting in every state, including dead.
		if (ProgressGlobalData.instance.GetHeroInfo ((int)myJob).remainAutoReviveCooltime > 0)
			ProgressGlobalData.instance.GetHeroInfo ((int)myJob).remainAutoReviveCooltime -= Time.deltaTime;

		switch(state)
        {
        case progressPlayerState.acending:
            break;

		case progressPlayerState.wining:
			// Restarts Win only when it is not already playing, so it is not reset every step.
			if(!anim.GetCurrentAnimatorStateInfo(0).IsName("Win"))
			{
				anim.Play("Win", 0, 0);
			}
			break;
			
		case progressPlayerState.dead:
			// Dead의 경우 무조건.
			if(reserveNextState != progressPlayerState.none)
			{
				state = reserveNextState;
				reserveNextState = progressPlayerState.none;
				if(weaponController != null)
				{
					weaponController.SetTrail(false);
				}
				return;
			}
			break;
				
		case progressPlayerState.moveNextBattle:
			// Walks along forward at moveSpeed until x passes the target, then snaps exactly onto
			// it.
			transform.position += transform.forward*moveSpeed*Time.deltaTime;
			
			if(transform.position.x < moveNextPoint.x)
			{
                // pivotCurrentPoint is stored as the rest position that the shake offsets are
                // added to.
                transform.position = pivotCurrentPoint = moveNextPoint;
				anim.SetFloat("MoveSpeed", 0);

                // A hero with 0 HP arrives as dead, so it stays a ghost instead of attacking.
                if(ProgressGlobalData.instance.GetHeroInfo((int)myJob).curHP > 0)
				{
					state = progressPlayerState.waitAttack;
				}
				else
				{
					state = progressPlayerState.dead;
				}
			}
			else
			{
				// The MoveSpeed parameter is raised only for the living, so a ghost keeps its
				// Ghost animation while moving.
				if(ProgressGlobalData.instance.GetHeroInfo((int)myJob).curHP > 0)
					anim.SetFloat("MoveSpeed", 1);
			}
            break;

		case progressPlayerState.waitAttack:
			// Both global pauses freeze the hero, including shake and skill handling.
			if(ProgressManager.instance.bWaitResetooparts)
				return;

			if(ProgressManager.instance.StopAllGame)
				return;

			// 쉐이크 계산
			if(m_shakeTime > 0)
			{
				transform.position = pivotCurrentPoint;
				transform.position += updateShake();
			}

			// Skills and attacks start only when no state change is queued. A queued state is
			// applied in the else branch at the end.
			if(reserveNextState == progressPlayerState.none)
			{
				if(ProgressManager.instance.gameState != ProgressGameState.eBattle)
				{
					return;
				}
				
				// Auto casting tries both skills every 0.4 s. Each click only queues if the icon
				// is ready and the slot is not already queued.
				if ((ProgressBuffManager.instance.GetRemainTime (16) > 0) || (ProgressManager.instance.isToggleAutoSkill))
				{
					
						if(delayAutoSkill <= 0)
					{
						Click_Skill_01();
						Click_Skill_02();
						delayAutoSkill = 0.4f;
					}
						else
						delayAutoSkill -= Time.deltaTime;
				}
				// God mode counts down here only, so it pauses while the hero walks or attacks.
				if(remainGodMode > 0)
					remainGodMode -= Time.deltaTime;

				miniHPController.Show();
				
				// One queued skill is taken per step. skill_index 1 or 2 maps to icon index 0 or
				// 1, whose cooldown restarts at once.
				reservedSkill = 0;
				if(listSkillReserve.Count > 0)
				{
					reservedSkill = listSkillReserve[0].skill_index;
					listSkillReserve.RemoveAt(0);

					skillIcons[reservedSkill-1].ResetCooltime();

					// Skill 2 for any job, and skill 1 for the Magician, switch the camera to the
					// hero and show a cut-in. The Magician's skill 1 uses cut-in 4.
					if(reservedSkill == 2) {
						
						Camera.main.GetComponent<ProgressMainCamera>().SetCharacterCamera(gameObject.transform, 0);
						ProgressManager.instance.uiManager.ShowCutinUI((int)myJob);

					} else if (reservedSkill == 1 && myJob == ProgressPlayerJob.Magician) {

						Camera.main.GetComponent<ProgressMainCamera>().SetCharacterCamera(gameObject.transform, 0);
						ProgressManager.instance.uiManager.ShowCutinUI(4);

					}

					// Every cast, for either skill, counts toward this daily quest.
					ProgressGlobalData.instance.dailyQuestManager.AddCountKillBoss_SpecialAttack(1);
				}

				if(reservedSkill > 0)
				{
					// Skill values are recomputed at cast time, so the buffs active now decide the
					// skill strength.
					refreshSkillValue();

					for(int i = 0;i < 3; i++)
						multiTargetMonster[i] = -1;
					targetMonsterArry = -1;

                    // A single target is preferred. The multi-target array is fetched only when
                    // FindTargetMonster returns a negative index.
                    if(reservedSkill == 1)
					{
						anim.Play("Skill_01", 0, 0);

						// 공격 대상 선정.
                        targetMonsterArry = ProgressManager.instance.FindTargetMonster(skillType1);
						if (targetMonsterArry < 0)
						{
							multiTargetMonster = ProgressManager.instance.FindTargetMonsterMultiple(skillType1);
						}
					}
					else
					{
						anim.Play("Skill_02", 0, 0);

						// 공격 대상 선정.
                        targetMonsterArry = ProgressManager.instance.FindTargetMonster(skillType2);
						if (targetMonsterArry < 0)
						{
							multiTargetMonster = ProgressManager.instance.FindTargetMonsterMultiple(skillType2);
						}
					}
					
					state = progressPlayerState.skills;
					reservedSkill = 0;

					// 0.2 × 10 = 2.0, which equals the default baseDelayAttack. When the skill
					// ends, any further positive increment exceeds it, so a normal attack follows
					// right away.
					curDelay = baseDelayDamageSet * 10.0f;
					m_etlNowTime = 0;
					m_etlPrevTime = 0;

                }
				else
				{
					// Test switch and tutorial page 6 stop normal attacks but still allow skills.
					if(bTest_DoNotAttack)
						return;

					if (ProgressManager.instance.isTutorial) {
						if (ProgressManager.instance.tutorialPage == 6) {
							return;
						}
					}
					for(int i = 0;i < 3; i++)
						multiTargetMonster[i] = -1;

					// Costume option 8 is a percent attack-speed bonus, so 25 gives 1.25. With the
					// buff and enchant factors at 1, the 2.0 s default interval then needs 1.6 s.
					double costumeAttackSpeed = ProgressGlobalData.instance.GetHeroInfo((int)myJob).GetCostumeOption(8);
					costumeAttackSpeed = (costumeAttackSpeed * 0.01) + 1.0f;
					curDelay += Time.deltaTime * 
						ProgressManager.instance.GetPlayerAttackSpeed_ByBuff((int)myJob) * (float)ProgressGlobalData.instance.GetHeroInfo((int)myJob).equipEnchantBuff * (float)costumeAttackSpeed;

					// Marks the swing that consumes the free first attack, so efAttackNormal or
					// BlasterHit applies firstAttackPower exactly once.
					if (reserveFirstAttackNoDelay)
						isFirstAttack = true;

					if(curDelay > baseDelayAttack || reserveFirstAttackNoDelay)
					{
						reserveFirstAttackNoDelay = false;
						// curDelay restarts at baseDelayDamageSet rather than 0, so the next swing
						// needs 1.8 units of scaled time at the defaults.
						curDelay = baseDelayDamageSet;
						anim.Play("Attack_01", 0, 0);
						state = progressPlayerState.attacking;
						m_etlNowTime = 0;
						m_etlPrevTime = 0;

						// 공격 대상 선정.
                        targetMonsterArry = ProgressManager.instance.FindTargetMonster(attackType);
					}
				}
			}
			else
			{
				// The queued state replaces waitAttack, and the weapon trail is turned off in case
				// an attack left it on.
				state = reserveNextState;
				reserveNextState = progressPlayerState.none;
				if(weaponController != null)
				{
					weaponController.SetTrail(false);
				}
			}
			
			break;
			
		case progressPlayerState.skills:
			// ***** ************** ***** 
			// 	스킬 연출들 시작
			m_etlNowTime += Time.deltaTime;
			if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Skill_02") && !etls.isSkill02Null) {

				float apply = m_etlNowTime / anim.GetCurrentAnimatorStateInfo (0).length;

				etls.UpdateTrackSkill02 (gameObject, m_etlPrevTime, apply);
				m_etlPrevTime = apply;
			} else if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Skill_01") && !etls.isSkill01Null) {
				float apply = m_etlNowTime / anim.GetCurrentAnimatorStateInfo (0).length;

				etls.UpdateTrackSkill01 (gameObject, m_etlPrevTime, apply);
				m_etlPrevTime = apply;
			}
            else if (m_etlNowTime > 0.2f)
			{
				// On tutorial page 6, finishing a skill starts the next tutorial dialog and
				// switches the game state to it.
				if (ProgressManager.instance.isTutorial && ProgressManager.instance.tutorialPage == 6) {
					ProgressManager.instance.dialogManager.RunTutorialScript (6, 1.0f);
					ProgressManager.instance.gameState = ProgressGameState.eTutorialDialog;
				}

                state = progressPlayerState.waitAttack;
				anim.speed = 1.0f;
				m_etlNowTime = 0f;
            }
            // 	스킬 연출들 끝
            // ***** ************** ***** 

            break;

		case progressPlayerState.attacking:
			// Tutorial page 6 cancels normal attacks immediately.
			if (ProgressManager.instance.isTutorial && ProgressManager.instance.tutorialPage == 6) {
				state = progressPlayerState.waitAttack;
				break;
			}

			// 쉐이크 계산
			if(m_shakeTime > 0)
			{
				transform.position = pivotCurrentPoint;
				transform.position += updateShake();
			}

			m_etlNowTime += Time.deltaTime;
            UpdateTrackAttack();
            break;

        // The dying state lasts 2.5 s of Dead_2 before setDead turns the hero into a ghost.
        case progressPlayerState.dying:
                curDelay += Time.deltaTime;

                if (curDelay > 2.5)
                {
                    anim.SetBool("IsEndDead", true);
                    setDead();
                }
                break;
		}
	}

    /// <summary>
    /// Advances the Attack_01 track with normalized time. When the animation is no longer Attack_01
    /// after 0.2 s, or there is no attack track, the hero returns to waitAttack with normal
    /// animation speed.
    /// </summary>
    public void UpdateTrackAttack(float delay = 0.2f, float animSpeed = 1.0f)
    {
		if (etls == null) {
			Debug.Log (myJob + ": Why?");
			return;
		}
		// ***** ************** ***** 
		// 	애니메이터 연출들 시작
		if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Attack_01") && etls.etlAttack != null) {
			float apply = m_etlNowTime / anim.GetCurrentAnimatorStateInfo (0).length;

			etls.etlAttack.UpdateTrack (gameObject, m_etlPrevTime, apply);
			m_etlPrevTime = apply;
		} else if (m_etlNowTime > 0.2f || etls.etlAttack == null) {
			state = progressPlayerState.waitAttack;
			anim.speed = 1.0f;
		}
    }

	/// <summary>
	/// Returns the fraction of damage one item blocks. option_value1 is a percent, so 30 gives 0.3.
	/// The result is 0 when the item's option does not match this attacker or attribute.
	/// Monster-based options read ProgressMonsterController from the attacker.
	/// </summary>
	public double ProcessDescreaseDamage_Equip(xmlProgressEquipItems _equiped, GameObject _attacker, ProgressAttackAttribute _attr)
	{
		switch (_equiped.convertedOption) {
		case EquipEnchantOptions.DecreaseDamage_AirMonster:
			if (_attacker.GetComponent<ProgressMonsterController> ().isFlyingMonster)
				return _equiped.option_value1 * 0.01;
			break;
		case EquipEnchantOptions.DecreaseDamage_LandMonster:
			if (!_attacker.GetComponent<ProgressMonsterController> ().isFlyingMonster)
				return _equiped.option_value1 * 0.01;
			break;
		case EquipEnchantOptions.DecreaseDamage_MagicalAttack:
			if (_attr == ProgressAttackAttribute.Magic)
				return _equiped.option_value1 * 0.01;
			break;
		case EquipEnchantOptions.DecreaseDamage_PhysicalNearAttack:
			if (_attr == ProgressAttackAttribute.Physical)
				return _equiped.option_value1 * 0.01;
			break;
		case EquipEnchantOptions.DecreaseDamage_PhysicalThrowAttack:
			if (_attr == ProgressAttackAttribute.PhysicalBlaster)
				return _equiped.option_value1 * 0.01;
			break;
		case EquipEnchantOptions.DecreaseDamage_BossMonster:
			if (_attacker.GetComponent<ProgressMonsterController> ().isBossMonster)
				return _equiped.option_value1 * 0.01;
			break;
		case EquipEnchantOptions.DecreaseDamage_NearLineMonster:
			if (_attacker.GetComponent<ProgressMonsterController> ().FomationLine == ProgressFomationLine.fomationNear)
				return _equiped.option_value1 * 0.01;
			break;
		case EquipEnchantOptions.DecreaseDamage_FarLineMonster:
			if (_attacker.GetComponent<ProgressMonsterController> ().FomationLine == ProgressFomationLine.fomationFar)
				return _equiped.option_value1 * 0.01;
			break;
		case EquipEnchantOptions.DecreaseDamage_InEventDungeon:
			if (ProgressManager.instance.curDungeonIndex > 0)
				return _equiped.option_value1 * 0.01;
			break;
		}
		return 0;
	}

	/// <summary>
	/// Adds the helmet and accessory evade percents to costume option 7 summed over all four
	/// heroes, then converts the total to a fraction. For example, 5 + 3 + 2 = 10 gives 0.1.
	/// </summary>
	public double ProcessAvoidRate()
	{
		ProgressHeroPacket heroInfo = ProgressGlobalData.instance.GetHeroInfo((int)myJob);
		int helmet		= heroInfo.equipHelmet;
		int accessory	= heroInfo.equipAcc;
		double value	= 0;
		
		if(helmet > 0)
		{
			xmlProgressEquipItems helmetDB = ProgressGlobalData.instance.FindEquipItemInfo_Helmet (helmet);
			if(helmetDB.convertedOption == EquipEnchantOptions.PossibleAvoidAttack)
			{
				value = helmetDB.option_value1;
			}
		}
		
		if(accessory > 0)
		{
			xmlProgressEquipItems accessoryDB = ProgressGlobalData.instance.FindEquipItemInfo_Acce (accessory);
			if(accessoryDB.convertedOption == EquipEnchantOptions.PossibleAvoidAttack)
			{
				value += accessoryDB.option_value1;
			}
		}

		double costumeAvoid = 0.0;
		for (int i = 0; i < 4; ++i) {
			costumeAvoid += ProgressGlobalData.instance.FindHeroPacket(i).GetCostumeOption (7);
		}
		value += costumeAvoid;
		
		return value * 0.01;
	}

	
	/// <summary>
	/// Gold-on-hit percent from the helmet plus the accessory, returned as a fraction. Costumes do
	/// not contribute.
	/// </summary>
	public double ProcessHitMeAndGiveMeGold()
	{
		ProgressHeroPacket heroInfo = ProgressGlobalData.instance.GetHeroInfo((int)myJob);
		int helmet		= heroInfo.equipHelmet;
		int accessory	= heroInfo.equipAcc;
		double value	= 0;
		
		if(helmet > 0)
		{
			xmlProgressEquipItems helmetDB = ProgressGlobalData.instance.FindEquipItemInfo_Helmet (helmet);
			if(helmetDB.convertedOption == EquipEnchantOptions.GainGold_At_Hitme)
			{
				value = helmetDB.option_value1;
			}
		}
		
		if(accessory > 0)
		{
			xmlProgressEquipItems accessoryDB = ProgressGlobalData.instance.FindEquipItemInfo_Acce (accessory);
			if(accessoryDB.convertedOption == EquipEnchantOptions.GainGold_At_Hitme)
			{
				value += accessoryDB.option_value1;
			}
		}
		
		return value * 0.01;
	}

	/// <summary>
	/// Damage is reduced in sequence. Example: 1000 damage with 0.3 item reduction gives 700; an
	/// oopart ratio of 0.9 gives 630; a 0.1 costume passive gives 567. The passives are read from
	/// the Sword (boss) and Lancer (normal) packets for every hero. A negative result is raised to
	/// 1.
	/// </summary>
	public double ProcessDescreaseDamage(GameObject _attacker, ProgressAttackAttribute _attr, double _damage)
	{
		ProgressHeroPacket heroInfo = ProgressGlobalData.instance.GetHeroInfo((int)myJob);
		int helmet		= heroInfo.equipHelmet;
		int accessory	= heroInfo.equipAcc;
		double value	= 0;
		
		if(helmet > 0)
		{
			value += ProcessDescreaseDamage_Equip (ProgressGlobalData.instance.FindEquipItemInfo_Helmet (helmet), _attacker, _attr);
		}
		
		if(accessory > 0)
		{
			value += ProcessDescreaseDamage_Equip (ProgressGlobalData.instance.FindEquipItemInfo_Acce (accessory), _attacker, _attr);
		}
		
		double OopartsDecrease = 1.0;
		if(_attacker.GetComponent<ProgressMonsterController> ().isBossMonster == false) {
			OopartsDecrease = ProgressGlobalData.instance.oopartsManager.GetDecreaseEnemyAttack_Ratio ();
		} else {
			OopartsDecrease = ProgressGlobalData.instance.oopartsManager.GetDecreaseBossAttack_Ratio ();
		}

		double costumeDecrease = 1.0;
		if (_attacker.GetComponent<ProgressMonsterController> ().isBossMonster) {
			costumeDecrease -= ProgressGlobalData.instance.FindHeroPacket ((int)ProgressPlayerJob.Sword).ProcessPassive_DecreaseDamageBoss ();
		} else {
			costumeDecrease -= ProgressGlobalData.instance.FindHeroPacket ((int)ProgressPlayerJob.Lancer).ProcessPassive_DecreaseDamageNormal ();
		}

		double finalValue = (_damage - (_damage * value));
		finalValue *= OopartsDecrease;
		finalValue *= costumeDecrease;
		if(finalValue < 0)
			finalValue = 1;
		return finalValue;
	}

    public void RefreshHPBar()
    {
		miniHPController.SetValue((float)ProgressGlobalData.instance.GetHeroInfo((int)myJob).curHP);
    }
	
	/// <summary>
	/// Evasion is checked first and shows -1, then god mode shows 0. Otherwise the reduced damage
	/// is subtracted. At 0 HP the hero enters dying with the Dead_2 animation; a survivor shakes
	/// for 0.1 s. Gold-on-hit is paid even on the killing blow, but not on an evaded or god-mode
	/// hit.
	/// </summary>
	public void HitMe(GameObject attacker, ProgressAttackAttribute _attr, double _damage)
	{
		double AvoidRate = ProcessAvoidRate();
		if (Random.Range (0.0f, 1.0f) <= AvoidRate) {
			ProgressManager.instance.uiManager.SetDamageText(-1, transform.position, false, DamageTextType.EnemyHit);
			return;
		}
		if (remainGodMode > 0) {
			ProgressManager.instance.uiManager.SetDamageText(0, transform.position, false, DamageTextType.EnemyHit);
			return;
		}

		double realHit = ProcessDescreaseDamage (attacker, _attr, _damage);

		ProgressManager.instance.uiManager.SetDamageText(realHit, transform.position, false, DamageTextType.EnemyHit);

		ProgressGlobalData.instance.GetHeroInfo((int)myJob).curHP -= realHit;
		if(ProgressGlobalData.instance.GetHeroInfo((int)myJob).curHP <= 0)
		{
			ProgressGlobalData.instance.GetHeroInfo((int)myJob).curHP = 0;
			state = progressPlayerState.dying;
			curDelay = 0.0f;
			anim.Play("Dead_2", 0, 0);
		}
		else
			setShake(0.1f, 0.04f);
		miniHPController.SetValue((float)ProgressGlobalData.instance.GetHeroInfo((int)myJob).curHP);

		double GoldRatio = ProcessHitMeAndGiveMeGold();
		if (GoldRatio > 0)
			ProgressManager.instance.AddGold_DestroyMonster_Ratio(attacker.GetComponent<ProgressMonsterController>().curLevel,
			                    false, (float)GoldRatio);
	}

	/// <summary>
	/// Blocked while a main menu page is open or the hero is dead or dying. A ready skill is queued
	/// once per slot, and FixedUpdate starts it. The tutorial arrow is dismissed whether or not
	/// anything was queued.
	/// </summary>
	public void Click_Skill_01()
	{
		if(ProgressManager.instance.uiManager.mainMenu.activePage > -1) {
			return;
		}
		if(state == progressPlayerState.dead || state == progressPlayerState.dying) {
			return;
		}
		if(skillIcons[0].IsReadySkill())
		{
			for(int i = 0;i < listSkillReserve.Count; ++i)
			{
				if (listSkillReserve[i].skill_slot == 0)
					return;
			}
			QueueReserveSkill reserveSkill = new QueueReserveSkill();
			reserveSkill.skill_index = 1;
			reserveSkill.skill_slot  = 0;
			listSkillReserve.Add(reserveSkill);
			skillIcons[0].ReservedSkill();
		}

		if (ProgressManager.instance.tutorialManager.isTutorial && ProgressManager.instance.tutorialPage == 6) {
			ProgressManager.instance.tutorialManager.EndArrowPage();
		}
	}

	/// <summary>
	/// Same as Click_Skill_01 for slot 1 / skill 2, without the tutorial handling.
	/// </summary>
	public void Click_Skill_02()
	{
		if(ProgressManager.instance.uiManager.mainMenu.activePage > -1) {
			return;
		}
		if(state == progressPlayerState.dead || state == progressPlayerState.dying) {
			return;
		}
		if(skillIcons[1].IsReadySkill())
		{
			for(int i = 0;i < listSkillReserve.Count; ++i)
			{
				if (listSkillReserve[i].skill_slot == 1)
					return;
			}
			QueueReserveSkill reserveSkill = new QueueReserveSkill();
			reserveSkill.skill_index = 2;
			reserveSkill.skill_slot  = 1;
			listSkillReserve.Add(reserveSkill);
			skillIcons[1].ReservedSkill();
		}
	}

	/// <summary>
	/// Levels the global hero data, then updates both current and maximum HP on the bar.
	/// </summary>
	public void SetLevelUP()
	{
		ProgressGlobalData.instance.GetHeroInfo((int)myJob).SetLevelUP(1);
		miniHPController.SetValue(ProgressGlobalData.instance.GetHeroInfo((int)myJob).curHP,
		                          ProgressGlobalData.instance.GetHeroInfo((int)myJob).finalHP);
	}

	public bool isAlive()
	{
		if(ProgressGlobalData.instance.GetHeroInfo((int)myJob).curHP <= 0)
			return false;
		return true;
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same on every device locale. This applies to all
	/// EventFrame numbers parsed here.
	/// </summary>
	public void efSetTimeScale(EventFrame _ef)
	{
		float scale = (float)System.Convert.ToDouble(_ef.Param1, System.Globalization.CultureInfo.InvariantCulture);
		float duration = (float)System.Convert.ToDouble(_ef.Param2, System.Globalization.CultureInfo.InvariantCulture);

		ProgressManager.instance.SetTimeScale(scale, duration);
	}

	/// <summary>
	/// Param1 names the VFX; an empty name does nothing. "ForTarget" spawns it at the monster index
	/// in Param3, if that monster exists. The golden sword names attach to the right hand and start
	/// the 6 s Sword bonus. Any other name attaches to the hero with the ParamVector1 offset and
	/// ParamVector2 euler angles.
	/// </summary>
	public void efSetVFX(EventFrame _ef)
	{
		if(_ef.Param1 == string.Empty)
			return;

		GameObject vfx = null;
		if (_ef.Param2 == "ForTarget") {
			int target = System.Convert.ToInt32 (_ef.Param3);
			GameObject mon = ProgressManager.instance.GetMonster (target);
			if (mon != null)
				vfx = Instantiate (ProgressManager.instance.GetVFX (_ef.Param1), mon.transform.position, mon.transform.rotation);
		} else {
			vfx = Instantiate (ProgressManager.instance.GetVFX (_ef.Param1));
			if (_ef.Param1 == "VFX_GoldenSword"
			    || _ef.Param1 == "VFX_JumpSmage_SummonSword") {
				remainNemoGoldenSword = 6.0f;
				vfx.transform.parent = parentRightHand.transform;
				vfx.transform.localPosition = Vector3.zero;
				vfx.transform.localScale = Vector3.one;
				vfx.transform.localRotation = Quaternion.identity;
			} else {
				vfx.transform.parent = transform;
				vfx.transform.localScale = Vector3.one;
				vfx.transform.localPosition = Vector3.zero;
				vfx.transform.localRotation = Quaternion.identity;
				vfx.transform.localPosition += _ef.ParamVector1;
				vfx.transform.localEulerAngles = _ef.ParamVector2;
			}
		}
	}
	/// <summary>
	/// Any value other than the three spellings of true turns the trail off. The handler does
	/// nothing until a weapon controller has been found.
	/// </summary>
	public void efSetTrail(EventFrame _ef)
	{
		if(weaponController == null)
		{
			return;
		}
		
		if(_ef.Param1 == "true" || _ef.Param1 == "True" || _ef.Param1 == "TRUE")
		{
			weaponController.SetTrail(true);
		}
		else
		{
			weaponController.SetTrail(false);
		}
	}
	
	/// <summary>
	/// The speed persists until the skills or attacking state resets anim.speed to 1 at their end.
	/// </summary>
	public void efAnimSpeed(EventFrame _ef)
	{
		float speed = (float)System.Convert.ToDouble(_ef.Param1, System.Globalization.CultureInfo.InvariantCulture);
		anim.speed = speed;
	}
	
	/// <summary>
	/// Param1 is the zoom scale and Param2 the time. Param3 is an optional distance with a default
	/// of 20.
	/// </summary>
	public void efShakeCamera(EventFrame _ef)
	{
		float zoomScale = (float)System.Convert.ToDouble(_ef.Param1, System.Globalization.CultureInfo.InvariantCulture);
		float time 		= (float)System.Convert.ToDouble(_ef.Param2, System.Globalization.CultureInfo.InvariantCulture);
        float distance = 20.0f;
        if (_ef.Param3 != string.Empty)
            distance = (float)System.Convert.ToDouble(_ef.Param3, System.Globalization.CultureInfo.InvariantCulture);
		
		Camera.main.GetComponent<ProgressMainCamera>().setShakeCamera(zoomScale, time, distance);
	}
	
	/// <summary>
	/// Damage = finalAttackPower × skill2_mainValue percent × apply. With main value 200 and the
	/// auto toggle on, percent becomes 140, so the damage is 1.4× attack; after more than 1800 s of
	/// no-touch time it becomes 100. Buff 16 keeps the full value. The Lancer also gains an
	/// always-critical instant buff with skill2_subValue as its parameter.
	/// </summary>
	public void efSetAirBorne(EventFrame _ef)
	{
		float airborneTime = (float)System.Convert.ToDouble(_ef.Param2, System.Globalization.CultureInfo.InvariantCulture);
		int target 		   = System.Convert.ToInt32(_ef.Param1);

		float percent = (float)skill2_mainValue;
        float apply = 1.0f;
        if (ProgressBuffManager.instance.GetRemainTime(16) > 0)
        { }
        else if (ProgressManager.instance.isToggleAutoSkill)
        {
            apply = 0.7f;
            if (ProgressManager.instance.durationNoTouchModeTime > 1800)
                apply = 0.5f;
        }
        percent *= apply;


        double airborneDamage = ProgressGlobalData.instance.GetHeroInfo((int)myJob).finalAttackPower * (percent / 100.0);

		GameObject monster = ProgressManager.instance.GetMonster(target);
		if(monster != null)
		{
			monster.GetComponent<ProgressMonsterController>().SetAirborne(airborneTime, airborneDamage);
		}

		if(myJob == ProgressPlayerJob.Lancer)
		{
			ProgressManager.instance.SetInstantBuff(ProgressInstantBuffType.AlwaysCriticalAttack, (float)skill2_subValue, 0f);
		}
	}

	/// <summary>
	/// Builds the critical ratio and power in this order: equipment enchant, pet buff, pet passive,
	/// company skills (only when instant buffs count), costume options for all four heroes, then
	/// ooparts. Returns criticalPower when the random roll is below the ratio, otherwise 1. Callers
	/// treat any return above 1 as a critical hit.
	/// </summary>
	public float CheckCritical(bool _bAccum_InstantBuff = true)
	{
		ProgressHeroPacket packetHero	= ProgressGlobalData.instance.GetHeroInfo((int)myJob);
		float random 					= UnityEngine.Random.Range(0.0f, 1.0f);
		float criticalRatio				= packetHero.finalCriticalRatio;
		float criticalPower				= packetHero.finalCriticalDamage;
		float alwaysCriticalRate			= 0;
		
		// Equipment Enchant Apply
		criticalRatio					+= criticalRatio * packetHero.ProcessEquipEnchant_CriticalRate();
		criticalPower					+= criticalPower * packetHero.ProcessEquipEnchant_CriticalDamage();
		
		// Pet Skill Apply
		if(_bAccum_InstantBuff && ProgressBuffManager.instance.GetRemainTime(10) > 0)
		{
			xmlProgressPetSkillData petSkill = ProgressGlobalData.instance.FindPetSkill(2);
			int petLevel 			         = ProgressGlobalData.instance.FindPetLevel(1);
			// Pet value = main + curve × (level − 1), then scaled by equipEnchantBuff. Main 10,
			// curve 2 and level 3 give 14, so power grows by 14%.
			double criticalValue 		     = petSkill.main_value + (petSkill.value_curve_main * (petLevel-1));
			criticalValue 		            *= packetHero.equipEnchantBuff;
			criticalPower 		            += criticalPower * ((float)criticalValue / 100);
		}

		if (ProgressGlobalData.instance.FindPetLevel (2) > 0) {
			int petLevel 			= ProgressGlobalData.instance.FindPetLevel(2);
			xmlProgressPetSkillData petSkill = ProgressGlobalData.instance.FindPetSkill(3);
			// A percent multiplier on the ratio. Main 5, curve 1 and level 4 give 1 + 0.08 = 1.08.
			double petRatio 		= (1.0 + (petSkill.main_value + (petSkill.value_curve_main * (petLevel-1))) * 0.01);
			criticalRatio *= (float)petRatio;
		}

		if(_bAccum_InstantBuff)
		{
            criticalRatio *= (float)ProgressManager.instance.GetCompanySkill_CriticalRate();
            criticalPower *= (float)ProgressManager.instance.GetCompanySkill_CriticalPower();
        }

		double costumeCriticalRatio = 0.0;
		double costumeCriticalPower = 0.0;
		for (int i = 0; i < 4; ++i) {
			costumeCriticalRatio += ProgressGlobalData.instance.FindHeroPacket(i).GetCostumeOption (4);
			costumeCriticalPower += ProgressGlobalData.instance.FindHeroPacket(i).GetCostumeOption (3);
		}
		// Percent sums become multipliers, so a total of 10 gives 1.1.
		costumeCriticalRatio = (costumeCriticalRatio * 0.01) + 1.0;
		costumeCriticalPower = (costumeCriticalPower * 0.01) + 1.0;

		// Oop
		criticalRatio *= (float)ProgressGlobalData.instance.oopartsManager.GetRatio_CriticalRate () * (float)costumeCriticalRatio;
		criticalPower *= (float)ProgressGlobalData.instance.oopartsManager.GetRatio_CriticalPower () * (float)costumeCriticalPower;

		// Check Critical
		this.criticalRatio = criticalRatio;
		this.criticalPower = criticalPower;

		// AlwaysCriticalAttack doubles the ratio for this roll only; the stored fields above keep
		// the undoubled value.
		if(ProgressManager.instance.CheckInstantBuff(ProgressInstantBuffType.AlwaysCriticalAttack, out alwaysCriticalRate))
		{
			criticalRatio *= 2.0f;
		}
		
		if(random < criticalRatio)
		{
			return criticalPower;
		}
		return 1.0f;
	}

	/// <summary>
	/// Set in waitAttack when the free first attack fires, and cleared by the first hit that reads
	/// it.
	/// </summary>
	public bool isFirstAttack = false;
	/// <summary>
	/// Deals a normal or skill hit from an animation event. The first-attack bonus is consumed
	/// before the target and game state checks. Param1 is a power multiplier, Param2 "true"
	/// poisons, Param4 "1"/"2" adds the skill 1/2 percent, and Param5 names the hit VFX, with
	/// VFX_Common_Hit01 as the default.
	/// </summary>
	public void efAttackNormal(EventFrame _ef)
	{
		double fastAttack	= 1.0;
		if(isFirstAttack)
		{
			fastAttack = firstAttackPower;
			isFirstAttack = false;
		}

		bool bHaveMultiple = false;
		for(int i = 0;i < 3; i++)
		{
			if(multiTargetMonster[i] >= 0)
				bHaveMultiple = true;
		}
		if(targetMonsterArry < 0 && bHaveMultiple == false)
		{
			return;
		}

		if(ProgressManager.instance.gameState != ProgressGameState.eBattle)
		{
			return;
		}

		float power	= 1.0f;
		if(_ef.Param1 != string.Empty)
			power = (float)System.Convert.ToDouble(_ef.Param1, System.Globalization.CultureInfo.InvariantCulture);
		bool bPoisoning	= false, bCritical = false;

		if(_ef.Param2 == "true")
		{
			bPoisoning	= true;
		}

		if (myJob == ProgressPlayerJob.Sword && remainNemoGoldenSword > 0)
        {
            power *= 1 + (float)(skill2_subValue * 0.01);
        }

		// Skill 1 percent is cut to 70%, or 50% after more than 1800 s of no-touch time, when auto
		// skill is on without buff 16. Main 150 gives power × 2.5, or × 2.05 at 70%. A positive
		// sub value cuts global skill cooldowns for the Sword or grants gold for the Lancer and
		// Archer.
		if(_ef.Param4 == "1")
        {
            float percent = (float)skill1_mainValue;
            float apply = 1.0f;
            if (ProgressBuffManager.instance.GetRemainTime(16) > 0)
            { }
            else if (ProgressManager.instance.isToggleAutoSkill)
            {
                apply = 0.7f;
                if (ProgressManager.instance.durationNoTouchModeTime > 1800)
                    apply = 0.5f;
            }
            percent *= apply;

            power 			*= 	1 + (percent / 100.0f);

            if (skill1_subValue > 0)
            {
                if(myJob == ProgressPlayerJob.Sword)
                    ProgressManager.instance.DecreaseGlobalSkill_Cooltime_AtRatio(skill1_subValue * 0.01);
                else if(myJob == ProgressPlayerJob.Lancer || myJob == ProgressPlayerJob.Archer)
                    ProgressManager.instance.AddGold_DestroyMonster_Ratio(ProgressManager.instance.curMonstersLevel,
                        false, (float)skill1_subValue * 0.01f);
            }
        }
		else if(_ef.Param4 == "2")
        {
			float percent = (float)skill2_mainValue;
			float apply = 1.0f;
			if (ProgressBuffManager.instance.GetRemainTime(16) > 0)
			{ }
			else if (ProgressManager.instance.isToggleAutoSkill)
			{
				apply = 0.7f;
				if (ProgressManager.instance.durationNoTouchModeTime > 1800)
					apply = 0.5f;
			}
			percent *= apply;

            power 			*= 	1 + (percent / 100.0f);
        }

		// Each valid slot rolls its own critical, and each hit gets its own VFX at that monster.
		if(bHaveMultiple)
		{
			for(int i = 0;i < 3; ++i) {
				if(multiTargetMonster[i] >= 0)
				{
                    float criticalDamage = CheckCritical();
					bCritical 	 = false;
					if(criticalDamage > 1.0f)
					{
						bCritical = true;
					}

					GameObject monObj = ProgressManager.instance.HitMonsterAtTarget((int)myJob, attackType, attackAttribute, multiTargetMonster[i],
			                                     ProgressGlobalData.instance.GetHeroInfo((int)myJob).finalAttackPower * power * criticalDamage * fastAttack * AcceEquipPower,
								bPoisoning, bCritical);
					
					if(_ef.Param5 != string.Empty)
					{
						// The small random offset keeps stacked hit effects from overlapping
						// exactly.
						Instantiate (ProgressManager.instance.GetVFX (_ef.Param5), 
						                                   monObj.transform.position + new Vector3 (Random.Range(-0.1f, 0.1f), 0.2f + Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f)), 
						                                   Quaternion.Inverse(transform.rotation));
					}
					else
					{
						Instantiate (ProgressManager.instance.GetVFX ("VFX_Common_Hit01"), 
						                                   monObj.transform.position + new Vector3 (0, 0.2f, 0), 
						                                   Quaternion.Inverse(transform.rotation));
					}
				}
			}
		}
		else
		{
            float criticalDamage = CheckCritical();
			bCritical 	 = false;
			if(criticalDamage > 1.0f)
			{
				bCritical = true;
			}
			
			GameObject monObj = ProgressManager.instance.HitMonsterAtTarget((int)myJob, attackType, attackAttribute, targetMonsterArry,
			                                     ProgressGlobalData.instance.GetHeroInfo((int)myJob).finalAttackPower * power * criticalDamage * fastAttack * AcceEquipPower,
			                                     bPoisoning, bCritical);

			if(_ef.Param5 != string.Empty)
			{
				Instantiate (ProgressManager.instance.GetVFX (_ef.Param5), 
												   monObj.transform.position + new Vector3 (Random.Range(-0.1f, 0.1f), 0.2f + Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f)), 
				                                   Quaternion.Inverse(transform.rotation));
			}
			else
			{
				Instantiate (ProgressManager.instance.GetVFX ("VFX_Common_Hit01"), 
				                                   monObj.transform.position + new Vector3 (0, 0.2f, 0), 
				                                   Quaternion.Inverse(transform.rotation));
			}
		}
	}

	/// <summary>
	/// The skill row is job × 2 + skill_id, so job value 1 with skill 2 reads row 4. The level
	/// comes from oopartsManager and is shared by all heroes. Main 100, curve 5 and level 3 give
	/// 110.
	/// </summary>
	public double CalculateSkillDamage(int skill_id, bool _isSubOption)
	{
		int skillLevel = ProgressGlobalData.instance.oopartsManager.GetHerosSkillLevel();
		xmlProgressHeroSkills skill = ProgressGlobalData.instance.FindHeroSkill ((int)myJob * 2 + skill_id);

		if (!_isSubOption) {
			return skill.main_value + ((skillLevel-1) * skill.value_curve_main);
		} else {
			return skill.sub_value + ((skillLevel-1) * skill.value_curve_sub);
		}
	}

	/// <summary>
	/// Only the main values are scaled by the company buff (buff 3) and the pet buff (buff 11); the
	/// sub values stay at their base.
	/// </summary>
	public void refreshSkillValue()
	{
		// SKILL RESOURCE
		skill1_mainValue = CalculateSkillDamage (1, false);
		skill1_subValue = CalculateSkillDamage (1, true);
		skill2_mainValue = CalculateSkillDamage (2, false);
		skill2_subValue = CalculateSkillDamage (2, true);

		if(ProgressBuffManager.instance.GetRemainTime(3) > 0)
		{
			skill1_mainValue *= ProgressManager.instance.GetCompanySkill_SkillPowerIncrease();
			skill2_mainValue *= ProgressManager.instance.GetCompanySkill_SkillPowerIncrease();
		}

		if (ProgressBuffManager.instance.GetRemainTime (11) > 0) {
			xmlProgressPetSkillData petSkill = ProgressGlobalData.instance.FindPetSkill(4);
			int petLevel 			= ProgressGlobalData.instance.FindPetLevel(2);
			double petRatio 		= (1.0 + (petSkill.main_value + (petSkill.value_curve_main * (petLevel-1))) * 0.01);
			skill1_mainValue *= petRatio;
			skill2_mainValue *= petRatio;
		}
	}
	/// <summary>
	/// The main values start at -1 and stay there until refreshSkillValue runs, which FixedUpdate
	/// does when a skill is dequeued.
	/// </summary>
	double skill1_mainValue = -1, skill1_subValue, skill2_mainValue = -1, skill2_subValue;

	public void efAttackSkill(EventFrame _ef)
	{
	}

	/// <summary>
	/// Hits every filled multi-target slot at 2× attack with the poison flag set, each with its own
	/// critical roll. The first-attack and skill bonuses are not applied.
	/// </summary>
	public void SetRangeDamage(EventFrame _ef)
	{
		for(int i = 0;i < 3; ++i) {
			if(multiTargetMonster[i] >= 0)
			{
                float criticalDamage = CheckCritical();
				bool bCritical = false;
				if(criticalDamage > 1.0f)
				{
					bCritical = true;
				}

				ProgressManager.instance.HitMonsterAtTarget((int)myJob, attackType, attackAttribute, multiTargetMonster[i],
				                                            ProgressGlobalData.instance.GetHeroInfo((int)myJob).finalAttackPower * 2 * criticalDamage * AcceEquipPower,
				                                            true, bCritical);
			}
		}

	}
	
	/// <summary>
	/// Resolves a projectile impact. Id 0 is a normal shot carrying the first-attack bonus; id 1
	/// adds the skill 1 percent and the costume option 10 bonus; id 2 adds the skill 2 percent and
	/// shakes the camera. The critical rolled at the top is used only for the single-target path;
	/// multi-target hits re-roll per monster.
	/// </summary>
	public void BlasterHit(BlasterData _data)
	{
		GameObject hitpoint = null;
		float criticalDamage	= CheckCritical ();
		bool bCritical 	= false;
		if(criticalDamage > 1.0f)
		{
			bCritical = true;
		}

		if(_data.id == 0)
		{
			double fastAttack	= 1.0;
			if(isFirstAttack)
			{
				fastAttack = firstAttackPower;
				isFirstAttack = false;
			}
		
			// Archer costumes 4, 5 and 7 replace the default blaster hit VFX with their own.
			if(myJob == ProgressPlayerJob.Archer && curCostumeID == 4)
			{
				hitpoint = Instantiate (ProgressManager.instance.GetVFX ("VFX_WaterBall_Hit"), 
				                        _data.curPosition, Quaternion.identity);
			}
			else if(myJob == ProgressPlayerJob.Archer && curCostumeID == 5)
			{
				hitpoint = Instantiate (ProgressManager.instance.GetVFX ("VFX_GoldenCannonBullet_hit"), 
				                        _data.curPosition, Quaternion.identity);
			}
			else if(myJob == ProgressPlayerJob.Archer && curCostumeID == 7)
			{
				hitpoint = Instantiate (ProgressManager.instance.GetVFX ("VFX_GhostShot_Hit"), 
				                        _data.curPosition, Quaternion.identity);
			}
            else
            {
                hitpoint = Instantiate(ProgressManager.instance.GetVFX(vfxNameDefaultBlaster),
                                        _data.curPosition, Quaternion.identity);
            }
			hitpoint.transform.forward = _data.foward;

			// A single target takes the hit without poison. Otherwise each filled slot is hit with
			// the poison flag set.
			if(targetMonsterArry >= 0)
			{
                ProgressManager.instance.HitMonsterAtTarget((int)myJob, attackType, attackAttribute, targetMonsterArry,
                                                            ProgressGlobalData.instance.GetHeroInfo((int)myJob).finalAttackPower * criticalDamage * fastAttack * AcceEquipPower,
				                                            false, bCritical);
			}
			else
			{
				for(int i = 0;i < 3; ++i) {
					if(multiTargetMonster[i] >= 0)
					{
						criticalDamage	= CheckCritical ();
						bCritical = false;
						if(criticalDamage > 1.0f)
						{
						    bCritical = true;
						}

						ProgressManager.instance.HitMonsterAtTarget((int)myJob, attackType, attackAttribute, multiTargetMonster[i],
						                                            ProgressGlobalData.instance.GetHeroInfo((int)myJob).finalAttackPower * criticalDamage * fastAttack * AcceEquipPower,
						                                            true, bCritical);
					}
				}
			}
		}
        else if (_data.id == 1)
        {
            float percent = (float)skill1_mainValue;
            float apply = 1.0f;
            if (ProgressBuffManager.instance.GetRemainTime(16) > 0)
            { }
            else if (ProgressManager.instance.isToggleAutoSkill)
            {
                apply = 0.7f;
                if (ProgressManager.instance.durationNoTouchModeTime > 1800)
                    apply = 0.5f;
            }
            percent *= apply;

            hitpoint = Instantiate(ProgressManager.instance.GetVFX(vfxNameSkillBlaster1),
                                    _data.curPosition, Quaternion.identity);
            hitpoint.transform.forward = _data.foward;

            double CostumeIncrease = 0.0;
            for (int i = 0; i < 4; ++i) {
                CostumeIncrease += ProgressGlobalData.instance.FindHeroPacket(i).GetCostumeOption(10);
            }
            CostumeIncrease = (CostumeIncrease * 0.01) + 1.0;

            // Example: costume bonus 20 gives 1.2 and skill percent 150 gives 2.5, so the
            // multiplier is 3.0.
            double doIncrease				= CostumeIncrease;
            doIncrease *= (percent * 0.01) + 1.0;
            for(int i = 0;i < 3; ++i) {
                if(multiTargetMonster[i] >= 0)
                {
                    criticalDamage	= CheckCritical ();
                    bCritical = false;
                    if(criticalDamage > 1.0f)
                    {
                        bCritical = true;
                    }

                    ProgressManager.instance.HitMonsterAtTarget((int)myJob, attackType, attackAttribute, multiTargetMonster[i],
                                                                ProgressGlobalData.instance.GetHeroInfo((int)myJob).finalAttackPower * doIncrease * criticalDamage * AcceEquipPower,
                                                                true, bCritical);
                }
            }
        }
        else if (_data.id == 2)
        {
            float percent = (float)skill2_mainValue;
            float apply = 1.0f;
            if (ProgressBuffManager.instance.GetRemainTime(16) > 0)
            { }
            else if (ProgressManager.instance.isToggleAutoSkill)
            {
                apply = 0.7f;
                if (ProgressManager.instance.durationNoTouchModeTime > 1800)
                    apply = 0.5f;
            }
            percent *= apply;

            hitpoint = Instantiate(ProgressManager.instance.GetVFX(vfxNameSkillBlaster2),
                                    _data.curPosition, Quaternion.identity);
            hitpoint.transform.forward = _data.foward;

            Camera.main.GetComponent<ProgressMainCamera>().setShakeCamera(1.2f, 0.5f, 10.0f);

            double doIncrease = percent * 0.01 + 1.0;
            // Hits monster indices 0 to 2 directly rather than the chosen targets, passing two
            // extra arguments including skill2_subValue.
            for (int i = 0; i < 3; ++i)
            {

                criticalDamage = CheckCritical();
                bCritical = false;
                if (criticalDamage > 1.0f)
                {
                    bCritical = true;
                }
                ProgressManager.instance.HitMonsterAtTarget((int)myJob, attackType, attackAttribute, i,
                                                            ProgressGlobalData.instance.GetHeroInfo((int)myJob).finalAttackPower * doIncrease * criticalDamage * AcceEquipPower,
                                                            true, bCritical, true, (float)skill2_subValue);
            }
        }
	}
	
	/// <summary>
	/// The pet id is not used; every call shows the pet buff VFX through index 10.
	/// </summary>
	public void UseGlobalSkill_Pet(int _petID)
	{
        UseGlobalSkill(10);
    }

    /// <summary>
    /// Only arms the delayed premium start when no looping premium VFX exists, so an active one is
    /// not restarted.
    /// </summary>
    public void UseGlobalSkill_Refresh(int _delay)
    {  
        if (objPremiumBuff == null)
        {
            triggerRemainPremiumBuff = _delay;
        }
    }

    /// <summary>
    /// Index 2 and index 3 each spawn their own skill VFX, any index from 10 upward spawns the pet
    /// buff VFX, and Dominate_Boost spawns the premium start VFX. All of them are parented to the
    /// hero and face its forward direction.
    /// </summary>
    public void UseGlobalSkill(int _index)
	{
		GameObject vfx;
		if(_index == 2)
		{
			vfx = Instantiate (ProgressManager.instance.GetVFX ("VFX_PlayerSkill03"), 
			                                   transform.position, Quaternion.identity);
			vfx.transform.forward = transform.forward;
			vfx.transform.parent = transform;
		}
        else if (_index == 3)
        {
			vfx = Instantiate (ProgressManager.instance.GetVFX ("VFX_PlayerSkill02"), 
			                                   transform.position, Quaternion.identity);
			vfx.transform.forward = transform.forward;
			vfx.transform.parent = transform;
		}
		else if(_index >= 10) //pet buff type
		{
			vfx = Instantiate (ProgressManager.instance.GetVFX ("VFX_PetBuff"), 
			                                   transform.position, Quaternion.identity);
			vfx.transform.forward = transform.forward;
			vfx.transform.parent = transform;
		}
        else if (_index == (int)progressGlobalSkillType.Dominate_Boost) //premium
        {
			vfx = Instantiate (ProgressManager.instance.GetVFX ("VFX_PremiumBuff_Start"), 
			                                   transform.position, Quaternion.identity);
			vfx.transform.forward = transform.forward;
			vfx.transform.parent = transform;

			vfx.transform.parent = transform;

			// Any previous looping VFX is removed, and the small one is respawned after
			// testPremiumBuffStartDelay seconds by Update.
			if(objPremiumBuff != null)
				Destroy(objPremiumBuff);

			delayPremiumBuff = testPremiumBuffStartDelay;
		}
	}

	/// <summary>
	/// Cancels a pending premium start as well as any running looping VFX.
	/// </summary>
	public void OffPremiumBuffVFX()
    {
        triggerRemainPremiumBuff = 0.0f;
        if (objPremiumBuff != null)
            Destroy(objPremiumBuff);
    }

    /// <summary>
    /// HP is clamped to finalHP, but the floating text shows the full requested amount. God mode is
    /// only extended, never shortened, so a longer remaining time wins.
    /// </summary>
    public void SetHeal(double _recoveryValue, double _timeGodMode)
	{
		GameObject objHeal = Instantiate (ProgressManager.instance.GetVFX ("VFX_Heal01"), transform.position, transform.rotation);
		objHeal.transform.parent = transform;

		ProgressGlobalData.instance.GetHeroInfo((int)myJob).curHP += _recoveryValue;
		if(ProgressGlobalData.instance.GetHeroInfo((int)myJob).curHP > ProgressGlobalData.instance.GetHeroInfo((int)myJob).finalHP)
			ProgressGlobalData.instance.GetHeroInfo((int)myJob).curHP = ProgressGlobalData.instance.GetHeroInfo((int)myJob).finalHP;
		
		miniHPController.SetValue((float)ProgressGlobalData.instance.GetHeroInfo((int)myJob).curHP);
		ProgressManager.instance.uiManager.SetDamageText(_recoveryValue, transform.position, false, DamageTextType.HeroHeal);
		if(remainGodMode < _timeGodMode) {
			remainGodMode = (float)_timeGodMode;
		}
	}

	/// <summary>
	/// Param1 indexes ProgressManager.Audios. The sound plays on this hero's AudioSource, replacing
	/// any clip already playing on it.
	/// </summary>
	public void efPlaySound(EventFrame _ef)
	{
		if(!ProgressGlobalData.instance.bSoundOn)
			return;
		int soundID = System.Convert.ToInt32(_ef.Param1);
		soundChannel.clip = ProgressManager.instance.Audios[soundID];
		soundChannel.Play();
	}
	
	/// <summary>
	/// "PlayersHeal" heals every hero by this hero's finalHP × skill2_mainValue percent, so 5000 ×
	/// 30 / 100 = 1500, with skill2_subValue passed along. "ForTarget" does nothing. Any other
	/// value spawns the Param1 VFX within ±2 units of monster 0 and hands it this hero with value
	/// 20.
	/// </summary>
	public void efWideRangeSkill(EventFrame _ef)
	{
		GameObject vfx = null;
		if(_ef.Param5 == "PlayersHeal") {
            double fullHP = ProgressGlobalData.instance.FindHeroPacket((int)myJob).finalHP;
			double heal = fullHP * skill2_mainValue / 100.0;
			ProgressManager.instance.HealPlyarAll(heal, skill2_subValue);
		} else if(_ef.Param5 == "ForTarget") {
		} else {
			Vector3 vec = ProgressManager.instance.GetMonster(0).transform.position;
			vec += new Vector3(Random.Range(-2.0f, 2.0f), 0.0f, Random.Range (-2.0f, 2.0f));
			vfx = Instantiate (ProgressManager.instance.GetVFX (_ef.Param1), vec, transform.rotation);
			
			RangeSkillController rsc = vfx.GetComponent<RangeSkillController>();
			if(rsc != null) {
				rsc.setData(gameObject, 20);
			}
		}
	}
	
	/// <summary>
	/// The VFX spawns at the weapon's blast position, so the weapon controller must already be
	/// found.
	/// </summary>
	public void efBlasterVFX(EventFrame _ef)
	{
		Vector3 vec = weaponController.getBlastPosition();
		GameObject vfx = Instantiate(ProgressManager.instance.GetVFX(_ef.Param1), vec, Quaternion.identity);
		vfx.transform.forward = gameObject.transform.forward;
	}

	/// <summary>
	/// The target is the first filled multi-target slot, falling back to the single target; with
	/// neither, the handler returns. Params 2 to 4 are the optional start delay, flying speed
	/// (default 10) and effect number. Param5 "true"/"True" sets the hitAtReal flag.
	/// </summary>
	public void efStartBlast(EventFrame _ef)
	{
		Vector3 vec = weaponController.getBlastPosition();
		GameObject target = null;
		for(int i = 0;i < 3; ++i) {
			if(multiTargetMonster[i] >= 0)
			{
				target = ProgressManager.instance.GetMonster(multiTargetMonster[i]);
				break;
			}
		}
		if(target == null)
		{
			target = ProgressManager.instance.GetMonster(targetMonsterArry);
		}

		if(target == null)
		{
			return;
		}

		float startDelay = 0.0f;
		if(_ef.Param2 != string.Empty)
			startDelay = (float)System.Convert.ToDouble(_ef.Param2, System.Globalization.CultureInfo.InvariantCulture);

		float flyingSpeed = 10.0f;
		if(_ef.Param3 != string.Empty)
			flyingSpeed = (float)System.Convert.ToDouble(_ef.Param3, System.Globalization.CultureInfo.InvariantCulture);

		int effectNum = 0;
		if(_ef.Param4 != string.Empty)
			effectNum = System.Convert.ToInt32(_ef.Param4);

		GameObject blaster = Instantiate (ProgressManager.instance.GetVFX (_ef.Param1), vec, Quaternion.identity);
		Vector3 loc = target.transform.position;
		// The aim point uses the blaster's own height, so the projectile turns only around the
		// vertical axis and flies level.
		loc.y = blaster.transform.position.y;
		blaster.transform.LookAt (loc);

		bool hitAtReal = false;
		if (_ef.Param5 == "true" || _ef.Param5 == "True")
			hitAtReal = true;

		blaster.GetComponent<ProgressBlasterController>().SetData(gameObject, target.gameObject,
			effectNum, flyingSpeed, startDelay, true, hitAtReal);

		blaster.transform.parent = ProgressManager.instance.blasterManager.transform;
	}

	/// <summary>
	/// Restarts the shake with fresh values, replacing any shake already running.
	/// </summary>
	public void setShake(float _time, float _power)
	{
		m_shakePower = _power;
		m_shakeTime	= _time;
		m_shakeDecay = _power / _time;
	}

	/// <summary>
	/// Returns a random x/z offset within ±power and then decays both time and power. It uses
	/// unscaled time, so SetTimeScale slow motion does not stretch the shake.
	/// </summary>
	private Vector3 updateShake()
	{
		if(m_shakeTime <= 0)
			return Vector3.zero;

		if(m_shakeTime > 0)
		{
			Vector3 updatePowerVec = Vector3.zero;
			updatePowerVec.x = Random.Range(-m_shakePower, m_shakePower);
			updatePowerVec.z = Random.Range(-m_shakePower, m_shakePower);

			m_shakeTime -= Time.unscaledDeltaTime;
			m_shakePower -= m_shakeDecay * Time.unscaledDeltaTime;
			if(m_shakePower < 0)
				m_shakePower = 0;

			return updatePowerVec;
		}

		return Vector3.zero;
	}
}
