/*
 * Runs the party level-up menu. Init builds one level-up box per player character, and only once.
 * Open refreshes every box with the hero's level, HP, attack and the level-up cost after the
 * enchant discount. The auto-skill toggle unlocks only after main stage 200 is cleared. A hidden
 * "level up ×10" button appears after rapid repeated taps on AllLevelUp, and two unscaled-time
 * timers in Update govern it.
 */
using System.Collections.Generic;

using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

using MadCommons;
using MadCommons.MadString;

public class ProgressBaseMenu : MonoBehaviour
{
	public GameObject unitLevelUpPrefab;
	public GameObject autoLevelUpPopupPrefab;
	public UIGrid basicGrid;
	/// <summary>
	/// Guards Init so that calling it again does not add duplicate boxes.
	/// </summary>
	bool init = false;

	public ProgressButtonChanger sprAutoSkillBG;
	public GameObject playerPopup;

	List<ProgressUnitLevelUpBox> levelUpBoxList = new List<ProgressUnitLevelUpBox>();
	ProgressPlayerController [] playerCharacters { get { return ProgressManager.instance.playerCharacters; } }

	public int clickCount;
	public float showAllLevelUp;
	public float disShowAllLevelUp;
	public UILabel labelLevelUP_10;
	public UILabel labelLevelUP;
	public UILabel labelAutoSkill;
	public GameObject allLevelUp10;

	void Start () 
	{
		labelLevelUP.text = ProgressStringSet.instance.GetString(12);
		labelLevelUP_10.text = ProgressStringSet.instance.GetString(11);
		labelAutoSkill.text = ProgressStringSet.instance.GetString(13);
			
	}

	void Update () 
	{
		// Both timers use unscaled time. When the 0.6 s tap window runs out, the tap count resets;
		// when the 4 s display timer runs out, the ×10 button hides.
		if (showAllLevelUp > 0f && (showAllLevelUp -= Time.unscaledDeltaTime) <= 0f)
			clickCount = 0;
		if (disShowAllLevelUp > 0f && (disShowAllLevelUp -= Time.unscaledDeltaTime) <= 0f)
			allLevelUp10.SetActive(false);
	}

	public void Init () 
	{
		int playerCount = ProgressManager.instance.playerCharacters.Length;
		int i = 0;

		if (init == false) {
			for (i = 0; i < playerCount; i ++) {
				ProgressUnitLevelUpBox levelUpBox = NGUITools.AddChild(basicGrid.gameObject, unitLevelUpPrefab).GetComponent<ProgressUnitLevelUpBox>();
				levelUpBox.name = string.Format("character_info_{0:00}", i);
				// Box i is added to levelUpBoxList in player order, so RefreshUnitInfo can index
				// the list by player id.
				levelUpBox.InitData(i, 1, 1, 1, 1);
				levelUpBox.SetButtonEvent(this, "OpenPlayerPopup");
				levelUpBoxList.Add(levelUpBox);
			}

			init = true;

			// Lays out the newly added boxes in the grid.
			basicGrid.Reposition();

			if (sprAutoSkillBG != null) {
				if (ProgressManager.instance.isToggleAutoSkill) {
					sprAutoSkillBG.Change("Img_UI_Button_General_rollover",true);
				}
				else {
					sprAutoSkillBG.Change("Img_UI_Button_General",true);
				}
			}
		} 
	}

	public void Open () 
	{
		// Before Init the list is empty, so nothing is refreshed.
		for (int i = 0, max = levelUpBoxList.Count; i < max; i++) {
			double needGold = ProgressGlobalData.instance.GetHeroInfo(i).GetLevelUP_Cost(1);
			float discountRatio = ProgressGlobalData.instance.GetHeroInfo(i).GetEquipEnchant_DiscountLvUPCost();
			// The discount is a fraction: a cost of 1000 with a ratio of 0.2 becomes 800.
			needGold = needGold - (needGold * discountRatio);

			RefreshUnitInfo(i, ProgressGlobalData.instance.GetHeroInfo(i).level, ProgressGlobalData.instance.GetHeroInfo(i).finalHP, ProgressGlobalData.instance.GetHeroInfo(i).finalAttackPower, needGold);
		}
	}

	public void RefreshUnitInfo (int playerID, double lv, double hp, double atk, double needGold) {
		levelUpBoxList[playerID].Refresh(hp, atk, lv, needGold);
	}

	public void OnClickPartyInfo () 
	{
	}

	public void OnClickAutoSkill()
	{
		// The toggle changes only once stage 200 is cleared; otherwise a popup opens. The button
		// background is refreshed afterwards either way.
		if (ProgressGlobalData.instance.playInfo_CoreDungeon.lastestClearMainStage >= 200) {
			ProgressManager.instance.isToggleAutoSkill = !ProgressManager.instance.isToggleAutoSkill;
			if (ProgressManager.instance.isToggleAutoSkill) {
				ProgressManager.instance.ShowToastMessage(ProgressStringSet.instance.GetString(230));
			}
		}
		else {
			ProgressPopupManager.instance.OpenPopup(autoLevelUpPopupPrefab, "", "", null, ProgressStringSet.instance.GetString(148));
		}

		if (sprAutoSkillBG != null) {
			if (ProgressManager.instance.isToggleAutoSkill) {
				sprAutoSkillBG.Change("Img_UI_Button_General_rollover",true);
			}
			else {
				sprAutoSkillBG.Change("Img_UI_Button_General",true);
			}
		}
	}


	public void OpenPlayerPopup(int index) 
	{
		ProgressNonButtonPopup popup = ProgressPopupManager.instance.OpenPopup(playerPopup, "이름", "설명", null, ProgressStringSet.instance.GetString(148));

		popup.GetComponent<ProgressPlayerPopup>().Init(index);
	}

	public void RefreshAllButton()
	{
		for(int i=0; i<levelUpBoxList.Count; i++)
		{
			levelUpBoxList[i].RefreshButton();
		}
	}

	public void OnClickAllLevelup10()
	{
		// Each click on the ×10 button restarts its 4-second visibility.
		disShowAllLevelUp = 4f;
	}
		
	/// <summary>
	/// Taps are ignored while the ×10 button is visible. A tap inside the 0.6 s window of the
	/// previous one increments clickCount. So tap 1 only opens the window, tap 2 makes the count 1,
	/// and tap 3 makes it 2 and shows the button.
	/// </summary>
	public void AllLevelUp()
	{
		if(allLevelUp10.activeSelf == false)
		{
			if(showAllLevelUp > 0f)
			{
				clickCount++;
			}

			if(clickCount >= 2)
			{
				allLevelUp10.SetActive(true);
				disShowAllLevelUp = 4f;
			}

			showAllLevelUp = 0.6f;
		}
	}
}
