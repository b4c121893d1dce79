/*
 * Drives the shop screens of the game scene with no server: saved prefs set the wallet and stage,
 * taps go through the real buttons, and ServerTime feeds the server's time answer straight into
 * the packet handler to move the day and phase that reset daily limits. Real-money rows go through
 * the in-app purchase client, which answers unpaid unless a test calls StandInAnswerPaid(true).
 * Dispose sets that back and clears the list of requested products, so tests do not see each
 * other's purchases. Each test checks the wallet, the saved prefs and the labels after a buy, then
 * that the host recorded no exception.
 */
using System.Linq;
using BestHTTP;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// The shop through the game scene: the main menu's shop tabs, the package icons, the popups they open; real-money rows
// go through the store stand-in (unpaid unless a test says otherwise), daily resets through the server's time answer.
public class ShopTests : GameTest
{

	public override void Dispose()
	{
		UM_InAppPurchaseManagerClient.StandInAnswerPaid(false);
		UM_InAppPurchaseManagerClient.Requested.Clear();
		base.Dispose();
	}

	// The game scene with a saved wallet and stage, run until it stands.
	static ProgressManager Play(double cash, int stage = 1)
	{
		// Both stage prefs get the same stage. RunSeconds(1) lets the scene's Start and its first
		// frames run before the test looks at the UI.
		ObscuredPrefs.SetDouble("cur_has_cash", cash);
		PlayerPrefs.SetInt("cur_play_dungeon_stage", stage);
		PlayerPrefs.SetInt("cur_Main_stage", stage);
		Program.RegisterScenes();
		StandInHost.LoadScene(GameScene.Name);
		StandInHost.RunSeconds(1f);
		return ProgressManager.instance;
	}

	/// <summary>
	/// Clicks the component's UIButton, then runs a frame so any popup it opens exists.
	/// </summary>
	static void Tap(Component c) { c.GetComponent<UIButton>().StandInClick(); StandInHost.Step(); }
	/// <summary>
	/// A main-menu tab by child index in its grid. Tapping the open tab again closes its page, as
	/// the gold test shows.
	/// </summary>
	static void Tab(int i) => Tap(ProgressManager.instance.uiManager.mainMenu.mainTab.grid.transform.GetChild(i));
	static T[] Boxes<T>() where T : Component => ProgressManager.instance.uiManager.mainMenu.shop.shopGrid.GetComponentsInChildren<T>();
	/// <summary>
	/// The last popup of type T found in the scene, or null when none is open.
	/// </summary>
	static T Top<T>() where T : ProgressNonButtonPopup => Object.FindObjectsOfType<T>().LastOrDefault();
	/// <summary>
	/// Text of the last toast found. Throws if there is none.
	/// </summary>
	static string Toast() => Object.FindObjectsOfType<ProgressToastMessageController>().Last().labelDesc.text;

	// The server's time answer, as the game gets it at start and at each phase.
	static void ServerTime(string date, int phase) =>
		Data.Recv(PID.PROGRESS_USER_GETTIME, HTTPRequestStates.Finished, $"{{\"date\":\"{date} {6 * phase:00}:00:00\",\"phase\":{phase}}}");

