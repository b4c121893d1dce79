/*
 * Builds a read-only team summary once, when Start runs. It shows stats for the four heroes, a
 * slot grid for each item table, and account and progress labels. Per-hero data comes from
 * packetHeroList entries 0 to 3, which line up with the first four entries of each per-hero label
 * and grid array. Each grid is filled by instantiating a prefab for every table row, configuring
 * its ProgressSlot, and then calling Reposition. The stat rows place their values beside an icon
 * through SetLabelsPosition, so their layout depends on label widths that are known only after the
 * text is set.
 */
using System;
using UnityEngine;

public class TeamInfoPopup : ProgressOneButtonPopup
{
	/// <summary>
	/// Each per-hero array below is read at indices 0 to 3, so it needs at least four entries.
	/// </summary>
	public UILabel[] levelLabel;
	public UILabel[] bageLabel;
	public UILabel[] atkLabel;
	public UILabel[] hpLabel;
	public UIGrid[] weaponGrid;
	public UIGrid[] armorGrid;
	public UIGrid[] costumeGrid;
	/// <summary>
	/// Only entries 0 and 2 are read. Entry 0 anchors play time and rebirth count; entry 2 anchors
	/// top stage and achievements.
	/// </summary>
	public UISprite[] icons;
	public UILabel[] adventureTimeLabel;
	public UILabel[] rebirthTimeLabel;
	public UILabel[] topStageLabel;
	public UILabel[] achievementLabel;
	public UIGrid helmetGird;
	public UIGrid acceGrid;
	public UIGrid oopartsGrid;
	public UIGrid petGrid;
	public UIGrid globalSkillGrid;
	public GameObject makeEquipmentPrefab;
	public GameObject accePrefab;
	public GameObject skillSlotPrefab;
	public GameObject oopartsSlotPrefab;
	public GameObject largeSlotPrefab;
	public UILabel userkeyLabel;
	public UILabel retrybuffLabel;

	// Use this for initialization
	private void Start ()
	{
		// Start runs once per component, so each grid is filled once; children are added with no
		// clearing step first.
		this.SetLevel ();
		this.SetBage ();
		this.SetAtk ();
		this.SetDef ();
		this.SetWeapons ();
		this.SetArmor ();
		this.SetCostume ();
		this.SetHelmet ();
		this.SetAcce ();
		this.SetOoparts ();
		this.SetPet ();
		this.SetGlobalSkill ();
		this.SetGameID ();
		this.SetAdventureTime ();
		this.SetRebirthTime ();
		this.SetTopStage ();
		this.SetAchievement ();
	}

	// Update is called once per frame
	private void Update ()
	{
	}

	/// <summary>
	/// totalPlayTime is treated as seconds and shown as hours:minutes; 7384 seconds gives 02:03.
	/// </summary>
	private void SetAdventureTime ()
	{
		int hours = (int)ProgressGlobalData.instance.playingInfomation.totalPlayTime / 3600;
		int minutes = (int)ProgressGlobalData.instance.playingInfomation.totalPlayTime % 3600;
		minutes /= 60;

		this.adventureTimeLabel [0].text = ProgressStringSet.instance.GetString (72);
		this.adventureTimeLabel [1].text = string.Format ("{0:00}:{1:00}", hours, minutes);
		// The caption is placed at icon x plus half the icon width plus 1. The value follows at
		// caption x plus half the icon width, plus the caption width, plus 9. With a 40-wide icon
		// at 0 and an 80-wide caption, the caption goes to 21 and the value to 130.
		this.SetLabelsPosition (this.adventureTimeLabel [0].transform, this.icons [0].transform, this.icons [0].width / 2 + 1);
		this.SetLabelsPosition (this.adventureTimeLabel [1].transform, this.adventureTimeLabel [0].transform, this.icons [0].width / 2 + this.adventureTimeLabel [0].width + 9);
	}

