using System.Linq;
using UnityEngine;
using Xunit;

// The dungeon screens through the game scene: the list, a dungeon's details, entering, clearing, giving up, sweeping.
public class DungeonTests : GameTest
{
	static ProgressGlobalData Data => ProgressGlobalData.instance;
	static string Text(int index) => ProgressStringSet.instance.GetString(index);

	// The game scene on a saved main stage, run until its first wave stands in battle.
	static ProgressManager Play(int stage)
	{
		PlayerPrefs.SetInt("cur_play_dungeon_stage", stage);
		PlayerPrefs.SetInt("cur_Main_stage", stage);
		PlayerPrefs.SetInt("Lastest_Main_Stage", stage - 1);
		PlayerPrefs.SetInt("Lastest_Main_Stage_ver3", stage - 1);
		Program.RegisterScenes();
		StandInHost.LoadScene(GameScene.Name);
		ProgressManager pm = ProgressManager.instance;
		Assert.True(StandInHost.RunUntil(() => InBattle(pm), 30));
		return pm;
	}

	static bool InBattle(ProgressManager pm) =>
		pm.gameState == ProgressGameState.eBattle && pm.monsterManager.countMonster > 0 && pm.monsterManager.currentMonsterControllers[0].isAlive();

	static void KillAll(ProgressManager pm)
	{
		for (int i = 0; i < pm.monsterManager.countMonster; i++)
			pm.HitMonsterAtTarget(0, ProgressAttackType.NearOne, ProgressAttackAttribute.Physical, i, 1e30, false, false);
	}

	// Taps through a story dialog when one shows.
	static bool SkipDialog(ProgressManager pm)
	{
		if (pm.dialogManager.isActiveDialog() && pm.dialogManager.objDialogBox.activeSelf)
			pm.dialogManager.objDialogBox.transform.Find("Skip").GetComponent<UIButton>().StandInClick();
		return false;
	}

	static ProgressDungeonMenu OpenDungeons(ProgressManager pm)
	{
		pm.uiManager.mainMenu.mainTab.GetItem(ProgressMainMenu.DUNGEON).button.StandInClick();
		return pm.uiManager.mainMenu.dungeonMenu;
	}

	static string Toasts() => string.Join("|", Object.FindObjectsOfType<ProgressToastMessageController>().Select(t => t.labelDesc.text));

	static ProgressDungeonInfo[] Rows(ProgressDungeonMenu menu) => menu.GetComponentsInChildren<ProgressDungeonInfo>();

	[Fact]
	public void DungeonsUnlockByTheStageClearedAndShowTheirBossAndRewards()
	{
		ProgressManager pm = Play(50);
		ProgressDungeonMenu menu = OpenDungeons(pm);
		Assert.Empty(Rows(menu));
		Assert.True(menu.noDungeonLabel.gameObject.activeSelf);

		// stage 49 and the stage-50 boss fall: dungeon 3 ("clear_stage" 50) opens with a toast
		KillAll(pm);
		Assert.True(StandInHost.RunUntil(() => SkipDialog(pm) || InBattle(pm) && pm.curWave == 50, 30));
		KillAll(pm);
		Assert.True(StandInHost.RunUntil(() => SkipDialog(pm) || Rows(menu).Length > 0, 10));
		xmlProgressDungeonData data = Data.FindDungeonData(3);
		ProgressDungeonInfo row = Assert.Single(Rows(menu));
		Assert.Equal("003", row.name);
		Assert.Equal(data.dungeon_name, row.labelName.text);
		Assert.Equal(string.Format(Text(373), data.limit_enter_number), row.labelFreeEnterCount.text);
		Assert.Contains(string.Format("{0}\n\n<{1}>", Text(313), data.dungeon_name), Toasts());

		// its info button shows the boss and the rewards
		row.buttonInfo.StandInClick();
		DungeonPopup popup = Object.FindObjectOfType<DungeonPopup>();
		StandInHost.RunFrames(2);
		Assert.Equal(data.dungeon_name, popup.dungeonNameLabel.text);
		Assert.Equal(data.recommend_level.ToString(), popup.stageLabel.text);
		Assert.Equal(Data.GetMonsterGroupInfoBoss(data.boss_group).name, popup.bossNameLabel.text);
		Assert.False(popup.firstReward.completeLabel.gameObject.activeSelf);
		Assert.Empty(StandInHost.Exceptions);
	}
}