	[Fact]
	public void GoldForCrystalsFiveTimesAPhaseTheSixthRefusedAndTooFewCrystalsSendToTheShop()
	{
		ProgressManager pm = Play(270, 10);   // a saved boss stage resumes on the stage before it
		Assert.Equal(9, pm.curWave);
		// Phase 1 of the day sets five gold charges.
		ServerTime("2024-05-01", 1);
		Tab(11);
		ProgressShopBuyBox gold = Boxes<ProgressShopBuyBox>()[0];
		Assert.Equal(ProgressShopItemBox.ShopItemType.gold, gold.itemType);
		Assert.Equal(string.Format(Text(206), 5), gold.chargeLabel.text);

		double amount = ProgressFomulaManager.calculateGainGoldDestroyMonster(10, false) * 500;   // what the box shows
		Assert.Equal(NumberConverter.Convert(amount), gold.countLabel.text);
		// Five buys at 50 crystals each take the wallet from 270 to 20 and the charges from 5 to
		// 0.
		for (int i = 0; i < 5; i++)
		{
			Tap(gold.button);
			ProgressTwoButtonPopup ask = Top<ProgressTwoButtonPopup>();
			Assert.StartsWith(string.Format(Text(177), NumberConverter.Convert(amount)), ask.descLabel.text);
			double before = Data.curHasGold;
			ask.yesButton.StandInClick();
			// Compared to six decimal places because the amounts are doubles.
			Assert.Equal(amount, Data.curHasGold - before, 6);
			StandInHost.Step();
		}
		Assert.Equal(20, Data.curHasCash);
		Assert.Equal(0, ObscuredPrefs.GetInt("TodayRemainGoldCharge"));
		Assert.False(gold.button.isEnabled);
		Tap(gold.button);   // the sixth: nothing opens
		Assert.Null(Top<ProgressNonButtonPopup>());

		ServerTime("2024-05-01", 2);   // the next phase brings five charges back, but 20 crystals do not buy 50
		StandInHost.RunSeconds(1f);
		// The new phase re-enables the button with five charges, but 20 crystals are short of the
		// 50 a charge costs.
		Assert.True(gold.button.isEnabled);
		Assert.Equal(string.Format(Text(206), 5), gold.chargeLabel.text);
		Tap(gold.button);
		ProgressTwoButtonPopup notEnough = Top<ProgressTwoButtonPopup>();
		Assert.Equal(Text(175), notEnough.titleLabel.text);
		Tab(11);   // the page closes behind the popup
		Assert.Equal(-1, pm.uiManager.mainMenu.activePage);
		notEnough.yesButton.StandInClick();   // "go to the shop"
		// Yes on the not-enough popup opens main-menu page 5. No crystals were spent, and the five
		// charges remain.
		Assert.Equal(5, pm.uiManager.mainMenu.activePage);
		Assert.Equal(20, Data.curHasCash);
		Assert.Equal(5, Data.todayInfo.GetChargeCountGold());
		Assert.Empty(StandInHost.Exceptions);
	}

	/// <summary>
	/// The one box of type T with that shop index. Throws if there are none or several.
	/// </summary>
	static T Box<T>(int shopIndex) where T : ProgressShopItemBox => Boxes<T>().Single(b => b.thisIndex == shopIndex);