	private void SetRebirthTime ()
	{
		this.rebirthTimeLabel [0].text = ProgressStringSet.instance.GetString (75);
		// countAcending is shown with at least two digits, so 5 appears as 05.
		this.rebirthTimeLabel [1].text = string.Format ("{0:00}", ProgressGlobalData.instance.playingInfomation.countAcending);
		this.SetLabelsPosition (this.rebirthTimeLabel [0].transform, this.icons [0].transform, this.icons [0].width / 2 + 1);
		this.SetLabelsPosition (this.rebirthTimeLabel [1].transform, this.rebirthTimeLabel [0].transform, this.icons [0].width / 2 + this.rebirthTimeLabel [0].width + 9);
	}

	private void SetTopStage ()
	{
		this.topStageLabel [0].text = ProgressStringSet.instance.GetString (77);
		// Data with a dungeon version below 3 keeps the cleared stage in the older field; in both
		// cases one is added before display.
		if (ProgressGlobalData.instance.playInfo_CoreDungeon.DungeonVersion < 3) {
			this.topStageLabel [1].text = string.Format ("{0:00}", ProgressGlobalData.instance.playInfo_CoreDungeon.lastestClearMainStage + 1);
		} else {
			this.topStageLabel [1].text = string.Format ("{0:00}", ProgressGlobalData.instance.playInfo_CoreDungeon.lastestClearMainStage_Version3 + 1);
		}

		this.SetLabelsPosition (this.topStageLabel [0].transform, this.icons [2].transform, this.icons [2].width / 2 + 1);
		this.SetLabelsPosition (this.topStageLabel [1].transform, this.topStageLabel [0].transform, this.icons [2].width / 2 + this.topStageLabel [0].width + 9);
	}

	private void SetAchievement ()
	{
		int achievementCount = ProgressGlobalData.instance.dbAchievements.Count;
		int takenCount = ProgressGlobalData.instance.playingInfomation.RewardsTakeList.Count;
		// Counts only achievements whose rewards were taken, so cleared but unclaimed ones are
		// left out. 3 of 8 gives 37.5, which is shown with no decimal places.
		float percent = (float)takenCount / achievementCount * 100;

		this.achievementLabel [0].text = ProgressStringSet.instance.GetString (79);
		this.achievementLabel [1].text = string.Format ("{0:00}", percent);
		this.achievementLabel [2].text = "%";
		this.SetLabelsPosition (this.achievementLabel [0].transform, this.icons [2].transform, this.icons [2].width / 2 + 1);
		this.SetLabelsPosition (this.achievementLabel [1].transform, this.achievementLabel [0].transform, this.icons [2].width / 2 + this.achievementLabel [0].width + 9);
        // The percent sign is placed 5 units after the number's own position plus its width, not
        // measured from the icon.
        this.SetLabelsPosition(this.achievementLabel[2].transform, this.achievementLabel[1].transform, this.achievementLabel[1].width + 5);
	}

	/// <summary>
	/// Only x is derived; y and z are set to zero, so every label sits at the parent's vertical
	/// origin.
	/// </summary>
	private void SetLabelsPosition (Transform target, Transform origin, int marginX)
	{
		target.localPosition = new Vector3 (origin.localPosition.x + marginX, 0f, 0f);
	}

	private void SetLevel ()
	{
		for (int i = 0; i < 4; i++) {
			this.levelLabel [i].text = string.Format ("{0}", ProgressGlobalData.instance.packetHeroList [i].level);
		}
	}

	private void SetBage ()
	{
		for (int i = 0; i < 4; i++) {
			this.bageLabel [i].text = string.Format ("X {0}", ProgressGlobalData.instance.packetHeroList [i].getCountBadge ());
		}
	}

	private void SetAtk ()
	{
		for (int i = 0; i < 4; i++) {
			this.atkLabel [i].text = NumberConverter.Convert (ProgressGlobalData.instance.packetHeroList [i].finalAttackPower);
		}
	}

