/*
 * Runs the game scene's battle extras and checks their effects in the hero data, the UI and the
 * saved prefs. Play seeds the stage and the clear record, loads the scene and waits for a live
 * wave. Restart quits (which writes the prefs), resets the host and plays again, so tests can
 * check what survives a restart. ServerTime feeds a time reply to Data.Recv as if the server had
 * answered, and offline gold and the daily buff limits are judged by that time. Tests that run
 * long set FrameTime higher, and each test ends with no logged exception.
 */
using System;
using System.Globalization;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// The battle's extras in the game scene: hero, company and pet skills, buffs, the game-speed buff, tap attack,
// the gold UFO, offline gold, the no-touch mode and the story dialogs.
public class ExtrasTests : GameTest
{
	/// <summary>
	/// A shortcut to the buff manager instance that the tests read buffs from.
	/// </summary>
	static ProgressBuffManager Buffs => ProgressBuffManager.instance;

	// The game scene on a saved main stage (clear record: the stage before, or `cleared`), run until its wave fights.
	static ProgressManager Play(int stage, int cleared = -1)
	{
		PlayerPrefs.SetInt("cur_play_dungeon_stage", stage);
		PlayerPrefs.SetInt("cur_Main_stage", stage);
		// A negative cleared (the default) means stage − 1, so Play(2, 250) stands on stage 2 with
		// 250 cleared.
		PlayerPrefs.SetInt("Lastest_Main_Stage", cleared < 0 ? stage - 1 : cleared);
		Program.RegisterScenes();
		StandInHost.LoadScene(GameScene.Name);
		ProgressManager pm = ProgressManager.instance;
		Assert.True(StandInHost.RunUntil(() => InBattle(pm), 30));
		// The extra step lets the wave's monsters start before the test acts.
		StandInHost.Step();   // the wave's monsters start
		return pm;
	}

	static bool InBattle(ProgressManager pm) =>
		pm.gameState == ProgressGameState.eBattle && pm.monsterManager.countMonster > 0 && pm.monsterManager.currentMonsterControllers[0].isAlive();

	/// <summary>
	/// Only the first countMonster controllers belong to the current wave.
	/// </summary>
	static ProgressMonsterController[] Monsters(ProgressManager pm) => pm.monsterManager.currentMonsterControllers.Take(pm.monsterManager.countMonster).ToArray();

	static ProgressGlobalSkillButtonController SkillButton(ProgressManager pm, int index) =>
		pm.parentGlobalSkillButtons.GetComponentsInChildren<ProgressGlobalSkillButtonController>().Single(b => b.index == index);

	/// <summary>
	/// Returns null when no icon has that index, which is how an expired buff is detected.
	/// </summary>
	static ProgressBuffStateIconController BuffIcon(ProgressManager pm, int index) =>
		pm.uiManager.parentBuffIcons.GetComponentsInChildren<ProgressBuffStateIconController>().SingleOrDefault(i => i.index == index);

	// A restart: quit (the prefs are written), then a new start of the game scene.
	static ProgressManager Restart(int stage, int cleared = -1)
	{
		Program.Quit();
		StandInHost.Reset();
		return Play(stage, cleared);
	}

	/// <summary>
	/// Gold for one monster killed on the given stage; offline and UFO payouts are multiples of
	/// this.
	/// </summary>
	static double Gold(int stage) => ProgressFomulaManager.calculateGainGoldDestroyMonster(stage, false);

	// The game server's answer to the time request.
	static void ServerTime(DateTime date) =>
		Data.Recv(PID.PROGRESS_USER_GETTIME, BestHTTP.HTTPRequestStates.Finished, "{\"date\":\"" + date.ToString("yyyy-MM-dd HH:mm:ss") + "\",\"phase\":1}");

	// A menu tab opens its page, or shuts it when open.
	static void Tab(ProgressManager pm, int tab)
	{
		pm.uiManager.mainMenu.mainTab.GetItem(tab).button.StandInClick();
		// 0.4 s lets the page open or shut before anything on it is tapped.
		StandInHost.RunSeconds(0.4f);
	}

