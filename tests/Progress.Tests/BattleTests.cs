using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// The battle loop in the game scene: waves fought through the animation time lines, bosses, game over,
// an event dungeon run and the rebirth transition.
public class BattleTests : GameTest
{

	// The game scene on a saved main stage, run until its first wave stands in battle.
	static ProgressManager Play(int stage)
	{
		PlayerPrefs.SetInt("cur_play_dungeon_stage", stage);
		PlayerPrefs.SetInt("cur_Main_stage", stage);
		// The highest cleared stage sits one below the saved one, so the played stage counts as
		// not yet cleared.
		PlayerPrefs.SetInt("Lastest_Main_Stage", stage - 1);
		// The scene names are registered before the scene is loaded by name.
		Program.RegisterScenes();
		StandInHost.LoadScene(GameScene.Name);
		ProgressManager pm = ProgressManager.instance;
		Assert.True(ToBattle(pm, 30));
		return pm;
	}

	/// <summary>
	/// The battle state alone is not enough: the first monster must also exist and be alive, which
	/// a wave whose monsters all died does not pass.
	/// </summary>
	static bool InBattle(ProgressManager pm) =>
		pm.gameState == ProgressGameState.eBattle && pm.monsterManager.countMonster > 0 && pm.monsterManager.currentMonsterControllers[0].isAlive();

	// Runs (tapping through story dialogs) until a wave (of that stage) fights. A new field starts its battle a frame
	// before its monsters replace the last ones: one frame more.
	static bool ToBattle(ProgressManager pm, float seconds, int wave = -1)
	{
		bool ok = StandInHost.RunUntil(() => { SkipDialog(pm); return InBattle(pm) && (wave < 0 || pm.curWave == wave); }, seconds);
		StandInHost.Step();
		// A true result needs both the wait to succeed and the check to hold again after the extra
		// frame.
		return ok && InBattle(pm);
	}

	// Every monster of the wave takes a deadly blow (the hit the heroes' time lines deal).
	static void KillAll(ProgressManager pm)
	{
		// A 1e30 blow is far above any monster's HP, so each monster index dies in one hit.
		for (int i = 0; i < pm.monsterManager.countMonster; i++)
			pm.HitMonsterAtTarget(0, ProgressAttackType.NearOne, ProgressAttackAttribute.Physical, i, 1e30, false, false);
	}

	// Taps through a story dialog when one shows.
	static void SkipDialog(ProgressManager pm)
	{
		// A dialog can be active while its box is hidden, and only a shown box has a Skip button
		// to tap.
		if (pm.dialogManager.isActiveDialog() && pm.dialogManager.objDialogBox.activeSelf)
			pm.dialogManager.objDialogBox.transform.Find("Skip").GetComponent<UIButton>().StandInClick();
	}

	static double HP(int hero) => Data.GetHeroInfo(hero).curHP;
	static double FullHP(int hero) => Data.GetHeroInfo(hero).finalHP;