	/// <summary>
	/// Fills hpLabel with each hero's finalHP.
	/// </summary>
	private void SetDef ()
	{
		for (int i = 0; i < 4; i++) {
			this.hpLabel [i].text = NumberConverter.Convert (ProgressGlobalData.instance.packetHeroList [i].finalHP);
		}
	}

	/// <summary>
	/// The hero index selects the weapon table: 0 is sword, 1 is spear, 2 is bow and 3 is wand.
	/// Every row becomes a slot in that hero's grid.
	/// </summary>
	private void SetWeapons ()
    {
		for (int i = 0; i < 4; i++)
        {
            if (i == 0)
            {
                for (int j = 0; j < ProgressGlobalData.instance.dbMakeSword.Count; j++)
                {
                    ProgressSlot progressSlot = NGUITools.AddChild(this.weaponGrid[i].gameObject, this.makeEquipmentPrefab).GetComponent<ProgressSlot>();
                    progressSlot.Setting(SlotType.Sword, ProgressGlobalData.instance.dbMakeSword[j].index, i);
                }
            }
            else if (i == 1)
            {
                for (int j = 0; j < ProgressGlobalData.instance.dbMakeSpear.Count; j++)
                {
                    ProgressSlot progressSlot = NGUITools.AddChild(this.weaponGrid[i].gameObject, this.makeEquipmentPrefab).GetComponent<ProgressSlot>();
					progressSlot.Setting (SlotType.Spear, ProgressGlobalData.instance.dbMakeSpear [j].index, i);
				}
			} else if (i == 2)
            {
				for (int j = 0; j < ProgressGlobalData.instance.dbMakeBow.Count; j++) {
                    ProgressSlot progressSlot = NGUITools.AddChild(this.weaponGrid[i].gameObject, this.makeEquipmentPrefab).GetComponent<ProgressSlot>();
					progressSlot.Setting (SlotType.Bow, ProgressGlobalData.instance.dbMakeBow [j].index, i);
				}
			} else if (i == 3)
            {
				for (int j = 0; j < ProgressGlobalData.instance.dbMakeWand.Count; j++)
                {
                    ProgressSlot progressSlot = NGUITools.AddChild(this.weaponGrid[i].gameObject, this.makeEquipmentPrefab).GetComponent<ProgressSlot>();
					progressSlot.Setting (SlotType.Wand, ProgressGlobalData.instance.dbMakeWand [j].index, i);
				}
			}

			// Reposition arranges the slots just added into the grid's layout.
			this.weaponGrid [i].Reposition ();
		}
	}

	/// <summary>
	/// Every hero gets a slot for every armor row; only the hero index passed to Setting differs.
	/// </summary>
	private void SetArmor ()
	{
		for (int i = 0; i < 4; i++) {
			for (int j = 0; j < ProgressGlobalData.instance.dbMakeArmor.Count; j++) {
                ProgressSlot progressSlot = NGUITools.AddChild(this.armorGrid[i].gameObject, this.makeEquipmentPrefab).GetComponent<ProgressSlot>();
				progressSlot.Setting (SlotType.Armor, ProgressGlobalData.instance.dbMakeArmor [j].index, i);
			}

			this.armorGrid [i].Reposition ();
		}
	}

	private void SetCostume ()
	{
		for (int i = 0; i < 4; i++) {
			for (int j = 0; j < ProgressGlobalData.instance.dbCostumeItems.Count; j++) {
				// Costume rows are filtered by job_type, so each hero's grid holds only costumes
				// whose job_type equals that hero's index.
				if (i == ProgressGlobalData.instance.dbCostumeItems [j].job_type) {
                    ProgressSlot progressSlot = NGUITools.AddChild(this.costumeGrid[i].gameObject, this.makeEquipmentPrefab).GetComponent<ProgressSlot>();
					progressSlot.Setting (SlotType.Costume, ProgressGlobalData.instance.dbCostumeItems [j].index, i);
				}
			}

			this.costumeGrid [i].Reposition ();
		}
	}

