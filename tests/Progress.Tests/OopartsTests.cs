/*
 * Tests the artifact page. Play seeds cubes, crystals and stage prefs, then loads the game scene.
 * The tests drive the page through tab clicks, popup buttons and direct calls on the artifact
 * manager. Each outcome is checked in up to three places: manager state, saved prefs and labels,
 * so a cost or a level must agree across them. The first test follows one artifact through summon,
 * re-roll, level-up and reset, alongside the purchase of a starting one. The second covers neutral
 * effects, rising summon prices, max level and the crystal reset. The third loads a saved
 * collection and summons the last unowned artifact.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// Artifacts (ooparts) through the game scene's artifact page: summon, re-roll, buy and level up, reset; their rules.
public class OopartsTests : GameTest
{
	/// <summary>
	/// Expression-bodied, so each access reads the manager from the current global data.
	/// </summary>
	static ProgressOopartsManager Ooparts => Data.oopartsManager;

	static ProgressManager Play(double cubes, double cash)
	{
		// Prefs are written before the scene loads so the loaded data starts from them.
		ObscuredPrefs.SetDouble("cur_has_cube", cubes);
		ObscuredPrefs.SetDouble("cur_has_cash", cash);
		PlayerPrefs.SetInt("cur_Main_stage", 20);
		PlayerPrefs.SetInt("cur_play_dungeon_stage", 20);
		PlayerPrefs.SetInt("Lastest_Main_Stage", 19);
		Program.RegisterScenes();
		StandInHost.LoadScene(GameScene.Name);
		StandInHost.RunFrames(2);
		return ProgressManager.instance;
	}

	/// <summary>
	/// Single fails the test if no box or more than one box has that index.
	/// </summary>
	static ProgressOopartsBox Box(ProgressOopartsMenu menu, int index) =>
		menu.GetComponentsInChildren<ProgressOopartsBox>().Single(b => b.thisIndex == index);

	/// <summary>
	/// Transform.Find returns null for a wrong path, and the GetComponent call on it then throws.
	/// </summary>
	static void Tap(Component parent, string path) => parent.transform.Find(path).GetComponent<UIButton>().StandInClick();

	[Fact]
	public void ArtifactsAreSummonedRerolledBoughtLevelledAndResetForTheirCubes()
	{
		ProgressManager pm = Play(200, 1000);
		// The artifact tab shows the menu held in totemMenu; two frames let it build its boxes,
		// which start as 1 to 3 with reset hidden.
		pm.uiManager.mainMenu.mainTab.GetItem(ProgressMainMenu.OOPARTS).button.StandInClick();
		ProgressOopartsMenu menu = pm.uiManager.mainMenu.totemMenu;
		StandInHost.RunFrames(2);
		Assert.Equal(new[] { 1, 2, 3 }, menu.GetComponentsInChildren<ProgressOopartsBox>().Select(b => b.thisIndex));
		Assert.False(menu.summonBox.resetButton.activeSelf);

		// summon for 30 cubes
		Tap(menu.summonBox, "SummonButton");
		BuyOopartsPopup buy = Popup<BuyOopartsPopup>();
		StandInHost.RunFrames(1);
		// The first summon's price is 30 cubes.
		Assert.Equal(NumberConverter.Convert(30), buy.requeredCubeNumberLabel.text);
		buy.yesButton.StandInClick();
		OopartsResultPopup result = Popup<OopartsResultPopup>();
		int first = Ooparts.lastestSummonOopartIndex;
		// The summoned index must lie above the three starting boxes.
		Assert.True(first > 3);
		// 200 − 30 = 170, both in memory and in the prefs.
		Assert.Equal(170, Data.curHasCube);
		Assert.Equal(170, ObscuredPrefs.GetDouble("cur_has_cube", 0));
		Assert.Equal(Ooparts.FindOpartsDB(first).name, result.oopartsNameLabel.text);
		Assert.Equal(1, Ooparts.GetCountSummon_Ooparts());
		// The next summon's price shown is 60, double the first.
		Assert.Equal(NumberConverter.Convert(60), menu.summonBox.usedCubeCountLabel.text);

		// re-roll for 100 crystals: another artifact in its place
		StandInHost.RunFrames(1);
		Tap(result, "ChangeButton");
		// The confirmed re-roll takes 100 crystals (1000 → 900), gives a different index, leaves
		// the first at level 0 and raises the next re-roll price to 200.
		Popup<ProgressTwoButtonPopup>().yesButton.StandInClick();
		int second = Ooparts.lastestSummonOopartIndex;
		Assert.NotEqual(first, second);
		Assert.Equal(900, Data.curHasCash);
		Assert.Equal(Ooparts.FindOpartsDB(second).name, result.oopartsNameLabel.text);
		Assert.Equal(0, Ooparts.GetLevel_Ooparts(first));
		Assert.Equal(200, result.priceReroll);

		// OK: its box joins the list at level 1
		result.closeButton.StandInClick();
		StandInHost.RunFrames(2);
		Assert.Null(Popup<OopartsResultPopup>());
		Assert.Equal("1", Box(menu, second).levelLabel.text);
		Assert.True(menu.summonBox.resetButton.activeSelf);

		// buy artifact 1 (10 cubes): party attack +10%
		double attack = Data.GetHeroInfo(0).finalAttackPower;
		Box(menu, 1).button.StandInClick();
		Assert.Equal(160, Data.curHasCube);
		Assert.Equal(1, PlayerPrefs.GetInt("oparts1_level"));
		Assert.Equal("1", Box(menu, 1).levelLabel.text);
		Assert.Equal(attack * 1.1, Data.GetHeroInfo(0).finalAttackPower, 6);

		// level the summoned one up for 5 cubes
		Box(menu, second).button.StandInClick();
		// The level-up costs 5 cubes: 160 − 5 = 155.
		Assert.Equal(155, Data.curHasCube);
		Assert.Equal(2, PlayerPrefs.GetInt($"oparts{second}_level"));

		// reset: 30 + 5 cubes spent, 80% back
		Tap(menu.summonBox, "ResetButton");
		OopartsResetPopup reset = Popup<OopartsResetPopup>();
		// Only the summon's 30 and the level-up's 5 count toward the 35 refund base; 80% of 35 is
		// 28, so the cubes become 155 + 28 = 183. The bought artifact 1 is not counted and keeps
		// its level.
		Assert.Equal(NumberConverter.Convert(35), reset.labelReturnAllCube.text);
		Assert.Equal(NumberConverter.Convert(28), reset.labelFinalReturnCube.text);
		Tap(reset, "NormalButton");
		Popup<ProgressTwoButtonPopup>().yesButton.StandInClick();
		StandInHost.RunFrames(2);
		Assert.Equal(155 + 28, Data.curHasCube);
		Assert.Equal(3, Ooparts.oopartsList.Count);
		Assert.Equal(0, PlayerPrefs.GetInt($"oparts{second}_level"));
		Assert.Equal(1, PlayerPrefs.GetInt("oparts1_level"));   // bought ones stay
		Assert.Equal(new[] { 1, 2, 3 }, menu.GetComponentsInChildren<ProgressOopartsBox>().Select(b => b.thisIndex));
		Assert.False(menu.summonBox.resetButton.activeSelf);
		Assert.Equal(NumberConverter.Convert(30), menu.summonBox.usedCubeCountLabel.text);
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void NothingOwnedIsNeutralSummonsCostDoubleAndPickUnsummonedOnesLevelsStopAtMaxAndACashResetRefundsAll()
	{
		ProgressManager pm = Play(20, 600);
		// With nothing owned, multipliers read 1 and additive bonuses read 0, as does the reset
		// total.
		Assert.Equal(1, Ooparts.GetPlayerPowerUP_Ratio());
		Assert.Equal(1, Ooparts.GetDecreaseBossAttack_Ratio());
		Assert.Equal(1, Ooparts.GetIncreaseNotouchAtk());   // exactly 1: the no-touch mode then uses its own 1.05
		Assert.Equal(1, Ooparts.GetDecreaseEquipCost());    // never 0 (0 would make equipment free)
		Assert.Equal(1f, Ooparts.GetRatioGainCube());
		Assert.Equal(1, Ooparts.GetHerosSkillLevel());
		Assert.Equal(0, Ooparts.GetAcendingGold());
		Assert.Equal(0, Ooparts.GetBonusCube_ExtraStage(500));
		Assert.Equal(0, Ooparts.Calcaulate_AllCube(false));

		// too few cubes: the popup's toast, nothing summoned
		pm.uiManager.mainMenu.mainTab.GetItem(ProgressMainMenu.OOPARTS).button.StandInClick();
		StandInHost.RunFrames(2);
		// 20 cubes are short of the 30 price, so toast 253 appears and nothing is charged or
		// added.
		Tap(pm.uiManager.mainMenu.totemMenu.summonBox, "SummonButton");
		StandInHost.RunFrames(1);
		Popup<BuyOopartsPopup>().yesButton.StandInClick();
		Assert.Contains(Text(253), Object.FindObjectsOfType<ProgressToastMessageController>().Select(t => t.labelDesc.text));
		Assert.Equal(20, Data.curHasCube);
		Assert.Equal(0, Ooparts.GetCountSummon_Ooparts());
		Assert.Equal(3, Ooparts.oopartsList.Count);

		// 30, 60, 120 cubes, each a new one
		Data.ChangeCube(190);
		int remain = Ooparts.GetRemainOoparts();
		// Each call returns the new index; the three must differ, lie in 4 to 20 and be saved
		// comma-joined in summon order.
		var summoned = Enumerable.Range(0, 3).Select(_ => Ooparts.Summon_OopartsRandom()).ToArray();
		Assert.Equal(0, Data.curHasCube);
		Assert.Equal(3, summoned.Distinct().Count());
		Assert.All(summoned, i => Assert.InRange(i, 4, 20));
		Assert.Equal(remain - 3, Ooparts.GetRemainOoparts());
		Assert.Equal("," + string.Join(",", summoned), "," + PlayerPrefs.GetString("oparts_summoned_list"));
		Assert.Equal(3, PlayerPrefs.GetInt("oparts_summon_count"));
		// The fourth summon costs 240, so it returns 0; the list holds 3 starting plus 3 summoned.
		Assert.Equal(0, Ooparts.Summon_OopartsRandom());   // 240 cubes short: nothing
		Assert.Equal(6, Ooparts.oopartsList.Count);

		// a level beyond max_level is refused
		xmlProgressOpartsData db = Ooparts.FindOpartsDB(summoned[0]);
		// Starting from level 1, max_level − 1 level-ups succeed, and the next one returns false.
		for (int i = 1; i < db.max_level; i++) Assert.True(Ooparts.LevelUP_Ooparts(summoned[0]));
		Assert.False(Ooparts.LevelUP_Ooparts(summoned[0]));
		Assert.Equal(db.max_level, PlayerPrefs.GetInt($"oparts{summoned[0]}_level"));

		// the crystal reset gives back every cube: 210 for the summons and the level-ups' 5·1.4^(L-1)
		double levelUps = Enumerable.Range(1, db.max_level - 1).Sum(l => ProgressFomulaManager.calculateFomulaValue(db.upgrade_cost, db.fomula_cost, l, 1.4));
		Assert.Equal(210 + levelUps, Ooparts.Calcaulate_AllCube(false), 6);
		Tap(pm.uiManager.mainMenu.totemMenu.summonBox, "ResetButton");
		// The crystal reset refunds the whole total, floored, for 500 crystals: 600 → 100.
		Tap(Popup<OopartsResetPopup>(), "CashButton");
		Popup<ProgressTwoButtonPopup>().yesButton.StandInClick();
		Assert.Equal(System.Math.Floor(210 + levelUps), Data.curHasCube);
		Assert.Equal(100, Data.curHasCash);
		Assert.Equal(0, Ooparts.GetCountSummon_Ooparts());
		Assert.Equal(3, Ooparts.oopartsList.Count);
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void ASavedCollectionLoadsWithItsEffectsGoldRisesByItAndWhenNoneIsLeftNothingMoreIsSummonedOrRerolled()
	{
		// all summonable ones but one owned; gold +20% (artifact 4 at level 3), equipment -2% (11 at level 1)
		int[] owned = Enumerable.Range(4, 16).ToArray();
		foreach (int i in owned) PlayerPrefs.SetInt($"oparts{i}_level", 1);
		PlayerPrefs.SetInt("oparts4_level", 3);
		PlayerPrefs.SetString("oparts_summoned_list", string.Join(",", owned));
		PlayerPrefs.SetInt("oparts_summon_count", owned.Length);
		PlayerPrefs.SetInt("oparts_lastest_summon", 19);
		ProgressManager pm = Play(1e9, 1000);
		// 3 starting boxes plus 16 owned gives 19.
		Assert.Equal(3 + owned.Length, Ooparts.oopartsList.Count);
		Assert.Equal(1.2, Ooparts.GetIncreaseGoldGain_Ratio(), 9);
		Assert.Equal(0.98, Ooparts.GetDecreaseEquipCost(), 9);
		Assert.Equal(2, Ooparts.GetHerosSkillLevel());
		// The next price is the formula's cost after 16 summons.
		Assert.Equal(ProgressFomulaManager.calculateCostSummonOoparts(16), Ooparts.GetCost_NextSummonOoparts());

		// a wave's kills pay 20% more gold
		Assert.True(StandInHost.RunUntil(() => pm.gameState == ProgressGameState.eBattle && pm.monsterManager.countMonster > 0, 30));
		int monsters = pm.monsterManager.countMonster;
		double gold = Data.curHasGold;
		for (int i = 0; i < monsters; i++)
			pm.HitMonsterAtTarget(0, ProgressAttackType.NearOne, ProgressAttackAttribute.Physical, i, 1e30, false, false);
		Assert.True(StandInHost.RunUntil(() => Data.curHasGold > gold, 5));
		// The gain must equal monsters × the per-kill gold for the current wave × 1.2; for
		// example, 5 monsters at 10 gold give 60.
		Assert.Equal(monsters * ProgressFomulaManager.calculateGainGoldDestroyMonster(pm.curWave) * 1.2, Data.curHasGold - gold, 6);

		// the last one, then none left: the summon says so and charges nothing, the re-roll refuses
		pm.uiManager.mainMenu.mainTab.GetItem(ProgressMainMenu.OOPARTS).button.StandInClick();
		StandInHost.RunFrames(2);
		ProgressOopartsMenu menu = pm.uiManager.mainMenu.totemMenu;
		Assert.Equal(3 + owned.Length, menu.GetComponentsInChildren<ProgressOopartsBox>().Length);
		Tap(menu.summonBox, "SummonButton");
		StandInHost.RunFrames(1);
		Popup<BuyOopartsPopup>().yesButton.StandInClick();
		// The summon gives artifact 20 and charges the price after 16 summons.
		Assert.Equal(20, Ooparts.lastestSummonOopartIndex);
		Assert.Equal(1e9 - ProgressFomulaManager.calculateCostSummonOoparts(16), Data.curHasCube);
		OopartsResultPopup result = Popup<OopartsResultPopup>();
		Tap(result, "ChangeButton");
		// A re-roll with nothing left shows toast 278 and leaves the crystals at 1000.
		Assert.Contains(Text(278), Object.FindObjectsOfType<ProgressToastMessageController>().Select(t => t.labelDesc.text));
		Assert.Equal(1000, Data.curHasCash);
		StandInHost.RunFrames(1);
		result.closeButton.StandInClick();
		StandInHost.RunFrames(2);

		double cubes = Data.curHasCube;
		Tap(menu.summonBox, "SummonButton");
		StandInHost.RunFrames(1);
		Popup<BuyOopartsPopup>().yesButton.StandInClick();
		// With none left, the summon shows text 278 in a popup without buttons and takes no cubes.
		Assert.Equal(Text(278), Popup<ProgressNonButtonPopup>().descLabel.text);
		Assert.Equal(cubes, Data.curHasCube);

		// the boxes: the last level's effect is still shown as next; the button greys against the next level's cost
		xmlProgressOpartsData book = Ooparts.FindOpartsDB(16);
		// From level 1, max_level − 2 level-ups take artifact 16 to max_level.
		for (int i = 2; i < book.max_level; i++) Ooparts.LevelUP_Ooparts(16);
		pm.uiManager.RefreshOoparts(16, Ooparts.GetLevel_Ooparts(16), 0);
		Assert.Equal(string.Format(book.desc, book.max_level), Box(menu, 16).nextLvEffectLabel.text);
		// Cubes are set to 5, below the 9.8 cost, so the button is disabled; adding 5 gives 10 and
		// enables it.
		Data.ChangeCube(5 - Data.curHasCube);   // artifact 4's next level costs 5·1.4² = 9.8
		Assert.False(Box(menu, 4).button.isEnabled);
		Data.ChangeCube(5);
		Assert.True(Box(menu, 4).button.isEnabled);
		Assert.Empty(StandInHost.Exceptions);
	}
}