	[Fact]
	public void CrystalsAndPackagesForMoneyAreGrantedOnlyOnAPaidAnswerAndOnce()
	{
		ObscuredPrefs.SetBool("has_costume6", true);
		Play(0);
		Tab(11);
		Tap(Box<ProgressShopBuyBox>(3).button);   // 300 crystals + 9
		Top<ProgressTwoButtonPopup>().yesButton.StandInClick();
		StandInHost.RunFrames(5);
		// One product request went to the store. With no paid answer, nothing is credited.
		Assert.Equal(new[] { "progress_shop_03" }, UM_InAppPurchaseManagerClient.Requested);
		Assert.Equal(0, Data.curHasCash);   // the store did not answer "paid"

		UM_InAppPurchaseManagerClient.StandInAnswerPaid(true);
		Tap(Box<ProgressShopBuyBox>(3).button);
		Top<ProgressTwoButtonPopup>().yesButton.StandInClick();
		StandInHost.RunFrames(5);
		// After a paid answer the same box credits 309 and writes it to the saved prefs at once.
		Assert.Equal(309, Data.curHasCash);
		Assert.Equal(309, ObscuredPrefs.GetDouble("cur_has_cash"));

		// the package tab: the beginner packs (the list's last four) can be bought once
		Tap(ProgressManager.instance.uiManager.mainMenu.shop.transform.Find("PackageTab"));
		// Package-tab row order. The last four are the one-time beginner packs.
		Assert.Equal(new[] { 9, 10, 21, 22, 23, 11, 12, 13, 14 }, Boxes<ProgressShopBuyBox>().Select(b => b.thisIndex));
		Tap(Box<ProgressShopBuyBox>(11).button);
		Top<ProgressTwoButtonPopup>().yesButton.StandInClick();
		StandInHost.RunFrames(5);
		// Beginner pack 11 adds 200 crystals (309 to 509) and 50 nyanco, and sets is_only_one_0.
		Assert.Equal(509, Data.curHasCash);
		Assert.Equal(50, Data.curHasNyanco);
		Assert.True(ObscuredPrefs.GetBool("is_only_one_0"));
		// Tapping tab 11 twice closes and reopens the shop, so the package list is rebuilt without
		// pack 11.
		Tab(11); Tab(11);
		Tap(ProgressManager.instance.uiManager.mainMenu.shop.transform.Find("PackageTab"));
		Assert.DoesNotContain(Boxes<ProgressShopBuyBox>(), b => b.thisIndex == 11);

		// the party pack when Nemo already has the party dress: the others get theirs, his 500 crystals come back
		Tap(Box<ProgressShopBuyBox>(9).button);
		Top<ProgressTwoButtonPopup>().yesButton.StandInClick();
		StandInHost.RunFrames(5);
		Assert.All(Enumerable.Range(0, 4), job => Assert.True(Data.FindHeroPacket(job).bHasCostumeByPrefabID(5)));
		Assert.True(ObscuredPrefs.GetBool("has_costume406"));
		// The 500-crystal refund lands within the next second of running: 509 + 500 = 1009.
		StandInHost.RunSeconds(1f);
		Assert.Equal(1009, Data.curHasCash);
		Assert.Empty(StandInHost.Exceptions);
	}

	/// <summary>
	/// Taps a named HUD button, runs a frame for the popup's Start, and returns the top popup of
	/// type T.
	/// </summary>
	static T Popup<T>(string hudButton) where T : ProgressNonButtonPopup
	{
		Tap(ProgressManager.instance.uiManager.transform.Find(hudButton));
		StandInHost.Step();   // the popup's Start fills its boxes
		return Top<T>();
	}

	static void Close(ProgressOneButtonPopup popup) { popup.closeButton.StandInClick(); StandInHost.Step(); }

