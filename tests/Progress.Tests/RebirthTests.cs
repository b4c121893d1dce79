/*
 * Tests the rebirth flow from start to finish. Each test seeds a save, loads the game scene until
 * the first wave is in battle, and opens the rebirth popup from the main menu tab. It then clicks
 * through the popup and its confirm. The confirm puts the game in eAcending, so each paying test
 * waits 4.1 seconds before it reads cubes, gold, stage and saved keys. The refusal test checks
 * stage 65 and a dungeon.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// Rebirth and super rebirth through the rebirth tab's popup and the 4-second rebirth transition.
public class RebirthTests : GameTest
{

	// A run at stage 155 with 30 cubes gained; artifacts by index and level.
	static ProgressManager Play(double gold, double cash, params (int index, int level)[] artifacts) => Play(155, gold, cash, artifacts);

	/// <summary>
	/// Lastest_Main_Stage is one below the current stage, so at stage 155 the best clear is 154.
	/// All four heroes start at level 300 so the reset to 1 shows. Only artifacts with an index
	/// above 3 enter the summoned list, so (3,1),(17,1),(18,1) gives "17,18".
	/// </summary>
	static ProgressManager Play(int stage, double gold, double cash, params (int index, int level)[] artifacts)
	{
		ObscuredPrefs.SetDouble("cur_gained_cube", 30);
		ObscuredPrefs.SetDouble("cur_has_gold", gold);
		ObscuredPrefs.SetDouble("cur_has_cash", cash);
		foreach (var (index, level) in artifacts) PlayerPrefs.SetInt($"oparts{index}_level", level);
		PlayerPrefs.SetString("oparts_summoned_list", string.Join(",", artifacts.Where(a => a.index > 3).Select(a => a.index)));
		PlayerPrefs.SetInt("cur_Main_stage", stage);
		PlayerPrefs.SetInt("cur_play_dungeon_stage", stage);
		PlayerPrefs.SetInt("Lastest_Main_Stage", stage - 1);
		PlayerPrefs.SetInt("Lastest_Main_Stage_ver3", stage - 1);
		for (int i = 0; i < 4; i++) PlayerPrefs.SetInt($"player{i}_level", 300);
		Program.RegisterScenes();
		StandInHost.LoadScene(GameScene.Name);
		ProgressManager pm = ProgressManager.instance;
		Assert.True(StandInHost.RunUntil(() => pm.gameState == ProgressGameState.eBattle, 30));
		return pm;
	}

	/// <summary>
	/// One frame passes so the popup exists before Popup&lt;RebirthPopup&gt; looks it up.
	/// </summary>
	static RebirthPopup OpenRebirth(ProgressManager pm)
	{
		pm.uiManager.mainMenu.mainTab.GetItem(ProgressMainMenu.REBIRTH).button.StandInClick();
		StandInHost.RunFrames(1);
		return Popup<RebirthPopup>();
	}

	[Fact]
	public void ARebirthPaysTheCubesWithFirstClearAndArtifactBonusesAndRestartsAtStageOne()
	{
		// cubes +5% (3), 100 gold to start with (17), +1 cube per 100 stages (18)
		ProgressManager pm = Play(1e6, 0, (3, 1), (17, 1), (18, 1));
		double cubes = Data.curHasCube;
		RebirthPopup popup = OpenRebirth(pm);
		// 30 gained + 10 + 15 for first reaching stages 100 and 150, + 1 for the stages, ×1.05
		Assert.Equal("30", popup.cubeRewardNumberLabel.text);
		Assert.Equal("25", popup.cubeRewardFirstBonusNumberLabel.text);
		Assert.Equal("3", popup.cubeRewardBuffBonusNumberLabel.text);
		// The final label is the sum of the three above: 30 + 25 + 3 = 58.
		Assert.Equal("58", popup.cubeRewardFinalGainNumberLabel.text);
		// No superRebirthGage is saved in this test, so the slider is empty and the gauge stays
		// hidden.
		Assert.Equal(0f, popup.slider.value);
		Assert.False(popup.rebirthGauge.activeSelf);
		ProgressRebirthStageInfo[] rows = popup.GetComponentsInChildren<ProgressRebirthStageInfo>();
		Assert.False(rows.Single(r => r.stage == 100).lineSprite.enabled);   // not taken yet: highlighted

		// Yes opens a confirm with string 328; only that confirm's yes starts eAcending.
		popup.yesButton.StandInClick();
		ProgressTwoButtonPopup confirm = Popup<ProgressTwoButtonPopup>();
		Assert.Equal(Text(328), confirm.descLabel.text);
		confirm.yesButton.StandInClick();
		Assert.Equal(ProgressGameState.eAcending, pm.gameState);
		// 4.1 s covers the 4-second transition; the values below are final only after it.
		StandInHost.RunSeconds(4.1f);

		Assert.Equal(cubes + 58, Data.curHasCube);
		// Gold becomes the 100 from artifact 17, not the 1e6 held before.
		Assert.Equal(100, Data.curHasGold);
		Assert.Equal(1, pm.curWave);
		Assert.Equal(1, PlayerPrefs.GetInt("cur_Main_stage"));
		Assert.Equal(1, PlayerPrefs.GetInt("player0_level"));
		Assert.Equal(0, ObscuredPrefs.GetDouble("cur_gained_cube", -1));
		Assert.Equal(1, PlayerPrefs.GetInt("newRebirthCount"));
		Assert.Equal(30, ObscuredPrefs.GetDouble("superRebirthGage", 0));
		Assert.True(Data.oopartsManager.dbFirstRewardInfo.Single(r => r.stage == 100).isTaken);
		Assert.Equal(1, PlayerPrefs.GetInt("oparts_first_reward1"));
		Assert.Equal(1, PlayerPrefs.GetInt("oparts3_level"));   // artifacts stay
		Assert.True(ProgressBuffManager.instance.GetRemainTime(17) > 0);

		// stages 100 and 150 pay their first-clear cubes only once; stage 200's are still to come
		Assert.Equal(0, Data.oopartsManager.GetBonusCube_FirstClear(155, isAceding: false));
		Assert.Equal(20, Data.oopartsManager.GetBonusCube_FirstClear(200, isAceding: false));
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void ARebirthFor500CrystalsDoublesTheCubesAndAskedWithoutThemOffersTheShop()
	{
		// Without crystals the premium button offers the shop (strings 175 and 176); declining
		// leaves the game in battle.
		ProgressManager pm = Play(1e6, 0);
		double cubes = Data.curHasCube;
		RebirthPopup popup = OpenRebirth(pm);
		popup.transform.Find("PremiumButton").GetComponent<UIButton>().StandInClick();
		ProgressTwoButtonPopup shop = Popup<ProgressTwoButtonPopup>();
		Assert.Equal(Text(175), shop.titleLabel.text);
		Assert.Equal(Text(176), shop.descLabel.text);
		shop.noButton.StandInClick();
		Assert.Equal(ProgressGameState.eBattle, pm.gameState);

		// 600 crystals cover the 500 price and leave the 100 asserted after the confirm.
		Data.ChangeCash(600);
		popup = OpenRebirth(pm);
		popup.transform.Find("PremiumButton").GetComponent<UIButton>().StandInClick();
		ProgressTwoButtonPopup confirm = Popup<ProgressTwoButtonPopup>();
		Assert.Equal(Text(501), confirm.titleLabel.text);
		confirm.yesButton.StandInClick();
		Assert.Equal(100, Data.curHasCash);
		StandInHost.RunSeconds(4.1f);
		// With no artifacts there is no stage or buff bonus, so (30 + 25) × 2 = 110 cubes, and
		// gold falls to 0.
		Assert.Equal(cubes + (30 + 25) * 2, Data.curHasCube);
		Assert.Equal(0, Data.curHasGold);
		Assert.Equal(1, PlayerPrefs.GetInt("cur_Main_stage"));
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void ASuperRebirthAtAFullGaugeMultipliesTheCubesKeepsPartOfTheGoldAndSpeedsTheGameUp()
	{
		// A full gauge of 100 makes the popup offer the super rebirth: gauge shown, yes labelled
		// with string 521.
		ObscuredPrefs.SetDouble("superRebirthGage", 100);
		ProgressManager pm = Play(1000, 0, (15, 2));   // gold kept 50% + 0.5% per level
		double cubes = Data.curHasCube, nyanco = Data.curHasNyanco;
		RebirthPopup popup = OpenRebirth(pm);
		Assert.True(popup.rebirthGauge.activeSelf);
		Assert.Equal(Text(521), popup.yesLabel.text);
		// Artifact 15 at level 2 keeps 50 + 0.5 × 2 = 51 percent, which turns 1000 gold into 510.
		Assert.Equal(string.Format(Text(532), 51.0), popup.superRebirthGoldLabel.text);

		popup.yesButton.StandInClick();
		Assert.Equal(Text(521), Popup<ProgressTwoButtonPopup>().titleLabel.text);
		Popup<ProgressTwoButtonPopup>().yesButton.StandInClick();
		StandInHost.RunSeconds(4.1f);
		// (30 + 25) × 2.5 = 137.5, rounded up to 138 cubes.
		Assert.Equal(System.Math.Ceiling(cubes + (30 + 25) * 2.5), Data.curHasCube);
		Assert.Equal(510, Data.curHasGold);
		Assert.Equal(nyanco + 20, Data.curHasNyanco);
		Assert.Equal(0, ObscuredPrefs.GetDouble("superRebirthGage", -1));
		Assert.Equal(1, PlayerPrefs.GetInt("superRebirthCount"));
		Assert.Equal(1, PlayerPrefs.GetInt("newRebirthCount"));
		Assert.True(PlayerPrefs.GetInt("isProgressSuperRebirth") != 0);
		Assert.True(pm.timeScaleBuff.isTimeScaleBuffOn);
		// The range accepts up to five seconds of the 300-second speed buff already spent.
		Assert.InRange(pm.timeScaleBuff.timeScaleBuffTime, 295f, 300f);
		Assert.Equal(1, pm.curWave);
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void NoRebirthUpToStage100OrInsideADungeon()
	{
		// At stage 65 the yes click gives toast 329 and no confirm, so the only two-button popup
		// left is the rebirth popup.
		ProgressManager pm = Play(65, 1e6, 1000);
		OpenRebirth(pm).yesButton.StandInClick();
		Assert.Contains(Text(329), Object.FindObjectsOfType<ProgressToastMessageController>().Select(t => t.labelDesc.text));
		Assert.All(Object.FindObjectsOfType<ProgressTwoButtonPopup>(), p => Assert.IsType<RebirthPopup>(p));   // no confirm

		// Inside a dungeon the premium button refuses with toast 326, and the 1000 crystals stay
		// unspent.
		pm.EnterDungeon(3, 1);   // what the dungeon's enter answer calls
		OpenRebirth(pm).transform.Find("PremiumButton").GetComponent<UIButton>().StandInClick();
		Assert.Contains(Text(326), Object.FindObjectsOfType<ProgressToastMessageController>().Select(t => t.labelDesc.text));
		Assert.Equal(1000, Data.curHasCash);
		Assert.NotEqual(ProgressGameState.eAcending, pm.gameState);
		Assert.Empty(StandInHost.Exceptions);
	}
}
