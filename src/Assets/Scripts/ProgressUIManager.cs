/*
 * Controller for the battle HUD. It forwards refresh and open requests to mainMenu and updates the
 * currency, stage and monster HP labels. It spawns short-lived prefabs under itself, such as
 * damage numbers, toasts, warnings, cut-ins, buff icons and HP bars. Start initializes the menu,
 * fills localized text, derives the reference width from the camera aspect and starts a coroutine
 * that polls the daily icon. Update runs the hidden-coupon tap window and, once SetNoTouchUIMode
 * has shown it, the no-touch clock and burn-in shifting until HideNoTouchUI. Several popup openers
 * return early while the tutorial runs.
 */
using System;
using System.Collections;
using UnityEngine;

public class ProgressUIManager : MonoBehaviour
{
	public ProgressToastMessageController toastMessage;
	public ProgressFadeOut fadeoutBattleScreen;
	public GameObject objAddedGold;
	public GameObject objsourceMiniHPBar_Player;
	public GameObject objsourceMiniHPBar_Enemy;
	public GameObject objsourceDamageFont;
	public GameObject objsourceDamageFont2;
	public GameObject objsourceDamageFont3;
	public UILabel labelStageName;
	public UILabel labelStageProgress;
	public UISlider sliderHPGauge;
	public UILabel labelMonsterHP;
	public UILabel labelMonsterName;
	public UILabel labelGold;
	public UILabel labelCash;
	public UILabel labelNyanCo;
	public GameObject objTFX_ClearStage;
	public GameObject objTFX_GameOver;
	public GameObject objTFX_WarningBoss;
	public GameObject objTFX_WarningBossBig;
	public GameObject objPremiumEquipLvPopup;
	public GameObject optionMenu;
	public GameObject rewardMonsterSprite;
	public GameObject retryPopupPrefab;
	public ProgressMainMenu mainMenu;
	public string coupon2;
	public GameObject parentUI_Top;
	public GameObject parentUI_Bottom;
	public GameObject[] objPlayerSkills;
	public UIGrid parentBuffIcons;
	public GameObject objBuffPrefab;
	public GameObject objPetHit;
	public GameObject objNoTouchModeObj;
	public UILabel labelNoTouchTime;
	public UILabel labelNoTouchAtk;
	public UILabel labelNoTouchHP;
	public UILabel labelNoTouchModeTitle;
	public UILabel labelNoTouchModeDesc;
	public UILabel labelNoTouchModeAtkUP_Text;
	public UILabel labelNoTouchModeHPUP_Text;
	public UILabel labelNoTouchModeDuration_Text;
	public GameObject objNoTouchMode_MainGroup;
	public GameObject objBurnin_Screen;
	public UIGrid topLeftGrid;
	public UIGrid topRightGrid;
	public UILabel labelGameTitle;
	public MonthlyPackageIconController monthlyIconController;
	/// <summary>
	/// Seconds left in the current tap window. Update counts it down, and each tap in
	/// OnClickHiddenCoupon resets it to 0.5.
	/// </summary>
	private float m_hiddenCouponRemainTouchTime;
	/// <summary>
	/// Number of consecutive taps in the current chain.
	/// </summary>
	private int m_hiddenCouponTouchCount;
	public GameObject objDailyIcon;
	public TweenScale tweenDailyIcon;
	public GameObject limitObj;
	public UILabel limitLabel;
	/// <summary>
	/// Countdown in unscaled seconds until the no-touch clock label is redrawn. SetNoTouchUIMode
	/// sets it to zero so the first Update redraws at once.
	/// </summary>
	public float delayTimeUpdate = 1f;
	/// <summary>
	/// Countdown in unscaled seconds until the no-touch group jumps to a new random height, reset
	/// to 10 after each jump.
	/// </summary>
	public float delayBurnIN_ScreenPosChange = 10f;
	/// <summary>
	/// Set in Start to the bottom panel's local position as laid out in the scene.
	/// </summary>
	public Vector3 tempOrgPositionUnderUI = Vector3.zero;
	/// <summary>
	/// Indexed directly by character ID in ShowCutinUI, so IDs must lie within the array, 0 to 4 at
	/// the default size.
	/// </summary>
	public GameObject[] prefabCutinObjects = new GameObject[5];
	/// <summary>
	/// Reference UI size used to map viewport coordinates into local space. Start recomputes the
	/// width from the camera aspect.
	/// </summary>
	private float menualWidth = 720f;
	private float menualHeight = 1280f;
	private void Start()
	{
		this.mainMenu.Init();
		this.tempOrgPositionUnderUI = this.parentUI_Bottom.transform.localPosition;
		this.labelNoTouchModeTitle.text = ProgressStringSet.instance.GetString(218);
		this.labelNoTouchModeDesc.text = ProgressStringSet.instance.GetString(219);
		this.labelNoTouchModeAtkUP_Text.text = ProgressStringSet.instance.GetString(220);
		this.labelNoTouchModeHPUP_Text.text = ProgressStringSet.instance.GetString(221);
		this.labelNoTouchModeDuration_Text.text = ProgressStringSet.instance.GetString(359);
		this.labelGameTitle.text = ProgressStringSet.instance.GetString(185);
		// Worked example: an aspect of 0.5625 (9:16) gives 1280 × 0.5625 = 720, and an aspect of
		// 0.5 gives 640. The Camera must be on this same GameObject.
		this.menualWidth = this.menualHeight * base.GetComponent<Camera>().aspect;
		this.SetLimitLabel(3);
		// Started by method name. Its loop never exits, so it polls until this GameObject is
		// deactivated or destroyed.
		base.StartCoroutine("CheckMenuStatus");
	}
	public void ShowCutinUI(int _characterID)
	{
		// The character ID is used as the array index without a range check.
		GameObject cutin = UnityEngine.Object.Instantiate<GameObject>(this.prefabCutinObjects[_characterID], Vector3.zero, Quaternion.identity);
		cutin.transform.parent = base.gameObject.transform;
		cutin.transform.localScale = new Vector3(1.7f, 1.7f, 1.7f);
	}
	public void OnClickHiddenCoupon()
	{
		// Once the coupon is marked taken, further taps do nothing.
		if (ProgressGlobalData.instance.bAlreadyTakeHiddenCoupon)
		{
			return;
		}
		// A tap inside the window extends it by 0.5 s and extends the chain. A tap after it has
		// run out starts a new chain.
		if (this.m_hiddenCouponRemainTouchTime > 0f)
		{
			this.m_hiddenCouponRemainTouchTime = 0.5f;
			this.m_hiddenCouponTouchCount++;
			// The chain must go past 10, so the 11th tap, each within 0.5 s of the last, marks the
			// coupon taken, adds 500 cash and shows a toast with 500 put into string 500.
			if (this.m_hiddenCouponTouchCount > 10)
			{
				ProgressGlobalData.instance.SetTakenHiddenCoupon();
				ProgressGlobalData.instance.ChangeCash(500.0);
				ProgressManager.instance.ShowToastMessage(string.Format(ProgressStringSet.instance.GetString(500), 500), 0);
			}
		}
		else
		{
			// The window has expired, so this tap counts as the first of a new chain.
			this.m_hiddenCouponRemainTouchTime = 0.5f;
			this.m_hiddenCouponTouchCount = 1;
		}
	}
	/// <summary>
	/// This and the following Refresh, Open and Update methods only pass their arguments on to the
	/// matching mainMenu method.
	/// </summary>
	public void RefreshUnitInfo(int playerID, double lv, double hp, double atk, double needGold)
	{
		this.mainMenu.RefreshUnitInfo(playerID, lv, hp, atk, needGold);
	}
	public void RefreshEquip(int index)
	{
		this.mainMenu.RefreshEquip(index);
	}
	public void RefreshEquipLevel(int index, int level)
	{
		this.mainMenu.RefreshEquipLevel(index, level);
	}
	public void RefreshEquipPremium()
	{
		this.mainMenu.RefreshEquipPremium();
	}
	public void RefreshCostume(int index)
	{
		this.mainMenu.RefreshCostume(index);
	}
	public void RefreshOoparts(int index, int level, int redcubeLevel)
	{
		this.mainMenu.RefreshOoparts(index, level, redcubeLevel);
	}
	public void RefreshPet(int index)
	{
		this.mainMenu.RefreshPet(index);
	}
	public void RefreshBadge()
	{
		this.mainMenu.RefreshBadge();
	}
	public void RefreshCompanySkill(int index)
	{
		this.mainMenu.RefreshCompanySkill(index);
	}
	public void OpenBaseMenu()
	{
		this.mainMenu.OpenBaseMenu();
	}
	private void OpenItemMenu()
	{
		this.mainMenu.OpenItemMenu();
	}
	public void OpenDungeonMenu()
	{
		this.mainMenu.OpenDungeonMenu();
	}
	public void ReOpenDungeon(xmlProgressDungeonData data)
	{
		this.mainMenu.ReOpenDungeon(data);
	}
	public void UpdateDungeonProgress(int stage)
	{
		this.mainMenu.UpdateDungeonProgress(stage);
	}
	public void UpdateDungeonScore(double score)
	{
		this.mainMenu.UpdateDungeonSocre(score);
	}
	public void OpenTotemMenu()
	{
		this.mainMenu.OpenTotemMenu();
	}
	public void OpenPetMenu()
	{
		this.mainMenu.OpenPetMenu();
	}
	public void OpenShop()
	{
		// The shop has no own entry, so it is opened through OpenPage with the menu's SHOP
		// constant.
		this.mainMenu.OpenPage(ProgressMainMenu.SHOP);
	}
	public void OpenInv(int playerID, ProgressEquipType openType)
	{
		this.mainMenu.OpenInv(playerID, openType);
	}
	public void OpenCostume(int playerID)
	{
		this.mainMenu.OpenCostume(playerID);
	}
	public void OpenInvLevelUp(int playerID, ProgressEquipType openType)
	{
		this.mainMenu.OpenInvLevelUp(playerID, openType);
	}
	public void OpenAttendPopup()
	{
		// Reaches the attendance popup through the ProgressOption component on the option menu
		// object.
		this.optionMenu.GetComponent<ProgressOption>().OnClickAttend();
	}
	public void RefreshClassIcon(int player, bool isDead)
	{
		this.mainMenu.RefreshClassIcon(player, isDead);
	}
	public void RefreshDungeonList(int stage)
	{
		this.mainMenu.RefreshDungeonList(stage);
	}
	public void RefreshAll()
	{
		this.mainMenu.RefreshAll();
	}
	/// <summary>
	/// Every 1.5 s, while the daily icon is visible, it starts the icon tween when any daily quest
	/// is cleared. When none is cleared it stops the tween. The tween's enabled flag marks that it
	/// is running, so each change is applied once instead of restarting every poll.
	/// </summary>
	private IEnumerator CheckMenuStatus()
	{
		while (true)
		{
			if (this.objDailyIcon.activeSelf)
			{
				if (ProgressGlobalData.instance.dailyQuestManager.isClearQuestAnything())
				{
					if (!this.tweenDailyIcon.enabled)
					{
						this.tweenDailyIcon.ResetToBeginning();
						this.tweenDailyIcon.enabled = true;
						this.tweenDailyIcon.PlayForward();
					}
				}
				else if (this.tweenDailyIcon.enabled)
				{
					this.tweenDailyIcon.ResetToBeginning();
					this.tweenDailyIcon.enabled = false;
					// A tween stopped midway can leave the icon scaled, so its scale is set back
					// to one.
					this.objDailyIcon.transform.localScale = Vector3.one;
				}
			}
			// WaitForSeconds uses scaled time, so polling pauses while Time.timeScale is zero.
			yield return new WaitForSeconds(1.5f);
		}
	}
	private void Update()
	{
		// The tap window only counts down while the coupon is still unclaimed.
		if (!ProgressGlobalData.instance.bAlreadyTakeHiddenCoupon && this.m_hiddenCouponRemainTouchTime > 0f)
		{
			this.m_hiddenCouponRemainTouchTime -= Time.deltaTime;
		}
		if (this.objNoTouchModeObj.activeSelf)
		{
			// Unscaled time keeps the clock and the burn-in shift running whatever Time.timeScale
			// is.
			this.delayTimeUpdate -= Time.unscaledDeltaTime;
			if (this.delayTimeUpdate <= 0f)
			{
				this.delayTimeUpdate = 1f;
				// The duration is cast to int before dividing, so fractions are dropped. Worked
				// example: 3725 s gives 1 h, 2 min and 5 s, shown as "01:02:05". 125 s gives 0 h,
				// so only "02:05" is shown.
				int hours = (int)ProgressManager.instance.durationNoTouchModeTime / 3600;
				int minutes = (int)ProgressManager.instance.durationNoTouchModeTime % 3600 / 60;
				int seconds = (int)ProgressManager.instance.durationNoTouchModeTime % 3600 % 60;
				if (hours == 0)
				{
					this.labelNoTouchTime.text = string.Format("{0:00}:{1:00}", minutes, seconds);
				}
				else
				{
					this.labelNoTouchTime.text = string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
				}
			}
			// Burn-in shifting only runs while no-touch mode is shown and its burn-in screen is
			// active.
			if (this.objBurnin_Screen.activeSelf)
			{
				this.delayBurnIN_ScreenPosChange -= Time.unscaledDeltaTime;
				if (this.delayBurnIN_ScreenPosChange <= 0f)
				{
					// The integer Random.Range excludes its maximum, so y is picked from -1000 to
					// 141 while x stays at -281.
					this.objNoTouchMode_MainGroup.transform.localPosition = new Vector3(-281f, (float)UnityEngine.Random.Range(-1000, 142), 0f);
					this.delayBurnIN_ScreenPosChange = 10f;
				}
			}
		}
	}
	public void SetNoTouchUIMode()
	{
		this.objNoTouchModeObj.SetActive(true);
		this.delayTimeUpdate = 0f;
		// Converts a multiplier into a percentage. For example, 1.25 becomes 25 and shows as
		// "+25%", and 1.05 shows as "+05%" because of the two-digit format.
		this.labelNoTouchAtk.text = string.Format("+{0:00}%", (ProgressManager.instance.curAtkUP_NoTouchMode - 1.0) * 100.0);
		this.labelNoTouchHP.text = string.Format("+{0:00}%", (ProgressManager.instance.curHPUP_NoTouchMode - 1.0) * 100.0);
		// With burn-in safe mode the group is left where it is for Update to move. Without it the
		// group is pinned at y 0.
		if (ProgressGlobalData.instance.BurninSafeMode)
		{
			this.objBurnin_Screen.SetActive(true);
		}
		else
		{
			this.objBurnin_Screen.SetActive(false);
			this.objNoTouchMode_MainGroup.transform.localPosition = new Vector3(-281f, 0f, 0f);
		}
	}
	public void HideNoTouchUI()
	{
		this.objNoTouchModeObj.SetActive(false);
		this.objBurnin_Screen.SetActive(false);
	}
	/// <summary>
	/// An empty name keeps the current stage label. With a positive goal, (3, 10) shows "3/10". A
	/// goal of zero or less shows the stage alone, so (7, 0) shows "7".
	/// </summary>
	public void SetStageName(int _stage, int _goal, string _name = "")
	{
		if (_name != string.Empty)
		{
			this.labelStageName.text = _name;
		}
		if (_goal > 0)
		{
			this.labelStageProgress.text = string.Format("{0}/{1}", _stage, _goal);
		}
		else
		{
			this.labelStageProgress.text = _stage.ToString();
		}
	}
	public void SetMonsterHP(double _maxHP, double _curHP)
	{
		// The gauge is the fraction of HP remaining. For example, 250 of 1000 gives 0.25.
		this.sliderHPGauge.value = (float)(_curHP / _maxHP);
		this.labelMonsterHP.text = string.Format("{0}/{1}", NumberConverter.Convert(_curHP), NumberConverter.Convert(_maxHP));
	}
	public void SetDamageText(double _number, Vector3 _pos, bool _isCritical, int _colorType = 0)
	{
		// Color type 1 and 2 pick the alternate damage-font prefabs, and any other value uses the
		// default one.
		if (_colorType == 1)
		{
			UnityEngine.Object.Instantiate<GameObject>(this.objsourceDamageFont2).GetComponent<ControlDamageText>().SetDamage(_number, _pos, _isCritical);
		}
		else if (_colorType == 2)
		{
			UnityEngine.Object.Instantiate<GameObject>(this.objsourceDamageFont3).GetComponent<ControlDamageText>().SetDamage(_number, _pos, _isCritical);
		}
		else
		{
			UnityEngine.Object.Instantiate<GameObject>(this.objsourceDamageFont).GetComponent<ControlDamageText>().SetDamage(_number, _pos, _isCritical);
		}
	}
	public void SetDamageVFX_PetAttack(Vector3 _pos)
	{
		GameObject petHit = UnityEngine.Object.Instantiate<GameObject>(this.objPetHit);
		Vector3 viewportPos = Camera.main.WorldToViewportPoint(_pos);
		// Maps viewport coordinates, 0 to 1 on each axis, onto a reference canvas centered at the
		// origin. Worked example: (0.5, 0.5) gives (0, 0), and (1, 1) with width 720 gives (360,
		// 640).
		Vector3 localPosition = new Vector3(viewportPos.x * this.menualWidth - this.menualWidth / 2f, viewportPos.y * this.menualHeight - this.menualHeight / 2f, 1f);
		petHit.transform.parent = base.gameObject.transform;
		petHit.transform.localScale = new Vector3(2.3f, 2.3f, 2.3f);
		petHit.transform.localPosition = localPosition;
		// The integer Random.Range gives a random whole-degree spin from 0 to 359.
		petHit.transform.localEulerAngles = new Vector3(0f, 0f, (float)UnityEngine.Random.Range(0, 360));
	}
	public void SetGold(double _gold)
	{
		this.labelGold.text = NumberConverter.Convert(_gold);
	}
	public void SetCube(double _cube)
	{
		this.mainMenu.SetCube(_cube);
	}
	public void SetCash(double _diamonds)
	{
		this.labelCash.text = NumberConverter.Convert(_diamonds);
	}
	public void SetNyanCo(double _nyanco)
	{
		this.labelNyanCo.text = NumberConverter.Convert(_nyanco);
	}
	/// <summary>
	/// Only picks the prefab and parents the instance under this HUD; the caller positions the bar
	/// and owns it.
	/// </summary>
	public GameObject GetMiniHPBar(bool _isPlayer)
	{
		GameObject hpBar;
		if (_isPlayer)
		{
			hpBar = UnityEngine.Object.Instantiate(this.objsourceMiniHPBar_Player);
		}
		else
		{
			hpBar = UnityEngine.Object.Instantiate(this.objsourceMiniHPBar_Enemy);
		}
		hpBar.transform.parent = base.transform;
		return hpBar;
	}
	public void OnClickDebug()
	{
		SA.Common.Pattern.Singleton<GoogleCloudMessageService>.Instance.LoadLastMessage();
	}
	public void OnClickPurchase()
	{
	}
	public void AddedGold(double _totalGold, double _addedGold)
	{
		GameObject addedGold = UnityEngine.Object.Instantiate<GameObject>(this.objAddedGold);
		// The floating label is a child of the gold label, so the offset (29, 42) is relative to
		// it.
		addedGold.transform.parent = this.labelGold.gameObject.transform;
		addedGold.transform.localPosition = new Vector3(29f, 42f, 0f);
		addedGold.transform.localScale = Vector3.one;
		// The tween endpoints are read after the local position is set. The label rises from that
		// spot to 25 units above it.
		addedGold.GetComponent<TweenPosition>().from = addedGold.transform.localPosition;
		addedGold.GetComponent<TweenPosition>().to = addedGold.transform.localPosition + new Vector3(0f, 25f, 0f);
		addedGold.GetComponent<UILabel>().text = "+" + NumberConverter.Convert(_addedGold);
		// The total is written directly, without waiting for the float animation.
		this.labelGold.text = NumberConverter.Convert(_totalGold);
	}
	public void ShowClearBoss()
	{
		GameObject clearText = UnityEngine.Object.Instantiate<GameObject>(this.objTFX_ClearStage);
		clearText.transform.parent = base.transform;
		clearText.transform.localScale = Vector3.one;
		clearText.transform.localPosition = Vector3.zero;
	}
	public void showGameOver(int returnedStage, bool _bSelf = false)
	{
		// String 323 is the default message and string 324 is used when _bSelf is set. In both,
		// {0} receives the stage returned to.
		string message = ProgressStringSet.instance.GetString(323);
		if (_bSelf)
		{
			message = ProgressStringSet.instance.GetString(324);
		}
		GameObject gameOverText = UnityEngine.Object.Instantiate<GameObject>(this.objTFX_GameOver);
		gameOverText.transform.parent = base.transform;
		gameOverText.transform.localScale = Vector3.one;
		gameOverText.GetComponentInChildren<UILabel>().text = string.Format(message, returnedStage.ToString());
	}
	public void showBossTFX()
	{
		GameObject warningText = UnityEngine.Object.Instantiate<GameObject>(this.objTFX_WarningBoss);
		warningText.transform.parent = base.transform;
		warningText.transform.localScale = Vector3.one;
	}
	/// <summary>
	/// Both overloads of the big boss warning hide the top and bottom HUD through showUI_All(false)
	/// after spawning the warning.
	/// </summary>
	public void showBossTFXBig(string _name, string _desc, int monsterAttribute, int _rewardType, int _rewardIndex, double _rewardCount)
	{
		GameObject warningText = UnityEngine.Object.Instantiate<GameObject>(this.objTFX_WarningBossBig);
		warningText.transform.parent = base.transform;
		warningText.transform.localScale = Vector3.one;
		warningText.GetComponent<ProgressBossWarningController>().SetBossText(_name, _desc, monsterAttribute, _rewardType, _rewardIndex, _rewardCount);
		this.showUI_All(false);
	}
	public void showBossTFXBig(string _name, string _desc, int monsterAttribute, bool _bTakeBadge)
	{
		GameObject warningText = UnityEngine.Object.Instantiate<GameObject>(this.objTFX_WarningBossBig);
		warningText.transform.parent = base.transform;
		warningText.transform.localScale = Vector3.one;
		warningText.GetComponent<ProgressBossWarningController>().SetBossText(_name, _desc, monsterAttribute, _bTakeBadge);
		this.showUI_All(false);
	}
	public void ShowUI_Under(bool _bToggle)
	{
		// The bottom panel is always kept active. Hiding moves it to y -5000 instead, so its
		// components keep updating while out of view.
		this.parentUI_Bottom.SetActive(true);
		if (!_bToggle)
		{
			this.parentUI_Bottom.transform.localPosition = new Vector3(0f, -5000f, 0f);
		}
		else
		{
			this.parentUI_Bottom.transform.localPosition = Vector3.zero;
		}
	}
	public void showUI_All(bool _bToggle)
	{
		// The top panel really is deactivated, unlike the bottom one, which ShowUI_Under only
		// moves.
		this.parentUI_Top.SetActive(_bToggle);
		this.ShowUI_Under(_bToggle);
	}
	public void OpenOption()
	{
		if (ProgressManager.instance.isTutorial)
		{
			return;
		}
		this.optionMenu.SetActive(true);
	}
	public void OnClickShare()
	{
		base.StartCoroutine(this.PostScreenshot());
	}
	private IEnumerator PostScreenshot()
	{
		// Waits until the current frame has finished rendering before sharing.
		yield return new WaitForEndOfFrame();
		string adress = "https://share.example/app";
		// On the iPhone player the share text uses a separate store address.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			adress = "https://share.example/app-ios";
		}
		// The shared body is string 225 followed by the address on a new line, and string 185 is
		// the title.
		string desc = string.Format("{0}\n{1}", ProgressStringSet.instance.GetString(225), adress);
		UM_ShareUtility.ShareMedia(ProgressStringSet.instance.GetString(185), desc);
		yield break;
	}
	public void OnClickRanking()
	{
		ProgressUserAccountManager.instance.SubmitAndShowLeaderBoard();
	}
	public void PauseSkillsTime()
	{
		for (int i = 0; i < this.objPlayerSkills.Length; i++)
		{
		}
	}
	public void ShowToastMessage(string _desc, int _noticeType = 0)
	{
		// Each toast is a new copy of the referenced toast object, so several can be on screen at
		// once.
		GameObject toast = UnityEngine.Object.Instantiate<GameObject>(this.toastMessage.gameObject);
		toast.GetComponent<ProgressToastMessageController>().SetProgressToastMessage(_desc);
		toast.transform.parent = base.transform;
		if (_noticeType == 0)
		{
			// Notice type 0 places the toast near the bottom (y -525), and any other value places
			// it near the top (y 450).
			toast.transform.localPosition = new Vector3(0f, -525f, 0f);
		}
		else
		{
			toast.transform.localPosition = new Vector3(0f, 450f, 0f);
		}
		toast.transform.localScale = Vector3.one;
	}
	public void SetBuffIcon(int _type, float _curTime, float _maxTime)
	{
		// The icon sprite is looked up from the buff type, then the new icon is parented under the
		// buff grid at its origin.
		string iconName = ProgressGlobalData.instance.FindBuffIconInfo(_type).icon_name;
		GameObject buffIcon = UnityEngine.Object.Instantiate<GameObject>(this.objBuffPrefab);
		buffIcon.GetComponent<ProgressBuffStateIconController>().SetBuffState(iconName, _type, _curTime, _maxTime);
		buffIcon.transform.parent = this.parentBuffIcons.transform;
		buffIcon.transform.localScale = Vector3.one;
		buffIcon.transform.localPosition = Vector3.zero;
	}
	public void RemoveAllBuffIcons()
	{
		// GetComponentsInChildren skips inactive objects by default, so only active buff icons are
		// removed.
		ProgressBuffStateIconController[] buffIcons = this.parentBuffIcons.GetComponentsInChildren<ProgressBuffStateIconController>();
		for (int i = 0; i < buffIcons.Length; i++)
		{
			UnityEngine.Object.DestroyObject(buffIcons[i].gameObject);
		}
	}
	public void OpenMaterialPopup()
	{
		ProgressPopupManager.instance.OpenPopup("Progress Material Popup", "재료함", string.Empty, null, ProgressStringSet.instance.GetString(150), string.Empty, true);
	}
	public void OpenZenrovexRanking()
	{
		ProgressPopupManager.instance.OpenPopup("progress NickName Popup", "닉네임 입력", "랭킹에서 사용하실 닉네임을 입력해 주세요", null, ProgressStringSet.instance.GetString(148), string.Empty, null, ProgressStringSet.instance.GetString(149), string.Empty, true);
	}
	public void OpenMonthPackagePopup()
	{
		if (ProgressManager.instance.isTutorial)
		{
			return;
		}
		this.monthlyIconController.CheckIconTween();
		// Passing this as the popup's third argument differs from the material popup, which passes
		// null there.
		ProgressPopupManager.instance.OpenPopup("Progress Month Package Popup", "月額パッケージ", string.Empty, this, ProgressStringSet.instance.GetString(150), string.Empty, true);
	}
	public void OpenPackagePopup()
	{
		if (ProgressManager.instance.isTutorial)
		{
			return;
		}
		ProgressPopupManager.instance.OpenPopup("Progress Package Popup", ProgressStringSet.instance.GetString(463), string.Empty, this, ProgressStringSet.instance.GetString(150), string.Empty, true);
	}
	public void OpenLimitPackagePopup()
	{
		if (ProgressManager.instance.isTutorial)
		{
			return;
		}
		// The title is string 542 with the number 5 put in.
		string title = string.Format(ProgressStringSet.instance.GetString(542), 5);
		string desc = ProgressStringSet.instance.GetString(554);
		ProgressPopupManager.instance.OpenPopup("Progress Limit Package Popup", title, desc, this, ProgressStringSet.instance.GetString(150), string.Empty, true);
	}
	/// <summary>
	/// Shows or hides the limited-package widget and updates its month text. Start sets the label
	/// with 3 before any call.
	/// </summary>
	public void SetLimitPackage(int month, bool isEnable)
	{
		this.limitObj.SetActive(isEnable);
		this.SetLimitLabel(month);
	}
	public void SetLimitLabel(int month)
	{
		// String 541 is used as a format, with the month put into {0}.
		this.limitLabel.text = string.Format(ProgressStringSet.instance.GetString(541), month);
	}
}