	[Fact]
	public void TheDailySpecialBoxAndTheLimitedPackageAreBoughtOnAPaidAnswerOnlyDailyAndOnce()
	{
		ProgressManager pm = Play(0);
		ServerTime("2024-05-01", 1);
		PackagePopup special = Popup<PackagePopup>("SpecialPackage");
		// Four daily boxes, showing 120, 240, 360 and 480 crystals.
		Assert.Equal(new[] { "120", "240", "360", "480" }, special.packageboxList.Select(b => b.crystalCountLabel.text));
		Tap(special.packageboxList[0].transform.Find("Buy"));
		StandInHost.RunFrames(5);
		Assert.Equal(0, Data.curHasCash);
		// Unpaid, so nothing is granted and the day's purchase flag for box 1 stays clear.
		Assert.False(Data.IsTodayBuyPackageBox(1));

		UM_InAppPurchaseManagerClient.StandInAnswerPaid(true);
		Tap(special.packageboxList[0].transform.Find("Buy"));   // 100 + 20 crystals, 50 nyanco, one item, 30 minutes of the premium buff
		StandInHost.RunFrames(5);
		Assert.Equal((120.0, 50.0, 1), (Data.curHasCash, Data.curHasNyanco, Data.packetShop.curHasItem[0]));
		// Buff 9 runs for 1800 seconds (30 minutes). The range allows for frames that have already
		// run.
		Assert.InRange(ProgressBuffManager.instance.GetRemainTime(9), 1790, 1800);
		Assert.True(ObscuredPrefs.GetBool("TodayBuyPackageItem_1"));
		Tap(special.packageboxList[0].transform.Find("Buy"));   // again today: refused before the store is asked
		Assert.Equal(Text(487), Toast());
		// Two store requests, the unpaid one and the paid one. The third tap never reached the
		// store.
		Assert.Equal(2, UM_InAppPurchaseManagerClient.Requested.Count);
		Close(special);
		// Reopened on the same day, the bought box shows string 490.
		Assert.Equal(Text(490), Popup<PackagePopup>("SpecialPackage").packageboxList[0].buyLabel.text);
		Close(Top<PackagePopup>());
		ServerTime("2024-05-02", 0);   // a new day opens it again
		// After the new-day answer the box shows string 65 again.
		Assert.Equal(Text(65), Popup<PackagePopup>("SpecialPackage").packageboxList[0].buyLabel.text);
		Close(Top<PackagePopup>());

		// the limited package: 10 material boxes, 100 nyanco, 5 items, 60 minutes of speed, 120 more of the premium buff; once
		LimitPackagePopup limited = Popup<LimitPackagePopup>("LimitPackage");
		Tap(limited.packageboxList[0].transform.Find("Buy"));
		StandInHost.RunFrames(5);
		// The limited package adds to the earlier grants: nyanco 50 + 100 = 150, items 1 + 5 = 6.
		Assert.Equal((10, 150.0, 6), (Data.GetCountMaterialBox(), Data.curHasNyanco, Data.packetShop.curHasItem[0]));
		// 3600 seconds of the speed buff, 60 minutes.
		Assert.Equal(3600, pm.timeScaleBuff.timeScaleBuffTime, 0);
		// The premium buff's remaining 1800 seconds plus 7200 makes 9000.
		Assert.InRange(ProgressBuffManager.instance.GetRemainTime(9), 8990, 9000);
		Assert.True(ObscuredPrefs.GetBool("BuyLimitPackageBox_1"));
		Close(limited);
		limited = Popup<LimitPackagePopup>("LimitPackage");
		// The bought row's button is disabled, and the second row's is still enabled.
		Assert.False(limited.packageboxList[0].GetComponentInChildren<UIButton>().isEnabled);
		Assert.Equal(Text(490), limited.packageboxList[0].buyLabel.text);
		Assert.True(limited.packageboxList[1].GetComponentInChildren<UIButton>().isEnabled);
		limited.packageboxList[0].OnClickBuy();   // the guard behind the disabled button
		StandInHost.RunFrames(5);
		// Still three store requests and ten boxes: the click guard returns before asking the
		// store.
		Assert.Equal(3, UM_InAppPurchaseManagerClient.Requested.Count);
		Assert.Equal(10, Data.GetCountMaterialBox());
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void AConsumableBoughtWithCrystalsRunsItsBuffWhenUsedAndItsCountDrops()
	{
		ProgressManager pm = Play(60);
		Tab(10);   // items
		// Six consumables, shop indices 15 to 20.
		Assert.Equal(new[] { 15, 16, 17, 18, 19, 20 }, Boxes<ProgressShopComsumeBox>().Select(b => b.thisIndex));
		ProgressShopComsumeBox speed = Box<ProgressShopComsumeBox>(15);   // attack speed x2 for 30 minutes, 50 crystals
		Tap(speed.transform.Find("Use"));   // none owned: nothing happens
		Assert.Equal(0, ProgressBuffManager.instance.GetRemainTime(4));

		Tap(speed.transform.Find("Buy"));
		Top<ProgressTwoButtonPopup>().yesButton.StandInClick();
		// 50 crystals spent (60 to 10). The count is saved under cur_has_consume_item_0, so shop
		// index 15 is item slot 0.
		Assert.Equal(10, Data.curHasCash);
		Assert.Equal("1", speed.countLabel.text);
		Assert.Equal(1, ObscuredPrefs.GetInt("cur_has_consume_item_0"));
		StandInHost.Step();
		Tap(speed.transform.Find("Buy"));   // 10 crystals are not enough
		Assert.Equal(Text(175), Top<ProgressTwoButtonPopup>().titleLabel.text);

		// Before use, the attack-speed multiplier from buff 0 is 1.
		Assert.Equal(1f, pm.GetPlayerAttackSpeed_ByBuff(0));
		Tap(speed.transform.Find("Use"));
		Assert.Equal("0", speed.countLabel.text);
		Assert.Equal(0, ObscuredPrefs.GetInt("cur_has_consume_item_0"));
		// Using the item doubles it and adds one buff icon, whose index 4 is the id the remaining
		// time is read under.
		Assert.Equal(2f, pm.GetPlayerAttackSpeed_ByBuff(0));
		ProgressBuffStateIconController icon = Assert.Single(pm.uiManager.parentBuffIcons.GetComponentsInChildren<ProgressBuffStateIconController>());
		Assert.Equal(4, icon.index);
		StandInHost.RunSeconds(2f);
		Assert.Equal($"{Text(292)}\n29:57", speed.useButtonLabel.text);
		// Two seconds after use, the label and the remaining time both show about two seconds gone
		// from 1800.
		Assert.InRange(ProgressBuffManager.instance.GetRemainTime(4), 1797, 1798.1);
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void WithNoVideoReadyTheFreeRewardIsGivenFromAPopupThenWaitsFifteenMinutes()
	{
		// Stage 5 feeds the gold reward formula below.
		ProgressManager pm = Play(0, 5);
		Tab(5);   // free crystals
		ProgressShopAdBox[] boxes = Boxes<ProgressShopAdBox>();
		// Ad boxes come as index 21 (crystals), then 20 (gold).
		Assert.Equal(new[] { 21, 20 }, boxes.Select(b => b.thisIndex));
		ProgressShopAdBox gold = boxes[1], crystals = boxes[0];
		// Free gold is the stage-5 monster gold times 60.
		double reward = ProgressFomulaManager.calculateGainGoldDestroyMonster(5) * 60;
		Assert.Equal(NumberConverter.Convert(reward), gold.countLabel.text);

		Tap(gold.transform.Find("View"));
		ProgressOneButtonPopup offer = Top<ProgressOneButtonPopup>();
		// With no video ready, the View tap opens a popup with string 529. Closing it grants the
		// reward.
		Assert.Equal(Text(529), offer.descLabel.text);
		double before = Data.curHasGold;
		offer.closeButton.StandInClick();
		Assert.Equal(reward, Data.curHasGold - before, 6);
		Assert.Equal(string.Format(Text(180), NumberConverter.Convert(reward)), Toast());
		Assert.Equal(900, ObscuredPrefs.GetFloat("movie_left_time"));   // the 15 minutes started with the tap
		StandInHost.Step();
		// After one frame the cooldown shows 14:59.
		Assert.Equal("14:59", gold.timeLabel.text);
		Assert.True(gold.timeLabel.gameObject.activeSelf);
		Tap(gold.transform.Find("View"));   // cooling down: nothing
		Assert.Null(Top<ProgressOneButtonPopup>());

		Tap(crystals.transform.Find("View"));   // AppLovin has no video either
		Top<ProgressOneButtonPopup>().closeButton.StandInClick();
		// The crystal box gives 10 crystals and starts its own 900-second timer under
		// movie_left_time2.
		Assert.Equal(10, Data.curHasCash);
		Assert.Equal(900, ObscuredPrefs.GetFloat("movie_left_time2"));
		// 91 frames of 10 seconds each, 910 in all, outlast the 900-second cooldown. The timer
		// then stops, and its label is hidden.
		StandInHost.RunFrames(91, 10f);
		Assert.False(Data.startMovieTime);
		Assert.False(gold.timeLabel.gameObject.activeSelf);
		Tap(gold.transform.Find("View"));   // ready again
		Assert.NotNull(Top<ProgressOneButtonPopup>());
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void TheMonthlyPackageGivesItsDailyRewardOnEachNewLoginDayWhileItLasts()
	{
		Play(0);
		MonthlyPackageManager monthly = Data.monthlyPackageManager;
		ServerTime("2024-05-01", 1);
		ProgressMonthPackageBox crystals = Popup<MonthPackagePopup>("MonthlyPackage").packageboxList[0];
		Assert.Equal(ProgressMonthPackageBox.BoxType.buy, crystals.type);
		Tap(crystals.button);
		StandInHost.RunFrames(5);
		// Unpaid: no crystals and no days of the monthly pack.
		Assert.Equal((0.0, 0), (Data.curHasCash, monthly.remainDateMonthlyCrystalPack));

		UM_InAppPurchaseManagerClient.StandInAnswerPaid(true);
		Tap(crystals.button);
		StandInHost.RunFrames(5);   // 600 at once, then 100 a day for 29 days
		Assert.Equal((600.0, 29), (Data.curHasCash, monthly.remainDateMonthlyCrystalPack));
		crystals = Top<MonthPackagePopup>().packageboxList[0];   // the popup opened again
		// On the purchase day the box is complete and waiting, with string 469. A tap gives
		// nothing more.
		Assert.Equal(ProgressMonthPackageBox.BoxType.completeAndWaitNextDay, crystals.type);
		Assert.Equal(Text(469), crystals.completeLabel.text);
		Tap(crystals.button);
		StandInHost.RunFrames(5);
		Assert.Equal(600, Data.curHasCash);
		// Requested holds only the paid request after the first, unpaid one, so the tap on the
		// waiting box asked nothing of the store.
		Assert.Single(UM_InAppPurchaseManagerClient.Requested.Skip(1));

		foreach (int day in new[] { 2, 30 })   // a login on the 2nd, the next on the 30th
		{
			ServerTime($"2024-05-{day:00}", 0);
			crystals = Popup<MonthPackagePopup>("MonthlyPackage").packageboxList[0];
			// Each new login day turns the box to recive with string 460, and a tap toasts 100
			// crystals.
			Assert.Equal(ProgressMonthPackageBox.BoxType.recive, crystals.type);
			Assert.Equal(Text(460), crystals.completeLabel.text);
			Tap(crystals.button);   // a login day's reward, whatever the gap before it
			Assert.Equal(string.Format(Text(495), 100), Toast());
			Close(Top<MonthPackagePopup>());
		}
		ServerTime("2024-05-31", 0);
		// 600 + 100 on the 2nd + 100 on the 30th = 800. The answer for the 31st ends the pack with
		// both counters at zero.
		Assert.Equal(800, Data.curHasCash);
		Assert.Equal((0, 0), (monthly.remainDateMonthlyCrystalPack, monthly.remainRewardMonthlyCrystal));   // over after the 30th day
		Assert.Equal(ProgressMonthPackageBox.BoxType.buy, Popup<MonthPackagePopup>("MonthlyPackage").packageboxList[0].type);
		Assert.Equal(0, ObscuredPrefs.GetInt("remainDateMonthlyCrystalPack"));
		Assert.Empty(StandInHost.Exceptions);
	}

	/// <summary>
	/// Opens the material popup, taps its Buy Box and returns the tiers of the buy popup that
	/// opens.
	/// </summary>
	static ProgressMaterialShopBox[] MaterialShop()
	{
		ProgressManager.instance.uiManager.OpenMaterialPopup();
		StandInHost.Step();
		Tap(Top<MaterialPopup>().transform.Find("Buy Box"));
		StandInHost.Step();
		return Top<MaterialBuyPopup>().GetComponentsInChildren<ProgressMaterialShopBox>();
	}

	[Fact]
	public void MaterialBoxesAreBoughtWithCrystalsOneATierADay()
	{
		Play(600);
		ServerTime("2024-05-01", 1);
		ProgressMaterialShopBox[] tiers = MaterialShop();
		// Tiers of 1, 10, 20 and 40 boxes.
		Assert.Equal(new[] { "1", "10", "20", "40" }, tiers.Select(t => t.labelCount.text));
		Tap(tiers[0]);
		// String 431 filled with 1 box for 50 crystals.
		Assert.Equal(string.Format(Text(431), 1, 50), Top<ProgressTwoButtonPopup>().descLabel.text);
		Top<ProgressTwoButtonPopup>().yesButton.StandInClick();
		// 600 - 50 = 550 crystals, one box.
		Assert.Equal((550.0, 1), (Data.curHasCash, Data.GetCountMaterialBox()));
		Assert.True(tiers[0].labelComplete.gameObject.activeSelf);
		Assert.NotEmpty(tiers[0].labelComplete.text);
		Assert.Equal("1", Top<MaterialBuyPopup>().labelCurrentRemainBox.text);
		StandInHost.Step();
		Tap(tiers[0]);   // this tier again today
		Assert.Equal(Text(432), Toast());
		Tap(tiers[1]);
		Top<ProgressTwoButtonPopup>().yesButton.StandInClick();
		// The 10 tier costs 500: 550 to 50 crystals, 1 + 10 = 11 boxes.
		Assert.Equal((50.0, 11), (Data.curHasCash, Data.GetCountMaterialBox()));
		StandInHost.Step();
		Tap(tiers[2]);   // 1000 crystals for 20: too few
		Assert.Equal(Text(350), Toast());
		// The day's purchase flag for tier 1 is saved.
		Assert.True(ObscuredPrefs.GetBool("Shop_BuyMaterialBox_1"));

		ProgressPopupManager.instance.ClosePopupAll(true);
		ServerTime("2024-05-02", 0);   // a new day
		tiers = MaterialShop();
		Assert.False(tiers[0].labelComplete.gameObject.activeSelf);
		Tap(tiers[0]);
		Top<ProgressTwoButtonPopup>().yesButton.StandInClick();
		// Tier 1 again at 50 crystals: 50 to 0, 12 boxes.
		Assert.Equal((0.0, 12), (Data.curHasCash, Data.GetCountMaterialBox()));
		Assert.Empty(StandInHost.Exceptions);
	}

	/// <summary>
	/// Through the option menu to the cross-promotion popup.
	/// </summary>
	static CatsPopup Cats(ProgressManager pm)
	{
		Tap(pm.uiManager.transform.Find("OptionButton"));
		Tap(pm.uiManager.optionMenu.transform.Find("CatSaveUs"));
		StandInHost.Step();
		return Top<CatsPopup>();
	}

	[Fact]
	public void TheCrossPromotionSendsToTheStoreAndItsRewardIsOneHundredCrystalsOnce()
	{
		StandInHost.Platform = RuntimePlatform.Android;
		ProgressManager pm = Play(0);
		CatsPopup cats = Cats(pm);
		Assert.Equal(Text(145), cats.yesLabel.text);   // the other game is not installed: "install"
		cats.yesButton.StandInClick();
		// Exactly one URL was opened, the store page of the other game.
		Assert.Equal("https://play.google.com/store/apps/details?id=com.ceo.zenrovex.catsaveus", Assert.Single(StandInHost.OpenedUrls));
		StandInHost.Step();

		// with it installed the yes button asks for the reward
		StandInHost.InstalledPackages.Add("com.ceo.zenrovex.catsaveus");
		// Two yes taps: the first pays and shows string 132, the second only shows 133.
		for (int i = 0; i < 2; i++)
		{
			cats = Cats(pm);
			Assert.Equal(Text(142), cats.yesLabel.text);
			cats.yesButton.StandInClick();
			ProgressNonButtonPopup answer = Top<ProgressNonButtonPopup>();
			Assert.Equal(Text(131), answer.titleLabel.text);
			Assert.StartsWith(Text(i == 0 ? 132 : 133), answer.descLabel.text);   // "paid", then "already paid"
			// The answer may be a one-button popup, whose close is tapped before everything is
			// closed.
			if (answer is ProgressOneButtonPopup ok) ok.closeButton.StandInClick();
			ProgressPopupManager.instance.ClosePopupAll(true);
			StandInHost.Step();
		}
		Assert.Equal(100, Data.curHasCash);
		// Only 100 crystals in all, and canRewardCats is now false. The default of true would
		// apply only if it were never set.
		Assert.False(ObscuredPrefs.GetBool("canRewardCats", true));
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void ClearTicketsAreBoughtInOnesFivesAndTensWithCrystalsAndOneSweepsAClearedDungeon()
	{
		PlayerPrefs.SetInt("cur_play_event_dungeon_count", 1);   // dungeon 3 (open from stage 50) entered and cleared once
		PlayerPrefs.SetInt("cur_play_event_dungeon_index_0", 3);
		PlayerPrefs.SetInt("cur_play_event_dungeon_try_0", 1);
		PlayerPrefs.SetInt("cur_play_event_dungeon_clear_0", 1);
		// Last main stage 59, with stage 60 in play.
		PlayerPrefs.SetInt("Lastest_Main_Stage", 59);
		ProgressManager pm = Play(380, 60);
		Tab(2);   // dungeons
		ProgressClearTicketBox ticketBox = pm.uiManager.mainMenu.dungeonMenu.ticketBox;
		Tap(ticketBox.transform.Find("BuyButton"));
		StandInHost.Step();
		ProgressBuyClearTicketBox[] boxes = Top<BuyClearTicketPopup>().grid.GetComponentsInChildren<ProgressBuyClearTicketBox>();
		// Ticket packs: 1 for 30, 5 for 120, 10 for 200.
		Assert.Equal(new[] { (1, "30"), (5, "120"), (10, "200") }, boxes.Select(b => (b.count, b.priceLabel.text)));
		foreach (ProgressBuyClearTicketBox box in boxes)
		{
			Tap(box.buyButton);
			Assert.Equal(string.Format(Text(455), box.count, box.priceLabel.text), Top<ProgressTwoButtonPopup>().descLabel.text);
			Top<ProgressTwoButtonPopup>().yesButton.StandInClick();
			StandInHost.Step();
		}
		// 380 - 30 - 120 - 200 = 30 crystals, 1 + 5 + 10 = 16 tickets, saved and shown as "X 16".
		Assert.Equal((30.0, 16.0), (Data.curHasCash, Data.curClearTicket));
		Assert.Equal(16, ObscuredPrefs.GetDouble("cur_has_ticket"));
		Assert.Equal("X 16", ticketBox.countLabel.text);
		Tap(boxes[1].buyButton);   // 120 for five: too few crystals
		Assert.Equal(Text(175), Top<ProgressTwoButtonPopup>().titleLabel.text);
		ProgressPopupManager.instance.ClosePopupAll(true);
		StandInHost.Step();

		ProgressDungeonInfo dungeon = pm.uiManager.mainMenu.dungeonMenu.GetComponentsInChildren<ProgressDungeonInfo>().Single(d => d.thisIndex == 3);
		Tap(dungeon.buttonEnter);
		// Entering dungeon 3 and using a clear ticket opens the clear popup at once: tickets go
		// from 16 to 15, and the dungeon's clear count from 1 to 2.
		Tap(Top<AskClearPopup>().useClearButton);
		Assert.NotNull(Top<ProgressDungeonClearPopup>());
		Assert.Equal(15, Data.curClearTicket);
		Assert.Equal("X 15", ticketBox.countLabel.text);
		Assert.Equal(2, Data.playInfo_CoreDungeon.GetClearCountDungeon(3));
		Assert.Empty(StandInHost.Exceptions);
	}
}
