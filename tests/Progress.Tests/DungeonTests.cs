/*
 * Drives the real game scene through the dungeon menu: each test writes a save into PlayerPrefs,
 * loads the scene, and then clicks buttons and runs frames until a condition holds. Play seeds the
 * save and waits for the first wave. KillAll deals overwhelming damage to every monster.
 * SkipDialog taps past story dialogs, and because it returns false it can sit inside any RunUntil
 * condition. Rows and Toasts read what the menu and the toast messages show. The save must be
 * written before LoadScene, and each test ends by checking that the host logged no exception.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// The dungeon screens through the game scene: the list, a dungeon's details, entering, clearing, giving up, sweeping.
public class DungeonTests : GameTest
{

	// The game scene on a saved main stage, run until its first wave stands in battle.
	static ProgressManager Play(int stage)
	{
		// Each of the four heroes gets level stage × 3, so Play(50) gives a level-150 party.
		for (int i = 0; i < 4; i++) PlayerPrefs.SetInt($"player{i}_level", stage * 3);   // a party that lasts through the waves
		PlayerPrefs.SetInt("cur_play_dungeon_stage", stage);
		PlayerPrefs.SetInt("cur_Main_stage", stage);
		// The clear record is one stage below the one played, so Play(50) has cleared 49 and
		// Play(60) has cleared 59.
		PlayerPrefs.SetInt("Lastest_Main_Stage", stage - 1);
		PlayerPrefs.SetInt("Lastest_Main_Stage_ver3", stage - 1);
		Program.RegisterScenes();
		StandInHost.LoadScene(GameScene.Name);
		ProgressManager pm = ProgressManager.instance;
		// RunUntil returns false if the condition is not met within 30 seconds, and the assert
		// turns that into a failure.
		Assert.True(StandInHost.RunUntil(() => InBattle(pm), 30));
		return pm;
	}

	/// <summary>
	/// All three checks must hold: a wave that has just spawned counts as in battle, while a wave
	/// whose first monster has died does not.
	/// </summary>
	static bool InBattle(ProgressManager pm) =>
		pm.gameState == ProgressGameState.eBattle && pm.monsterManager.countMonster > 0 && pm.monsterManager.currentMonsterControllers[0].isAlive();

	static void KillAll(ProgressManager pm)
	{
		// countMonster is read on each pass, and every monster index takes 1e30 physical damage,
		// far more than any HP in these stages.
		for (int i = 0; i < pm.monsterManager.countMonster; i++)
			pm.HitMonsterAtTarget(0, ProgressAttackType.NearOne, ProgressAttackAttribute.Physical, i, 1e30, false, false);
	}

	// Taps through a story dialog when one shows.
	static bool SkipDialog(ProgressManager pm)
	{
		// Skip is tapped only while a dialog is running and its box is visible, so a hidden or
		// finished dialog is left alone.
		if (pm.dialogManager.isActiveDialog() && pm.dialogManager.objDialogBox.activeSelf)
			pm.dialogManager.objDialogBox.transform.Find("Skip").GetComponent<UIButton>().StandInClick();
		// Always false: in "SkipDialog(pm) || cond" the wait still ends only on cond, while each
		// frame taps past any dialog.
		return false;
	}

	static ProgressDungeonMenu OpenDungeons(ProgressManager pm)
	{
		// Tapping the dungeon tab opens the dungeon page, and the menu object returned is the one
		// whose rows the tests read.
		pm.uiManager.mainMenu.mainTab.GetItem(ProgressMainMenu.DUNGEON).button.StandInClick();
		return pm.uiManager.mainMenu.dungeonMenu;
	}

	/// <summary>
	/// Every toast's text is joined with "|", so Contains can match one toast among several.
	/// </summary>
	static string Toasts() => string.Join("|", Object.FindObjectsOfType<ProgressToastMessageController>().Select(t => t.labelDesc.text));

	/// <summary>
	/// One ProgressDungeonInfo per unlocked dungeon; the array is empty while none is unlocked.
	/// </summary>
	static ProgressDungeonInfo[] Rows(ProgressDungeonMenu menu) => menu.GetComponentsInChildren<ProgressDungeonInfo>();

	[Fact]
	public void DungeonsUnlockByTheStageClearedAndShowTheirBossAndRewards()
	{
		// With stage 49 cleared, no dungeon is unlocked yet, so the list is empty and the "no
		// dungeon" label shows.
		ProgressManager pm = Play(50);
		ProgressDungeonMenu menu = OpenDungeons(pm);
		Assert.Empty(Rows(menu));
		Assert.True(menu.noDungeonLabel.gameObject.activeSelf);

		// stage 49 and the stage-50 boss fall: dungeon 3 ("clear_stage" 50) opens with a toast
		KillAll(pm);
		// && binds tighter than ||, so the wait ends on wave 50 being in battle, and each frame
		// taps past dialogs meanwhile.
		Assert.True(StandInHost.RunUntil(() => SkipDialog(pm) || InBattle(pm) && pm.curWave == 50, 30));
		KillAll(pm);
		// Killing the stage-50 boss unlocks dungeon 3, and its row shows up in the already open
		// menu.
		Assert.True(StandInHost.RunUntil(() => SkipDialog(pm) || Rows(menu).Length > 0, 10));
		xmlProgressDungeonData data = Data.FindDungeonData(3);
		ProgressDungeonInfo row = Assert.Single(Rows(menu));
		// The row object is named after the dungeon index, padded to three digits.
		Assert.Equal("003", row.name);
		Assert.Equal(data.dungeon_name, row.labelName.text);
		Assert.Equal(string.Format(Text(373), data.limit_enter_number), row.labelFreeEnterCount.text);
		// The unlock toast puts the dungeon's name in angle brackets after a blank line.
		Assert.Contains(string.Format("{0}\n\n<{1}>", Text(313), data.dungeon_name), Toasts());

		// its info button shows the boss and the rewards
		row.buttonInfo.StandInClick();
		DungeonPopup popup = Object.FindObjectOfType<DungeonPopup>();
		// The popup is found at once, but its labels are checked only after two frames have run.
		StandInHost.RunFrames(2);
		Assert.Equal(data.dungeon_name, popup.dungeonNameLabel.text);
		Assert.Equal(data.recommend_level.ToString(), popup.stageLabel.text);
		Assert.Equal(Data.GetMonsterGroupInfoBoss(data.boss_group).name, popup.bossNameLabel.text);
		// Dungeon 3 has never been cleared, so its first-clear reward is not marked complete.
		Assert.False(popup.firstReward.completeLabel.gameObject.activeSelf);
		Assert.Empty(StandInHost.Exceptions);
	}

	// Runs a dungeon's waves until its boss falls and the clear popup shows.
	static ProgressDungeonClearPopup FightToTheEnd(ProgressManager pm)
	{
		// Each pass waits for a live wave, kills it, then waits up to 10 s for the state to leave
		// eBattle; eWaitSelection means the boss fell and the clear popup is up.
		while (pm.gameState != ProgressGameState.eWaitSelection)
		{
			Assert.True(StandInHost.RunUntil(() => SkipDialog(pm) || InBattle(pm), 30));
			KillAll(pm);
			StandInHost.RunUntil(() => SkipDialog(pm) || pm.gameState != ProgressGameState.eBattle, 10);
		}
		return Object.FindObjectOfType<ProgressDungeonClearPopup>();
	}

	[Fact]
	public void AnEventDungeonIsEnteredWithADailyTryClearedForItsFirstRewardsAndLeftForTheMainStage()
	{
		// Stage 59 cleared: dungeon 3 is the only row.
		ProgressManager pm = Play(60);
		ProgressDungeonMenu menu = OpenDungeons(pm);
		ProgressDungeonInfo row = Assert.Single(Rows(menu));
		xmlProgressDungeonData data = Data.FindDungeonData(3);

		row.buttonEnter.StandInClick();
		AskClearPopup ask = Object.FindObjectOfType<AskClearPopup>();
		Assert.False(ask.groupAutoClearButton.activeSelf);   // never cleared: no sweep
		Assert.False(ask.useClearButton.gameObject.activeInHierarchy);
		ask.enterButton.StandInClick();
		// One step lets the ask popup close before the tests check that it is gone.
		StandInHost.Step();
		Assert.Null(Object.FindObjectOfType<AskClearPopup>());
		Assert.Equal(3, pm.curDungeonIndex);
		Assert.Equal(3, PlayerPrefs.GetInt("cur_play_dungeon_index"));
		// Entering counts one try in both the daily record (slot 0) and the event-dungeon record
		// (slot 0).
		Assert.Equal(1, PlayerPrefs.GetInt("TodayDungeonInfo_Try0"));
		Assert.Equal(1, PlayerPrefs.GetInt("cur_play_event_dungeon_try_0"));
		// The free-entry label drops by one, to limit_enter_number − 1.
		Assert.Equal(string.Format(Text(373), data.limit_enter_number - 1), row.labelFreeEnterCount.text);
		// Page 1 is the in-dungeon page, and it shows the entered dungeon's name.
		Assert.True(menu.pages[1].activeSelf);
		Assert.Equal(data.dungeon_name, menu.normalNameLabel.text);

		// The material-box count is read before the fight so the first-clear gift can be measured
		// as a difference.
		int boxes = Data.GetCountMaterialBox();
		ProgressDungeonClearPopup clear = FightToTheEnd(pm);
		ProgressDungeonClearBox[] prizes = clear.GetComponentsInChildren<ProgressDungeonClearBox>();
		// A first clear gives three prizes, and the gold prize shows normal_gift_min_1 through
		// NumberConverter.
		Assert.Equal(3, prizes.Length);   // the first-clear material boxes, the gold, the materials
		Assert.True(prizes[0].prizeObject.activeSelf);
		Assert.Equal(NumberConverter.Convert(data.normal_gift_min_1), prizes[1].countLabel.text);
		// The first-clear gift adds exactly firstclear_gift_value material boxes.
		Assert.Equal(boxes + data.firstclear_gift_value, Data.GetCountMaterialBox());
		Assert.InRange(Data.GetMaterialCount(1), data.normal_gift_min_2, data.normal_gift_max_2);
		Assert.Equal(1, Data.playInfo_CoreDungeon.GetClearCountDungeon(3));
		Assert.Equal(1, PlayerPrefs.GetInt("cur_play_event_dungeon_clear_0"));

		// OK: back to the main stage's block start; the cleared dungeon opens dungeon 4
		clear.closeButton.StandInClick();
		// Closing the clear popup leaves the dungeon: the index returns to 0 and the main stage
		// starts again at wave 51, not at the saved 60.
		Assert.Equal(0, pm.curDungeonIndex);
		Assert.Equal(51, pm.curWave);
		Assert.Equal(0, PlayerPrefs.GetInt("cur_play_dungeon_index"));
		Assert.True(menu.pages[0].activeSelf);
		// Clearing dungeon 3 unlocks dungeon 4, so the list now has two rows.
		Assert.Equal(2, Rows(menu).Length);
		Assert.True(StandInHost.RunUntil(() => SkipDialog(pm) || InBattle(pm), 10));
		Assert.Empty(StandInHost.Exceptions);
	}

	// A save where dungeon 3 was entered and cleared once.
	static void SaveClearedDungeon3()
	{
		// A single event-dungeon record in slot 0: dungeon 3, tried once, cleared once.
		PlayerPrefs.SetInt("cur_play_event_dungeon_count", 1);
		PlayerPrefs.SetInt("cur_play_event_dungeon_index_0", 3);
		PlayerPrefs.SetInt("cur_play_event_dungeon_try_0", 1);
		PlayerPrefs.SetInt("cur_play_event_dungeon_clear_0", 1);
	}


	[Fact]
	public void AClearedDungeonIsSweptWithAClearTicketAndWithoutOneTheTicketsAreOffered()
	{
		SaveClearedDungeon3();
		// One clear ticket, read back below with ObscuredPrefs.GetDouble.
		ObscuredPrefs.SetDouble("cur_has_ticket", 1);
		ProgressManager pm = Play(60);
		ProgressDungeonMenu menu = OpenDungeons(pm);
		// The row is picked by its index because more than one dungeon may be listed.
		ProgressDungeonInfo row = Rows(menu).Single(r => r.thisIndex == 3);
		xmlProgressDungeonData data = Data.FindDungeonData(3);
		double gold = Data.curHasGold, cubes = Data.curHasCube;
		int boxes = Data.GetCountMaterialBox();
		// The loaded data is changed in place: a third regular gift of type 3, min = max = 7,
		// makes the cube gain exact.
		data.normal_gift_type_3 = 3;   // a third regular gift: 7 cubes
		data.normal_gift_min_3 = data.normal_gift_max_3 = 7;

		row.buttonEnter.StandInClick();
		AskClearPopup ask = Popup<AskClearPopup>();
		Assert.True(ask.groupAutoClearButton.activeSelf);
		// The count label shows the single ticket held.
		Assert.Equal("1", ask.countLabel.text);
		ask.useClearButton.StandInClick();
		ProgressDungeonClearPopup clear = Popup<ProgressDungeonClearPopup>();
		// A sweep of a dungeon that has been cleared before gives no first-clear prize: three
		// boxes, gold + normal_gift_min_1, cubes + 7, and no new material boxes.
		Assert.Equal(3, clear.GetComponentsInChildren<ProgressDungeonClearBox>().Length);   // no first-clear prize again
		Assert.Equal(gold + data.normal_gift_min_1, Data.curHasGold);
		Assert.Equal(cubes + 7, Data.curHasCube);
		Assert.Equal(boxes, Data.GetCountMaterialBox());
		Assert.Equal(2, Data.playInfo_CoreDungeon.GetClearCountDungeon(3));
		// The default −1 would tell a missing key apart from a spent ticket (0).
		Assert.Equal(0, ObscuredPrefs.GetDouble("cur_has_ticket", -1));
		Assert.Equal("X 0", menu.ticketBox.countLabel.text);
		Assert.Equal(1, PlayerPrefs.GetInt("TodayDungeonInfo_Try0"));
		// A sweep fights nothing: the dungeon index stays 0, and StopAllGame holds the battle
		// until the clear popup is closed.
		Assert.Equal(0, pm.curDungeonIndex);   // no fight
		Assert.True(pm.StopAllGame);
		clear.closeButton.StandInClick();
		StandInHost.Step();
		Assert.Null(Popup<ProgressDungeonClearPopup>());
		Assert.False(pm.StopAllGame);

		// no ticket left: the sweep says so, and the ticket box offers tickets
		row.buttonEnter.StandInClick();
		// With no ticket left, the sweep shows a notice instead of a clear popup, and the clear
		// count stays at 2.
		Popup<AskClearPopup>().useClearButton.StandInClick();
		ProgressNonButtonPopup notice = Popup<ProgressNonButtonPopup>();
		Assert.Equal(Text(87), notice.titleLabel.text);
		Assert.Equal(Text(449), notice.descLabel.text);
		Assert.Equal(2, Data.playInfo_CoreDungeon.GetClearCountDungeon(3));
		menu.ticketBox.transform.Find("BuyButton").GetComponent<UIButton>().StandInClick();
		Assert.NotNull(Popup<BuyClearTicketPopup>());
		// All popups are shut so the next entry starts from a clean stack.
		ProgressPopupManager.instance.ClosePopupAll(true);

		// entering it instead saves its third try at once
		row.buttonEnter.StandInClick();
		Popup<AskClearPopup>().enterButton.StandInClick();
		Assert.Equal(3, pm.curDungeonIndex);
		// From the saved 1, the event try count reads 3 right after the click, before any fight
		// has run.
		Assert.Equal(3, PlayerPrefs.GetInt("cur_play_event_dungeon_try_0"));
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void WithTheDailyTriesUsedADungeonTakesAnExtraEntryForCrystalsAndARunningOneCanBeGivenUp()
	{
		// Today's record: one entry, for dungeon 3, with 3 tries already used.
		PlayerPrefs.SetInt("TodayDungeonCount", 1);
		PlayerPrefs.SetInt("TodayDungeonInfo_Index0", 3);
		PlayerPrefs.SetInt("TodayDungeonInfo_Try0", 3);
		ObscuredPrefs.SetDouble("cur_has_cash", 100);
		ProgressManager pm = Play(60);
		ProgressDungeonMenu menu = OpenDungeons(pm);
		ProgressDungeonInfo row = Assert.Single(Rows(menu));
		xmlProgressDungeonData data = Data.FindDungeonData(3);
		// With no free try left, the row's enter label shows a different text.
		Assert.Equal(Text(374), row.labelEnter.text);

		// no free try left today
		row.buttonEnter.StandInClick();
		// Which refusal text appears depends on Data.isOfflineMode; in both cases no ask popup
		// opens and nothing is entered.
		Assert.Equal(Text(Data.isOfflineMode ? 503 : 446), Popup<ProgressNonButtonPopup>().descLabel.text);
		Assert.Null(Popup<AskClearPopup>());
		Assert.Equal(0, pm.curDungeonIndex);
		ProgressPopupManager.instance.ClosePopup();
		// One step lets the closed notice go before the crystal button is tapped.
		StandInHost.Step();

		// the crystal entry
		GameObject cash = row.labelCashEnterPrice.transform.parent.gameObject;
		Assert.True(cash.activeInHierarchy);
		cash.GetComponent<UIButton>().StandInClick();
		Assert.Equal(3, pm.curDungeonIndex);
		// The entry costs need_cash_extra_enter from the 100 crystals, and the daily try count
		// goes from 3 to 4.
		Assert.Equal(100 - data.need_cash_extra_enter, Data.curHasCash);
		Assert.Equal(4, PlayerPrefs.GetInt("TodayDungeonInfo_Try0"));
		Assert.True(menu.pages[1].activeSelf);

		// give up: the retry popup's answer leaves for the main stage
		Assert.True(StandInHost.RunUntil(() => SkipDialog(pm) || InBattle(pm), 30));
		menu.pages[1].transform.Find("GiveUpButton").GetComponent<UIButton>().StandInClick();
		ProgressTwoButtonPopup retry = Popup<ProgressTwoButtonPopup>();
		// The give-up popup names the dungeon, and its yes button ends the run.
		Assert.Equal(string.Format(Text(188), data.dungeon_name), retry.descLabel.text);
		retry.yesButton.StandInClick();
		Assert.Equal(0, pm.curDungeonIndex);
		Assert.Equal(0, PlayerPrefs.GetInt("cur_play_dungeon_index"));
		Assert.True(menu.pages[0].activeSelf);
		// Giving up records no clear, and the main stage resumes at wave 51.
		Assert.Equal(0, Data.playInfo_CoreDungeon.GetClearCountDungeon(3));
		Assert.True(StandInHost.RunUntil(() => SkipDialog(pm) || InBattle(pm) && pm.curWave == 51, 20));
		Assert.Empty(StandInHost.Exceptions);
	}
}