	static void Use(ProgressShopComsumeBox item) => item.transform.Find("Use").GetComponent<UIButton>().StandInClick();

	// The speed buff's popup, as the store's row 33 opens it.
	static BuyTimeBuffPopup OpenSpeedPopup()
	{
		// Opened by popup name, the same way as store row 33 opens it; one step lets it set up its
		// buttons.
		var popup = (BuyTimeBuffPopup)ProgressPopupManager.instance.OpenPopup("Progress Buy Time Buff Popup", "", "", null, "");
		StandInHost.Step();
		return popup;
	}

	[Fact]
	public void ATappedReadySkillIsQueuedAndPlayedAndItsCooldownRestartsTheAutoSkillToggleFiresThemAll()
	{
		// A clear record of 250 unlocks what needs a high record, such as the auto-skill toggle
		// from stage 200.
		ProgressManager pm = Play(2, 250);
		ProgressPlayerController lancer = pm.playerCharacters[1];
		ProgressPlayerSkillIconController icon = lancer.skillIcons[1];
		Assert.True(icon.IsReadySkill());

		icon.GetComponent<UIButton>().StandInClick();
		// A ready skill tapped is queued (objReserved shows) until the hero starts it.
		Assert.True(icon.objReserved.activeSelf);
		Assert.True(StandInHost.RunUntil(() => lancer.state == progressPlayerState.skills, 10));
		Assert.False(icon.IsReadySkill());
		// Right after the cast, the cooldown is within 0.1 s of its maximum.
		Assert.InRange(icon.GetCooltime(), icon.maxCooltime - 0.1f, icon.maxCooltime);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<AutoDestroy>(), a => a.transform.parent == pm.uiManager.transform);   // the cut-in
		icon.GetComponent<UIButton>().StandInClick();                         // cooling down: not queued
		Assert.False(icon.objReserved.activeSelf);

		// with a decimal comma the time lines still read with points: Nemo's skill shakes the camera 0.3 s, not 3 s
		ProgressPlayerController nemo = pm.playerCharacters[0];
		ProgressMainCamera cam = Camera.main.GetComponent<ProgressMainCamera>();
		StandInHost.RunSeconds(3f);   // the lancer's foes have landed
		// The culture is changed only inside try, and finally restores it so other tests keep the
		// culture they started with.
		CultureInfo culture = CultureInfo.CurrentCulture;
		try
		{
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			nemo.skillIcons[0].GetComponent<UIButton>().StandInClick();
			Assert.True(StandInHost.RunUntil(() => nemo.state == progressPlayerState.skills, 10));
			float shaken = 0;   // how long the camera stands off its place in the next 2 s
			// Adds each frame's time while the camera stands more than 1e-4 from target +
			// ingDirection × distance; the condition returns false, so all 2 s are watched.
			StandInHost.RunUntil(() => { if (Vector3.Distance(cam.target.position + cam.ingDirection * cam.distance, cam.transform.position) > 1e-4f) shaken += StandInHost.FrameTime; return false; }, 2f);
			// 0.1–1 s accepts a 0.3 s shake and rejects 3 s, which is what a comma-parsed "0.3"
			// would give.
			Assert.InRange(shaken, 0.1f, 1f);
		}
		finally { CultureInfo.CurrentCulture = culture; }