	[Fact]
	public void AutoBattleFightsAWaveThroughTheTimeLinesPaysGoldPerKillAndSavesTheNextStage()
	{
		PlayerPrefs.SetInt("player0_equipAcc", 7);	// the Earth Amulet: attack +2% for each stage cleared in a row
		ProgressManager pm = Play(2);
		int monsters = pm.monsterManager.countMonster;

		// Wave 3 is reached only after stage 2 is cleared.
		Assert.True(StandInHost.RunUntil(() => pm.curWave == 3, 60));

		// the heroes' blows killed the wave (30 gold x 1.085^((level-1)/1.5) each, level = stage); the monsters struck back
		Assert.Equal(monsters * 30 * Math.Pow(1.085, 1 / 1.5), Data.curHasGold, 6);
		// At least one of the four heroes took damage.
		Assert.Contains(Enumerable.Range(0, 4), i => HP(i) < FullHP(i));
		Assert.Equal(3, PlayerPrefs.GetInt("cur_play_dungeon_stage"));
		Assert.Equal(3, PlayerPrefs.GetInt("cur_Main_stage"));
		// The label shows the stage within its block of ten.
		Assert.Equal("3/10", pm.uiManager.labelStageProgress.text);
		Assert.Equal(2, pm.playerCharacters[0].AcceEquipPowerStep);
		Assert.True(ToBattle(pm, 10));
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void BossStageWarnsRollsItsRewardAndItsVictoryPaysCubesAndMovesToTheNextTheme()
	{
		PlayerPrefs.SetInt("core_play_dungeon_version", 2);
		ProgressManager pm = Play(100);   // a saved boss stage resumes one stage before it
		Assert.Equal(99, pm.curWave);
		Assert.Same(pm.AllStagesLoaded[0], pm.stageController.gameObject);

		KillAll(pm);
		// Clearing wave 99 brings up the boss warning before the boss wave.
		Assert.True(StandInHost.RunUntil(() => UnityEngine.Object.FindObjectOfType<ProgressBossWarningController>() != null, 10));
		ProgressBossWarningController warning = UnityEngine.Object.FindObjectOfType<ProgressBossWarningController>();
		Assert.Equal(pm.bossName, warning.nameLabel.text);
		Assert.False(string.IsNullOrEmpty(pm.bossName));
		Assert.Equal("1", warning.rewardLabel.text);   // a first clear rolls the badge box
		Assert.Equal("Img_UI_Bedge", warning.rewardSprite.spriteName);
		// This waits for wave 100 itself, the boss wave.
		Assert.True(ToBattle(pm, 30, 100));
		Assert.True(pm.monsterManager.currentMonsterControllers[0].isBossMonster);

		// The badge total is taken before the boss falls, so the +1 below is the rolled badge.
		int badges = Enumerable.Range(0, 4).Sum(i => Data.FindHeroPacket(i).hasCountBadge);
		KillAll(pm);
		Assert.True(StandInHost.RunUntil(() => pm.gameState == ProgressGameState.eWining, 10));
		Assert.Equal(badges + 1, Enumerable.Range(0, 4).Sum(i => Data.FindHeroPacket(i).hasCountBadge));
		// The run's gained cubes are saved, not paid yet; a rebirth pays them.
		Assert.Equal(20, ObscuredPrefs.GetDouble("cur_gained_cube", 0));

		Assert.True(ToBattle(pm, 20, 101));
		Assert.Equal(101, PlayerPrefs.GetInt("cur_Main_stage"));
		Assert.True(PlayerPrefs.GetInt("Lastest_Main_Stage") >= 100);
		// The boss clear moves on to theme 1: its stage object is shown and theme 0's is released.
		Assert.Equal(1, pm.curTheme);
		Assert.Same(pm.AllStagesLoaded[1], pm.stageController.gameObject);
		Assert.Null(pm.AllStagesLoaded[0]);
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void AWipedPartyAndARetryGoBackToTheBlockStartWithFullHP()
	{
		ProgressManager pm = Play(15);
		GameObject monster = pm.monsterManager.currentMonsterControllers[0].gameObject;
		for (int i = 0; i < 4; i++)
			pm.playerCharacters[i].HitMe(monster, ProgressAttackAttribute.Physical, 1e30);

		Assert.True(StandInHost.RunUntil(() => pm.gameState == ProgressGameState.eGameOver, 2));
		// A wipe goes back to the start of the block of ten: stage 15 returns to 11.
		Assert.Equal(11, pm.curWave);
		Assert.True(ToBattle(pm, 10));
		Assert.Equal(11, PlayerPrefs.GetInt("cur_play_dungeon_stage"));
		Assert.All(Enumerable.Range(0, 4), i => Assert.Equal(FullHP(i), HP(i)));

		// by choice: the retry popup's button
		KillAll(pm);
		// Reaching wave 12 first shows the retry also drops back to 11, not just the wipe.
		Assert.True(ToBattle(pm, 15, 12));
		pm.uiManager.mainMenu.mainTab.GetItem(ProgressMainMenu.DUNGEON).button.StandInClick();   // the dungeon tab's main-stage page
		pm.uiManager.mainMenu.dungeonMenu.pages[0].transform.Find("GiveUpButton").GetComponent<UIButton>().StandInClick();
		RetryPopup popup = UnityEngine.Object.FindObjectOfType<RetryPopup>();
		// The button is picked by the method its onClick calls, not by a path.
		popup.GetComponentsInChildren<UIButton>().First(b => b.onClick.Any(d => d.methodName == "OnClickRetry")).StandInClick();
		// The retry sets game over at once, without running a frame.
		Assert.Equal(ProgressGameState.eGameOver, pm.gameState);
		Assert.Equal(11, pm.curWave);
		Assert.True(ToBattle(pm, 10));
		Assert.All(Enumerable.Range(0, 4), i => Assert.Equal(FullHP(i), HP(i)));
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void AnEventDungeonRunsItsWavesAndBossShowsTheClearPopupAndReturnsToTheMainStage()
	{
		ProgressManager pm = Play(15);
		xmlProgressDungeonData dungeon = Data.FindDungeonData(1);

		pm.EnterDungeon(1, 1);   // what the dungeon info's "enter" answer calls
		Assert.Equal(1, PlayerPrefs.GetInt("cur_play_dungeon_index"));
		Assert.Equal(1, PlayerPrefs.GetInt("cur_play_dungeon_stage"));
		Assert.Equal(dungeon.dungeon_name, pm.uiManager.labelStageName.text);

		int waves = 0;
		// The bound of stage_count + 2 ends the loop if the clear never comes; the count is then
		// checked exactly.
		while (pm.gameState != ProgressGameState.eWaitSelection && waves < dungeon.stage_count + 2)
		{
			Assert.True(ToBattle(pm, 30, waves + 1));
			// Only the last wave holds the boss.
			Assert.Equal(pm.curWave == dungeon.stage_count, pm.monsterManager.currentMonsterControllers[0].isBossMonster);
			// each strikes with the wave's base attack times its own attack curve (a mushroom's 0.9, a wisp's 1.2)
			Assert.All(pm.monsterManager.currentMonsterControllers.Take(pm.monsterManager.countMonster), m => Assert.Equal(ProgressFomulaManager.calculateBaseAttack_Monster(
				dungeon.recommend_level + pm.curWave - 1, m.isBossMonster) * Data.FindMonsterInfo(m.monsterID).atk_curve, m.curAttackPerOne, 6));
			waves++;
			KillAll(pm);
			// The result is ignored: the next ToBattle asserts the following wave.
			StandInHost.RunUntil(() => pm.gameState != ProgressGameState.eBattle, 10);
		}
		Assert.Equal(dungeon.stage_count, waves);
		ProgressDungeonClearPopup clear = UnityEngine.Object.FindObjectOfType<ProgressDungeonClearPopup>();
		Assert.NotNull(clear);

		clear.GetComponentsInChildren<UIButton>().First(b => b.onClick.Any(d => d.methodName == "onReturnMainDungeon")).StandInClick();
		Assert.Equal(0, pm.curDungeonIndex);
		// Leaving the dungeon returns to the block start of stage 15, which is 11.
		Assert.Equal(11, pm.curWave);
		Assert.Equal(0, PlayerPrefs.GetInt("cur_play_dungeon_index"));
		Assert.True(ToBattle(pm, 10));
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void RebirthMovesTheTeleportedPartyToStageOneFourSecondsLaterPayingTheCubes()
	{
		ObscuredPrefs.SetDouble("cur_gained_cube", 30);
		ProgressManager pm = Play(150);
		double cubes = Data.curHasCube;
		int rebirths = Data.playingInfomation.countAcending;
		// This is read before the rebirth, while curWave still holds the stage reached.
		double firstClears = Data.oopartsManager.GetBonusCube_FirstClear(pm.curWave, false);   // first-clear cubes up to the stage reached

		pm.SetAcending(false);
		Assert.Equal(ProgressGameState.eAcending, pm.gameState);
		// The move comes four seconds after SetAcending: at 3.9 s it has not happened, by 4.1 s it
		// has.
		StandInHost.RunSeconds(3.9f);
		Assert.Equal(ProgressGameState.eAcending, pm.gameState);
		Assert.All(pm.playerCharacters, p => Assert.Equal(progressPlayerState.acending, p.state));

		StandInHost.RunSeconds(0.2f);
		Assert.Equal(1, pm.curWave);
		Assert.Equal(1, PlayerPrefs.GetInt("cur_play_dungeon_stage"));
		// Paid: the 30 saved gained cubes plus the first-clear cubes.
		Assert.Equal(cubes + 30 + firstClears, Data.curHasCube);
		Assert.Equal(0, ObscuredPrefs.GetDouble("cur_gained_cube", -1));
		Assert.Equal(rebirths + 1, Data.playingInfomation.countAcending);
		Assert.True(ProgressBuffManager.instance.GetRemainTime(17) > 0);
		Assert.True(ToBattle(pm, 20));
		Assert.Empty(StandInHost.Exceptions);
	}
}
