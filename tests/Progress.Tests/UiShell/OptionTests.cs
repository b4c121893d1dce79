using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// The options screen: its button grid, the sound/balloon/power-save/burn-in switches, mail and links, its info popups.
public class OptionTests : UiShellTest
{
	/// <summary>
	/// Grid buttons are named by two-digit codes and are reached by appending a code to this path.
	/// </summary>
	const string Grid = "UI Root/Option/Grid/";

	static ProgressOption OpenOptions(ProgressManager pm)
	{
		Tap("OptionButton");
		return pm.uiManager.optionMenu.GetComponent<ProgressOption>();
	}

	[Fact]
	public void SwitchesFlipSoundBalloonsPowerSaveAndBurnIn()
	{
		ProgressManager pm = StartGame();
		ProgressOption option = OpenOptions(pm);
		Assert.Equal(Text(94), option.title.text);
		// The default language shows ten buttons in this order. The Japanese test below expects
		// thirteen.
		Assert.Equal(new[] { "04", "05", "21", "03", "13", "14", "15", "16", "22", "20" }, option.buttons.Select(b => b.name));
		Assert.Equal(Text(99), option.buttons[0].buttonLabel.text);
		// Looks a button up by its code. Single throws if the code is missing or repeated.
		ProgressMainMenuButton Button(string name) => option.buttons.Single(b => b.name == name);

		Tap(Grid + "13");
		Assert.False(ProgressGlobalData.instance.bSoundOn);
		// The default passed is the opposite of the expected value, so the assert also fails if
		// the key was never written.
		Assert.False(ObscuredPrefs.GetBool("bSoundOn", true));
		Assert.Equal("Img_UI_Mainmenu_Sound02", Button("13").buttonChanger.sprite.spriteName);
		Tap(Grid + "13");
		Assert.True(ObscuredPrefs.GetBool("bSoundOn", false));
		Assert.Equal("Img_UI_Mainmenu_Sound", Button("13").buttonChanger.sprite.spriteName);

		Tap(Grid + "14");
		Assert.True(ProgressBalloonManager.instance.bPause);
		Assert.True(ObscuredPrefs.GetBool("balloon_is_pause", false));
		Assert.Equal("Img_UI_Mainmenu_Dialougue02", Button("14").buttonChanger.sprite.spriteName);

		// power save cycles 3 → 1 → 2 → 3 on a 720x1280 screen: height 1280, 640, 640 at 60, 24, 30 frames a second
		Tap(Grid + "15");
		// Mode 1 halves both sides and caps the rate at 24 frames a second, so 720x1280 becomes
		// 360x640.
		Assert.Equal(1, ProgressGlobalData.instance.batterySafeMode);
		Assert.Equal((360, 640, 24), (Screen.width, Screen.height, Application.targetFrameRate));
		// The saved step equals the mode number.
		Assert.Equal(1, ObscuredPrefs.GetInt("curQualityScreenStep", 0));
		Assert.Equal(Text(111), Button("15").buttonLabel.text);
		// The toast formats the new width and height into string 498 and shows at the raised
		// position 450.
		Assert.Equal(string.Format(Text(498), 360, 640), LastToast().labelDesc.text);
		Assert.Equal(450f, LastToast().transform.localPosition.y);
		Tap(Grid + "15");
		// Mode 2 keeps 360x640 but allows 30 frames a second.
		Assert.Equal((360, 640, 30), (Screen.width, Screen.height, Application.targetFrameRate));
		Assert.Equal(string.Format(Text(499), 360, 640), LastToast().labelDesc.text);
		Tap(Grid + "15");
		// Mode 3 restores the full 720x1280 at 60.
		Assert.Equal((720, 1280, 60), (Screen.width, Screen.height, Application.targetFrameRate));
		Assert.Equal(Text(113), Button("15").buttonLabel.text);

		// burn-in safe mode: the no-touch screen then covers the game and its text wanders
		Tap(Grid + "16");
		Assert.True(ProgressGlobalData.instance.BurninSafeMode);
		Assert.True(ObscuredPrefs.GetBool("burnin_safemode", false));
		Assert.Equal(Text(115), Button("16").buttonLabel.text);
		Tap("Close");
		Assert.False(pm.uiManager.optionMenu.activeSelf);
		pm.SetNoTouchMode();   // what a minute without a touch does
		pm.isNoTouchMode = true;
		// With burn-in safe mode on, no-touch mode shows the burn-in screen.
		Assert.True(pm.uiManager.objBurnin_Screen.activeSelf);
		StandInHost.RunSeconds(2f);
		Assert.Equal("00:01", pm.uiManager.labelNoTouchTime.text);   // updated once a second
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void ButtonsOpenTheInfoPopupsAndRecordTheMailAndLinks()
	{
		ProgressManager pm = StartGame();
		OpenOptions(pm);
		Tap(Grid + "03");
		// The default build opens the support mail at once, with a URL-encoded subject naming the
		// game and its version and with an empty body.
		Assert.Equal("mailto:help@developer.example?subject=%5bSimpleKnights%201.0.0.C%5d%20I%20Have%20a%20problem.&body=", StandInHost.OpenedUrls.Last());
		Tap("Facebook");
		Assert.Equal("https://www.facebook.com/example-game-page/", StandInHost.OpenedUrls.Last());
		Tap("Privacy");
		Assert.Equal("http://publisher.example/V4/privacypolicy/", StandInHost.OpenedUrls.Last());
		Tap(Grid + "21");   // the leaderboard, with no game service connected
		Assert.Equal(Text(482), LastToast().labelDesc.text);

		Tap(Grid + "04");
		MonsterBookPopup book = Popup<MonsterBookPopup>();
		Assert.Equal(Text(286), book.titleLabel.text);
		// The monster book has one slot for each monster record in the global data.
		Assert.Equal(ProgressGlobalData.instance.dbMonsters.Count, book.monsterSlotList.Count);
		Close(book);
		Tap(Grid + "05");
		StoryBookPopup story = Popup<StoryBookPopup>();
		Assert.Equal(Text(285), story.titleLabel.text);
		// The fourth tab's label formats chapter number 4 into string 325.
		Assert.Equal(string.Format(Text(325), 4), story.tab.GetItem(3).label.text);
		Close(story);
		Tap("StepRoll");
		SteprollPopup steproll = Popup<SteprollPopup>();
		Assert.Equal((Text(109), Text(125), Text(128)), (steproll.titleLabel.text, steproll.stepNameLabel.text, steproll.soundLabel.text));
		Close(steproll);
		Tap("CatSaveUs");
		CatsPopup cats = Popup<CatsPopup>();
		Assert.Equal(("100", Text(145)), (cats.textLines[2].text, cats.yesLabel.text));   // not installed: "install"
		Close(cats);
		Tap("Coupon");
		Assert.Equal((Text(116), Text(117)), (Popup<CouponPopup>().titleLabel.text, Popup<CouponPopup>().descLabel.text));
		Close(Popup<CouponPopup>());
		Tap("CouponTMon");
		// This coupon popup carries its event name and icon rather than a text id.
		Assert.Equal(("Tmon", "Img_UI_Mainmenu_Tmon"), (Popup<ytopCouponPopup>().eventName, Popup<ytopCouponPopup>().titleIcon.spriteName));
		Close(Popup<ytopCouponPopup>());
		Tap("Riyoukiyaku");
		Assert.Equal((Text(547), Text(548)), (Popup<ProgressOneButtonPopup>().titleLabel.text, Popup<ProgressOneButtonPopup>().descLabel.text));
		Close(Popup<ProgressOneButtonPopup>());
		Tap("Close");

		Tap("DailyButton");
		Assert.Equal((Text(525), Text(526)), (Popup<DailyQuestPopup>().titleLabel.text, Popup<DailyQuestPopup>().descLabel.text));
		Close(Popup<DailyQuestPopup>());
		Tap("InfoButton");
		TeamInfoPopup team = Popup<TeamInfoPopup>();
		Assert.Equal(Text(10), team.titleLabel.text);
		// The team popup's first level label shows the first hero's level as plain digits.
		Assert.Equal(ProgressGlobalData.instance.packetHeroList[0].level.ToString(), team.levelLabel[0].text);
		Close(team);
		// Once each popup is closed, no popup remains open.
		Assert.False(ProgressPopupManager.instance.bOpenedPopup);
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void JapaneseOptionsHaveThirteenButtonsAndAskBeforeTheMail()
	{
		// These prefs are written before StartGame, so the game reads them when it loads.
		ObscuredPrefs.SetBool("is_tutorial", false);   // a game past the tutorial (the options stay shut during it)
		ObscuredPrefs.SetInt("tutorial_page", 13);
		ProgressManager pm = StartGame(SystemLanguage.Japanese);
		ProgressOption option = OpenOptions(pm);
		// The Japanese grid adds three buttons, 06, 07 and 00, to the ten of the default grid.
		Assert.Equal(new[] { "04", "05", "21", "06", "07", "03", "13", "14", "15", "16", "00", "22", "20" }, option.buttons.Select(b => b.name));
		Assert.Equal("1.0.5.A", option.version.text);
		Assert.True(option.privacyButtons[0].activeSelf && !option.privacyButton.activeSelf);   // not Android

		Tap(Grid + "03");
		ProgressTwoButtonPopup ask = Popup<ProgressTwoButtonPopup>();
		// The question's title is string 98 with its line breaks removed.
		Assert.Equal(Text(98).Replace("\n", string.Empty), ask.titleLabel.text);
		// Nothing is opened until the player answers yes.
		Assert.Empty(StandInHost.OpenedUrls);
		ask.yesButton.StandInClick();
		// Yes opens mail to a different support address than the default build uses.
		Assert.StartsWith("mailto:support@publisher.example?subject=", StandInHost.OpenedUrls.Last());
		Assert.Empty(StandInHost.Exceptions);
	}
}