		Tab(pm, ProgressMainMenu.CHARACTER);   // the hero page's auto-skill toggle (from clear stage 200)
		Program.FindButton("AutoSkill").StandInClick();
		Tab(pm, ProgressMainMenu.CHARACTER);
		// Toggled on the hero page, the auto skill fires every skill until none is ready.
		Assert.True(pm.isToggleAutoSkill);
		ProgressPlayerSkillIconController[] icons = pm.playerCharacters.SelectMany(p => p.skillIcons).ToArray();
		Assert.True(StandInHost.RunUntil(() => icons.All(i => !i.IsReadySkill()), 20));
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void CompanySkillsAndTheSummonedPetsSkillStrikeOrBuffFromTheirButtonsAndShowTheirCooldown()
	{
		// Company skills 0–2 at level 1 and pet 2 summoned give buttons 1, 2, 3 and 5.
		for (int i = 0; i < 3; i++) PlayerPrefs.SetInt("cur_globalskill_lv_" + i, 1);
		PlayerPrefs.SetInt("pet2_level", 1);
		PlayerPrefs.SetInt("cur_summoned_pet", 2);
		ProgressManager pm = Play(2);
		Assert.Equal(new[] { 1, 2, 3, 5 }, pm.parentGlobalSkillButtons.GetComponentsInChildren<ProgressGlobalSkillButtonController>().Select(b => b.index).OrderBy(i => i));

		// 1: lightning, 30/30/40 % of 10x the party's attack on every monster within 1.5 s
		double damage = pm.totalHeroAttack * pm.GetPowerCompanySkill_1();
		ProgressMonsterController[] monsters = Monsters(pm);
		// Each monster gets 100× one hit's damage, so none dies and the loss can be measured.
		foreach (ProgressMonsterController m in monsters) m.curHP = m.maxHP = damage * 100;   // a tough wave
		SkillButton(pm, 1).GetComponent<UIButton>().StandInClick();
		StandInHost.RunSeconds(1.6f);
		// After 1.6 s, each monster has lost between 0.9 and 1.3 times the expected damage.
		Assert.All(monsters, m => Assert.InRange(damage * 100 - m.curHP, damage * 0.9, damage * 1.3));

		// 2, 3: critical and skill buffs for active_time; 5: the owl's skill, buff 9 + pet 2 for its activatedtime
		foreach (int i in new[] { 2, 3, 5 }) SkillButton(pm, i).GetComponent<UIButton>().StandInClick();
		StandInHost.RunFrames(2);
		Assert.InRange(Buffs.GetRemainTime(2), 29, 30);
		Assert.InRange(Buffs.GetRemainTime(3), 29, 30);
		// Buff 11 is the owl's, buff 9 + pet 2 as the note above says, and it lasts about 30 s
		// like the others.
		Assert.InRange(Buffs.GetRemainTime(11), 29, 30);
		Assert.True(pm.GetCompanySkill_CriticalRate() > 1);
		Assert.Equal("Img_UI_Buff_Critical", BuffIcon(pm, 2).sprite_Main.spriteName);

		// Cooldowns show as mm:ss counting down, already a few seconds in.
		Assert.Equal("09:58", SkillButton(pm, 1).label_RemainTime.text);   // 10 minutes
		Assert.Equal("14:59", SkillButton(pm, 2).label_RemainTime.text);
		Assert.Equal("19:59", SkillButton(pm, 3).label_RemainTime.text);
		Assert.Equal("04:59", SkillButton(pm, 5).label_RemainTime.text);   // the pet skill's 300 s
		float cool = SkillButton(pm, 2).GetCooltime();
		SkillButton(pm, 2).GetComponent<UIButton>().StandInClick();        // cooling down: nothing
		// Tapping a skill that is cooling down changes neither its cooldown nor its buff.
		Assert.Equal(cool, SkillButton(pm, 2).GetCooltime());
		Assert.InRange(Buffs.GetRemainTime(2), 29, 30);

		StandInHost.RunSeconds(30f);   // the buffs run out; their icons go
		Assert.Equal(0, Buffs.GetRemainTime(2));
		Assert.Null(BuffIcon(pm, 2));
		Assert.Equal(1, pm.GetCompanySkill_CriticalRate());
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void ATapWithTheTapPetHitsTheFirstLiveMonsterAndCountsWithoutAPetATapDoesNothing()
	{
		ProgressManager pm = Play(2);
		ProgressMonsterController first = Monsters(pm)[0];
		double hp = first.curHP;
		StandInHost.Tap(new Vector2(300, 600));
		StandInHost.RunFrames(3);
		Assert.Equal(hp, first.curHP);
		// Without a pet, a tap deals no damage and is not counted.
		Assert.Equal(0, Data.playingInfomation.totalTabCount);

		PlayerPrefs.SetInt("pet1_level", 1);
		PlayerPrefs.SetInt("cur_summoned_pet", 1);
		pm = Restart(2);
		// Level-1 corgi: 10% of the party's attack per tap.
		double tap = pm.totalHeroAttack * 0.1;   // the corgi's passive: 10 % of the party's attack at level 1
		Assert.Equal(tap, pm.tapAttack_PerOne, 6);
		// With the first monster at 0 HP, the tap goes to the next live one.
		Monsters(pm)[0].curHP = 0;               // the first monster is down: the tap goes to the next
		first = Monsters(pm)[1];
		hp = first.curHP;
		StandInHost.Tap(new Vector2(300, 600));
		StandInHost.Step();
		// Up to 2.2× allows a double critical on top of the ±10% spread.
		Assert.InRange(hp - first.curHP, tap * 0.9, tap * 2.2);   // ±10 %, or a double critical
		Assert.Equal(1, Data.playingInfomation.totalTabCount);
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void TheGoldUFOFliesInAfter90SecondsAndTenTapsOnItPayGoldByItsSpeed()
	{
		ProgressManager pm = Play(11);
		// 0.1 s frames let 88 s run in fewer frames.
		StandInHost.FrameTime = 0.1f;
		ProgressUFOGiftController ufo = pm.giftControllerGold;
		StandInHost.RunSeconds(88f);
		Assert.False(ufo.gameObject.activeSelf);
		Assert.True(StandInHost.RunUntil(() => ufo.gameObject.activeSelf, 3));

		double gold = Data.curHasGold;
		// The reward is one kill's gold times 15, 20 or 30 for speedType 1, 2 or 3; at speedType 2
		// it is 20 × Gold(stage).
		double expected = Gold(Data.playInfo_CoreDungeon.curMainStage) * new[] { 15, 20, 30 }[ufo.speedType - 1];
		// Nine taps pay nothing and leave a tenth of the gauge; the tenth tap pays and hides the
		// UFO.
		for (int i = 0; i < 9; i++) ufo.GetComponent<UIButton>().StandInClick();
		Assert.Equal(gold, Data.curHasGold);
		Assert.Equal(0.1f, ufo.sliderHPGauge.value, 3);
		ufo.GetComponent<UIButton>().StandInClick();
		Assert.Equal(gold + expected, Data.curHasGold, 6);
		Assert.False(ufo.gameObject.activeSelf);
		Assert.True(StandInHost.RunUntil(() => ufo.gameObject.activeSelf, 91));   // the next within 60-90 s
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void MoreThanFiveMinutesAwayPaysOfflineGoldWithAToastFiveMinutesOrLessPaysNothing()
	{
		DateTime quit = new DateTime(2024, 5, 1, 10, 0, 0);
		ProgressManager pm = Play(5);
		ServerTime(quit);
		// Saves the current server time as the quit time.
		Data.SaveCurrentTime();   // what quitting through the quit popup saves

		pm = Restart(5);
		double gold = Data.curHasGold;
		ServerTime(quit.AddHours(1));
		// One hour away pays 60 minutes × 2 × Gold(5), which is the 120 × Gold(5) in the toast.
		Assert.Equal(gold + Gold(5) * 60 * 2, Data.curHasGold, 6);
		Assert.Contains("Offline Earnings\nYou earned " + NumberConverter.Convert(Gold(5) * 120) + " gold while away.",
			UnityEngine.Object.FindObjectsOfType<ProgressToastMessageController>().Select(t => t.labelDesc.text));

		Data.SaveCurrentTime();
		gold = Data.curHasGold;
		// Exactly 300 s since the last save is not more than five minutes, so nothing is paid.
		ServerTime(quit.AddHours(1).AddSeconds(300));
		Assert.Equal(gold, Data.curHasGold);

		StandInHost.Platform = RuntimePlatform.IPhonePlayer;	// iOS saves the time when the game goes to the background
		// On iPhone, pausing saves the time; the server time that then arrives after resuming pays
		// nothing.
		StandInHost.SendToAll("OnApplicationPause", true);
		StandInHost.SendToAll("OnApplicationPause", false);
		ServerTime(quit.AddHours(2));	// back and played on: nothing is paid for it
		Assert.Equal(gold, Data.curHasGold);
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void FiveUntouchedMinutesStartTheNoTouchModeWithFivePercentMoreAttackAndHPATouchEndsIt()
	{
		ProgressManager pm = Play(11);
		StandInHost.FrameTime = 0.1f;
		ProgressHeroPacket hero = Data.FindHeroPacket(0);
		double attack = hero.finalAttackPower, hp = hero.finalHP;
		// 0.1 s frames cover 298 s and the mode has not started yet; it must start within the next
		// 3 s.
		StandInHost.RunSeconds(298f);
		Assert.False(pm.isNoTouchMode);
		Assert.True(StandInHost.RunUntil(() => pm.isNoTouchMode, 3));
		// No-touch mode multiplies attack and HP by 1.05.
		Assert.Equal(attack * 1.05, hero.finalAttackPower, 6);
		Assert.Equal(hp * 1.05, hero.finalHP, 6);
		Assert.True(pm.uiManager.objNoTouchModeObj.activeSelf);
		Assert.Equal("+05%", pm.uiManager.labelNoTouchAtk.text);
		Assert.Equal("+05%", pm.uiManager.labelNoTouchHP.text);

		StandInHost.Tap(new Vector2(300, 600));
		StandInHost.RunFrames(2);
		Assert.False(pm.isNoTouchMode);
		Assert.False(pm.uiManager.objNoTouchModeObj.activeSelf);
		// The labels go inactive in the hierarchy together with the mode's object.
		Assert.False(pm.uiManager.labelNoTouchAtk.gameObject.activeInHierarchy);   // the mode's labels go with it
		Assert.Equal(attack, hero.finalAttackPower, 6);
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void AStageScriptStopsTheBattleForItsDialogWhichGoesOnAfterItAndIsSavedAsRead()
	{
		PlayerPrefs.SetInt("cur_play_dungeon_stage", 1);
		// No clear record is set, so stage 1's opening script runs.
		PlayerPrefs.SetInt("cur_Main_stage", 1);
		Program.RegisterScenes();
		StandInHost.LoadScene(GameScene.Name);
		ProgressManager pm = ProgressManager.instance;
		ProgressDialogManager dialog = pm.dialogManager;
		Assert.True(StandInHost.RunUntil(() => dialog.objDialogBox.activeSelf, 10));
		// While a dialog shows, the game state is eDialog and the battle waits.
		Assert.Equal(ProgressGameState.eDialog, pm.gameState);
		Assert.Equal("In a small town, four friends open a monster-hunting company.", dialog.labelDesc.text);

		UIButton next = dialog.objDialogBox.GetComponent<UIButton>();
		// Each tap on the box moves to the next line; two taps reach the first spoken line.
		next.StandInClick();
		next.StandInClick();
		Assert.Equal("Tucker", dialog.labelName.text);
		Assert.Equal("Img_Portrait_Tucker", dialog.spritePortraitRight.spriteName);
		Assert.True(dialog.emotionRight.EmotionList[(int)ProgressEmotion.Exclamation - 1].activeSelf);
		StandInHost.RunSeconds(2f);
		Assert.Equal(ProgressGameState.eDialog, pm.gameState);   // the battle waits
		next.StandInClick();
		next.StandInClick();
		Assert.False(dialog.isActiveDialog());
		Assert.True(StandInHost.RunUntil(() => InBattle(pm), 10));
		// The read script ids are saved as a string, here only "1".
		Assert.Equal("1", PlayerPrefs.GetString("read_main_script_ids"));   // for the story book (StoryBookTests)
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void ConsumableBuffsDoubleAttackSpeedHPAttackAndGoldLevelUpByThemselvesShowTheirIconsAndLastOverARestart()
	{
		// One of each of the six consumables.
		for (int i = 0; i < 6; i++) ObscuredPrefs.SetInt("cur_has_consume_item_" + i, 1);
		ProgressManager pm = Play(2);
		ProgressHeroPacket hero = Data.FindHeroPacket(0);
		double attack = hero.finalAttackPower, hp = hero.finalHP;
		Tab(pm, ProgressMainMenu.ITEM);
		ProgressShopComsumeBox[] items = pm.uiManager.mainMenu.shop.GetComponentsInChildren<ProgressShopComsumeBox>().OrderBy(b => b.thisIndex).ToArray();
		Assert.Equal(6, items.Length);
		// Items 0, 2, 3 and 4 start buffs 4, 6, 7 and 8.
		foreach (int item in new[] { 0, 2, 3, 4 }) Use(items[item]);   // attack speed, HP, attack, rewards: buffs 4, 6, 7, 8
		Assert.Equal("0", items[0].countLabel.text);
		Assert.Equal(0, ObscuredPrefs.GetInt("cur_has_consume_item_0"));
		StandInHost.Step();
		// A used buff's button shows Active and the time left, starting from 30 minutes.
		Assert.Equal("Active\n29:59", items[0].useButtonLabel.text);
		Assert.Equal(2f, pm.GetPlayerAttackSpeed_ByBuff(0));
		Assert.Equal(attack * 2, hero.finalAttackPower, 6);
		Assert.Equal(hp * 2, hero.finalHP, 6);
		double gold = Data.curHasGold;
		int killed = pm.monsterManager.countMonster;
		for (int i = 0; i < killed; i++)
			pm.HitMonsterAtTarget(0, ProgressAttackType.NearOne, ProgressAttackAttribute.Physical, i, 1e30, false, false);
		// With the gold buff, each kill pays twice Gold(2).
		Assert.Equal(gold + killed * Gold(2) * 2, Data.curHasGold, 6);

		Data.ChangeGold(1e6);
		int level = hero.level;
		Use(items[1]);   // auto level-up: the heroes level up by themselves while the battle goes on
		// Auto level-up spends the 1e6 gold on levels while the wave is fought.
		Assert.True(StandInHost.RunUntil(() => InBattle(pm) && hero.level > level, 15));
		Assert.True(Data.curHasGold < 1e6);
		Assert.Equal(new[] { "Img_UI_Buff_AttackSpeed", "Img_UI_Buff_AutoLevelUp", "Img_UI_Buff_HPUp", "Img_UI_Buff_PowerUp", "Img_UI_Buff_GoldUp" },
			new[] { 4, 5, 6, 7, 8 }.Select(b => BuffIcon(pm, b).sprite_Main.spriteName));
		Assert.Equal((float)Buffs.GetRemainTime(8), BuffIcon(pm, 8).curTime, 1);
		Assert.True(BuffIcon(pm, 8).progress.value < 1);

		double left = Buffs.GetRemainTime(8);   // saved with the stage
		pm = Restart(3);
		// The remaining time is saved, so after a restart it is back within −1 to +20 s of its
		// value before.
		Assert.InRange(Buffs.GetRemainTime(8), left - 1, left + 20);
		Assert.Equal(5, pm.uiManager.parentBuffIcons.GetComponentsInChildren<ProgressBuffStateIconController>().Length);
		Assert.Equal(2f, pm.GetPlayerAttackSpeed_ByBuff(0));

		Tab(pm, ProgressMainMenu.ITEM);
		// Item 20 starts buff 16, the auto-skill buff.
		Use(pm.uiManager.mainMenu.shop.GetComponentsInChildren<ProgressShopComsumeBox>().Single(b => b.thisIndex == 20));   // auto skill: buff 16
		Assert.True(Buffs.GetRemainTime(16) > 0);
		// The second Tab call shuts the page; the heroes then use their skills without taps.
		Tab(pm, ProgressMainMenu.ITEM);     // the page shut, the heroes use their skills by themselves
		ProgressPlayerSkillIconController[] icons = pm.playerCharacters.SelectMany(p => p.skillIcons).ToArray();
		Assert.True(StandInHost.RunUntil(() => icons.All(i => !i.IsReadySkill()), 20));
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void TheSpeedBuffIsBoughtForCrystalsOnceADayEachAndRunsTheGameAtOneAndAHalfSpeedWhileItLasts()
	{
		ObscuredPrefs.SetDouble("cur_has_cash", 2800);
		ProgressManager pm = Play(2);
		// The server time sets today's date for the once-a-day purchase check.
		ServerTime(new DateTime(2024, 5, 1, 10, 0, 0));
		Assert.Equal(1f, Time.timeScale);
		Tab(pm, ProgressMainMenu.SHOP);    // the store's row 33 shows its text and opens the popup
		ProgressShopAdBox row = pm.uiManager.mainMenu.shop.GetComponentsInChildren<ProgressShopAdBox>().Single(b => b.thisIndex == 33);
		Assert.Equal(Data.FindShopItem(33).desc, row.descLabel.text);
		row.transform.Find("Buy").GetComponent<UIButton>().StandInClick();
		BuyTimeBuffPopup popup = Popup<BuyTimeBuffPopup>();
		StandInHost.Step();
		Assert.True(popup.buttons[0].isEnabled);

		popup.buttons[0].StandInClick();   // 30 minutes for 350
		UnityEngine.Object.FindObjectOfType<ProgressTwoButtonPopup>().yesButton.StandInClick();
		// 2800 − 350 leaves 2450; the 30-minute option goes off for the day while the other stays
		// on.
		Assert.Equal(2450, Data.curHasCash);
		Assert.False(popup.buttons[0].isEnabled);
		Assert.True(popup.buttons[1].isEnabled);
		Assert.True(ObscuredPrefs.GetBool("buyTimeBuff_1"));
		// The purchase day is saved as yyyy-MM-dd, and the game runs at 1.5× from the next step.
		Assert.Equal("2024-05-01", ObscuredPrefs.GetString("buyTimeScaleDate"));
		StandInHost.Step();
		Assert.Equal(1.5f, Time.timeScale);

		pm = Restart(2);                   // kept over a restart; bought today: off until the next day
		Assert.Equal(1.5f, Time.timeScale);
		Assert.False(OpenSpeedPopup().buttons[0].isEnabled);
		StandInHost.FrameTime = 1f;
		// 1 s frames run past the 30 minutes until timeScale is back at 1 and the buff is off.
		Assert.True(StandInHost.RunUntil(() => Time.timeScale == 1f, 30 * 60 + 5));
		Assert.False(pm.timeScaleBuff.isTimeScaleBuffOn);

		// A reply dated the next day turns the 30-minute option back on.
		ServerTime(new DateTime(2024, 5, 2, 10, 0, 0));
		popup = OpenSpeedPopup();
		Assert.True(popup.buttons[0].isEnabled);
		popup.buttons[1].StandInClick();   // 900 minutes for 2400
		UnityEngine.Object.FindObjectsOfType<ProgressTwoButtonPopup>().Last().yesButton.StandInClick();
		// 2450 − 2400 leaves 50; the 900-minute buff sets 54000 s.
		Assert.Equal(50, Data.curHasCash);
		Assert.False(popup.buttons[1].isEnabled);
		Assert.Equal(900 * 60, pm.timeScaleBuff.timeScaleBuffTime);
		StandInHost.Step();
		Assert.Equal(1.5f, Time.timeScale);

		popup.buttons[0].StandInClick();   // 50 crystals left: the shop is offered instead
		// With 50 crystals, buying opens the not-enough popup and no crystals are taken.
		Assert.Equal("Not Enough Crystals", UnityEngine.Object.FindObjectsOfType<ProgressTwoButtonPopup>().Last().titleLabel.text);
		Assert.Equal(50, Data.curHasCash);
		Assert.Empty(StandInHost.Exceptions);
	}
}
