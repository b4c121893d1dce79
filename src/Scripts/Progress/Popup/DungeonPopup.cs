/*
 * Shows a dungeon's boss, level and rewards. Init loads the dungeon row, fills the boss and
 * dungeon names, opens the boss model, picks the title by dungeon type and sets the reward slots.
 * Start sets the fixed labels and the drag control. Closing the popup closes the monster model
 * again.
 */
using UnityEngine;

public class DungeonPopup : ProgressOneButtonPopup
{
	public UILabel dungeonNameLabel;
	public UILabel bossNickNameLabel;
	public UILabel bossNameLabel;
	public UILabel levelTextLabel;
	public UILabel mainStageLabel;
	public UILabel stageLabel;
	public UILabel prizeLabel;
	public ProgressRewardSlot firstReward;
	public ProgressRewardSlot normalReward_1;
	public ProgressRewardSlot normalReward_2;
	public ProgressDragging dragging;

	private int thisIndex;
	private xmlProgressDungeonData db;

	public UISprite spriteFirstReward;

	private void Start()
	{
		// Hooks dragging to the model held by the monster manager, the same one Init opens with
		// OpenMonster.
		dragging.Set(ProgressMonsterModelInfoManager.instance.GetMonsterModel().transform, 10, 1);

		// "레벨";
		// "본 스테이지";
		// "획득 보상";

		levelTextLabel.text = ProgressStringSet.instance.GetString(400);
		mainStageLabel.text = ProgressStringSet.instance.GetString(401);
		prizeLabel.text = ProgressStringSet.instance.GetString(399);

        // Japanese uses its own first-prize sprite; other languages keep the sprite as it is set.
        if (ProgressGlobalData.instance.lang == GameLanguege.jp)
        {
            spriteFirstReward.spriteName = "Img_UI_Mark_FirstPrize_Jp";
        }

		SetClose();
	}

	void SetClose()
	{
		onClosedCallback += CloseThisPopup;
	}

	void CloseThisPopup()
	{
		ProgressMonsterModelInfoManager.instance.CloseMonster();
	}

	private void Update()
	{

	}

	public void Init(int index)
	{
		db = ProgressGlobalData.instance.FindDungeonData(index);
		// An unknown index leaves every label and slot as it was.
		if (db != null)
		{
			// The boss group is looked up three times. Its first monster supplies the model
			// prefab.
			int monsterIndex = ProgressGlobalData.instance.GetMonsterGroupInfoBoss(db.boss_group).monster1_id;
			bossNameLabel.text = ProgressGlobalData.instance.GetMonsterGroupInfoBoss(db.boss_group).name;
			bossNickNameLabel.text = ProgressGlobalData.instance.GetMonsterGroupInfoBoss(db.boss_group).desc;

			dungeonNameLabel.text = db.dungeon_name;

            ProgressMonsterModelInfoManager.instance.OpenMonster(ProgressGlobalData.instance.FindMonsterInfo(monsterIndex).prefab_name,1f,0.7f,0.12f);
			stageLabel.text = db.recommend_level.ToString();

			// Only these three types set the title; any other value keeps the current title text.
			switch (db.dungeon_type)
			{
				case "contact":
					titleLabel.text = ProgressStringSet.instance.GetString(46);
					break;
				case "event":
					//"이벤트 지하감옥";
					titleLabel.text = ProgressStringSet.instance.GetString(45);
					break;
				case "survival":
					//"생존 지하감옥";
					titleLabel.text = ProgressStringSet.instance.GetString(47);
					break;
			}

			// Passing true marks the first-clear reward as already taken once the dungeon has been
			// cleared at least once.
			if (ProgressGlobalData.instance.playInfo_CoreDungeon.GetClearCountDungeon(index) > 0)
			{
				firstReward.Set((ProgressPrizeType)db.firstclear_gift_type, db.firstclear_gift_value, true);
			}
			else
			{
				firstReward.Set((ProgressPrizeType)db.firstclear_gift_type, db.firstclear_gift_value, false);
			}

			//일반 지급 칸 1
			if (db.normal_gift_type_1 > 0)
			{
				// A type above 0 fills the slot with its min and max, while 0 or below hides it.
				// The second slot follows the same rule.
				normalReward_1.Set((ProgressPrizeType)db.normal_gift_type_1, db.normal_gift_min_1, db.normal_gift_max_1);
			}
			else
			{
				normalReward_1.gameObject.SetActive(false);
			}

			//일반 지급 칸 2
			if (db.normal_gift_type_2 > 0)
			{
				normalReward_2.Set((ProgressPrizeType)db.normal_gift_type_2, db.normal_gift_min_2, db.normal_gift_max_2);
			}
			else
			{
				normalReward_2.gameObject.SetActive(false);
			}
		}
	}
}