	private void SetHelmet ()
	{
		// Helmets and accessories are not per hero: they use one shared grid, the accessory
		// prefab, and no hero index.
		for (int i = 0; i < ProgressGlobalData.instance.dbEquipItems_Helmet.Count; i++) {
			ProgressSlot progressSlot = NGUITools.AddChild(this.helmetGird.gameObject, this.accePrefab).GetComponent<ProgressSlot>();
			progressSlot.Setting (SlotType.Helmet, ProgressGlobalData.instance.dbEquipItems_Helmet [i].index);
		}

		this.helmetGird.Reposition ();
	}

	private void SetAcce ()
	{
		for (int i = 0; i < ProgressGlobalData.instance.dbEquipItems_Acce.Count; i++) {
			ProgressSlot progressSlot = NGUITools.AddChild (this.acceGrid.gameObject, this.accePrefab).GetComponent<ProgressSlot> ();
			progressSlot.Setting (SlotType.Acce, ProgressGlobalData.instance.dbEquipItems_Acce [i].index);
		}

		this.acceGrid.Reposition ();
	}

	private void SetOoparts ()
	{
		for (int i = 0; i < ProgressGlobalData.instance.oopartsManager.dbOpartsItems.Count; i++) {
			ProgressSlot progressSlot = NGUITools.AddChild(this.oopartsGrid.gameObject, this.oopartsSlotPrefab).GetComponent<ProgressSlot>();
            progressSlot.Setting(SlotType.Ooparts, ProgressGlobalData.instance.oopartsManager.dbOpartsItems[i].index);
		}

		this.oopartsGrid.Reposition ();
	}

	private void SetPet ()
	{
		for (int i = 0; i < ProgressGlobalData.instance.dbPetItems.Count; i++) {
			// Pets use the large slot prefab, while ooparts and global skills each use their own
			// prefab.
			ProgressSlot progressSlot = NGUITools.AddChild(this.petGrid.gameObject, this.largeSlotPrefab).GetComponent<ProgressSlot>();
			progressSlot.Setting (SlotType.Pet, ProgressGlobalData.instance.dbPetItems [i].index);
		}

		this.petGrid.Reposition ();
	}

	private void SetGlobalSkill ()
	{
		for (int i = 0; i < ProgressGlobalData.instance.dbGlobalSkillList.Count; i++) {
			ProgressSlot progressSlot = NGUITools.AddChild(this.globalSkillGrid.gameObject, this.skillSlotPrefab).GetComponent<ProgressSlot>();
            progressSlot.Setting(SlotType.GlobalSkill, ProgressGlobalData.instance.dbGlobalSkillList[i].index);
        }

		this.globalSkillGrid.Reposition ();
	}


	private void SetGameID ()
	{
		// With a user id, the label shows text 129 followed by the id; with a null or empty id, it
		// shows fixed offline text.
		if (!string.IsNullOrEmpty (ProgressUserAccountManager.instance.userid)) {
			this.userkeyLabel.text = string.Format ("{0}{1}", ProgressStringSet.instance.GetString (129), ProgressUserAccountManager.instance.userid);
		} else {
			this.userkeyLabel.text = "オフラインモード";
		}

		// When superRebirthClearMainStage is above zero, the label gets two lines: text 523, then
		// text 524 with the stage filled in. Otherwise the label is hidden.
		if (ProgressGlobalData.instance.superRebirth.superRebirthClearMainStage > 0) {
			this.retrybuffLabel.text = ProgressStringSet.instance.GetString (523);
			this.retrybuffLabel.text = string.Format ("{0}\n{1}", this.retrybuffLabel.text, string.Format (ProgressStringSet.instance.GetString (524), ProgressGlobalData.instance.superRebirth.superRebirthClearMainStage));
		} else {
			this.retrybuffLabel.gameObject.SetActive (false);
		}
	}

	public void OnClickShare ()
	{
		ProgressManager.instance.ShareScreenShot (true);
	}
}
