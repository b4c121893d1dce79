/*
 * Runs the title scene in Japanese on Android against the local game server and checks what the
 * title does at start: the permission dialog, the version check, sign-in with log-in or join, and
 * loading a save. StartTitle loads the scene, waits for a user id or an open popup, then for every
 * pending answer, so each test begins with the start-up requests settled. Dispose sets the dialog
 * answer back to NO before the base disposal, so a YES given by one test does not carry into the
 * next.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The title's requests (jp, on an Android phone): the permission request, the version gate, sign-in and log-in or register.
public class TitleServerTests : ServerTest
{
	/// The title until the version check and the log-in it starts have had their answers.
	static ProgressTitleManager StartTitle()
	{
		StandInHost.SystemLanguage = SystemLanguage.Japanese;
		StandInHost.Platform = RuntimePlatform.Android;
		Program.RegisterScenes();
		StandInHost.LoadScene(TitleScene.Name);
		// Either condition ends the wait. The outdated-version test ends it with its popup.
		Until(() => ProgressUserAccountManager.instance.userid != null || ProgressPopupManager.instance.bOpenedPopup, "log-in or the store popup");
		Answered();
		return Object.FindObjectOfType<ProgressTitleManager>();
	}

	[Fact]
	public void JpTitleAsksForPermissionsSignsInAndLogsInOrRegistersThenGoesOn()
	{
		AndroidDialog.Shown.Clear();
		ProgressTitleManager title = StartTitle();
		// The permission dialog was shown once, with strings 214 and 215 joined by '|'.
		Assert.Equal(new[] { Text(214) + "|" + Text(215) }, AndroidDialog.Shown);	// asked; refused, the title goes on
		Assert.True(ProgressUserAccountManager.instance.bUsefulVersion);
		Assert.True(StandInHost.RunUntil(() => title.state == ProgressTitleManager.TitleState.eWaitExit, 10f));
		Assert.True(title.titleButtons.activeSelf);
		Assert.False(ProgressGlobalData.instance.isOfflineMode);
		ProgressUserAccountManager account = ProgressUserAccountManager.instance;
		Assert.Equal("user1", account.userid);
		Assert.True(account.googleLoginSuccess);
		// Order() sorts the keys before comparing, so arrival order does not matter: two user-info
		// requests, one join and one version request.
		Assert.Equal(new[] { "PROGRESS_USER_INFO", "PROGRESS_USER_INFO", "PROGRESS_USER_JOIN", "PROGRESS_USER_VERSION" }, server.Received.Select(r => r.Key).Order());
		// The joined account stores the signed-in player's id as its key, with platform 2.
		Assert.Equal((UM_GameServiceManager.LocalPlayerId, 2), (server.Users[0].userkey, server.Users[0].platform));

		// the next start finds the account: no second join
		StandInHost.Reset();
		StartTitle();
		Assert.Equal("user1", ProgressUserAccountManager.instance.userid);
		Assert.Equal(1, server.CountReceived("PROGRESS_USER_JOIN"));
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void OutdatedVersionOpensTheStorePopupThatCannotBeClosed()
	{
		// With playable_version at 72 the version check fails, as the false bUsefulVersion below
		// confirms.
		server.Data["playable_version"] = 72;
		ProgressTitleManager title = StartTitle();
		ProgressOneButtonPopup popup = Object.FindObjectOfType<ProgressOneButtonPopup>();
		Assert.Equal(ProgressStringSet.instance.GetString(250), popup.descLabel.text);
		// Eight seconds pass while the popup is up, and the title stays in eGameTitle.
		StandInHost.RunSeconds(8f);
		Assert.Equal(ProgressTitleManager.TitleState.eGameTitle, title.state);
		StandInHost.TapKey(KeyCode.Escape);	// the back key leaves it open
		StandInHost.RunFrames(3);
		Assert.True(ProgressPopupManager.instance.bOpenedPopup);
		Assert.False(title.titleButtons.activeSelf);
		Assert.False(ProgressUserAccountManager.instance.bUsefulVersion);

		popup.closeButton.StandInClick();	// its only button: to the store
		// The popup's button opens a store URL that contains the game's package id, then requests
		// that the app quit.
		Assert.Contains(StandInHost.OpenedUrls, u => u.Contains("com.madcatgames.nemoheroes.progress"));
		Assert.True(StandInHost.QuitRequested);
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void SavedFromTheOptionsWipedAndLoadedBackAtTheTitle()
	{
		ProgressManager pm = StartGame(tutorialDone: true);
		Answered();
		ProgressPopupManager.instance.ClosePopupAll(true);	// the attendance calendar
		// Gold, a pet and cubes spent on a random artifact summon: each is checked again after the
		// wipe and load.
		ProgressGlobalData.instance.ChangeGold(12345);
		ProgressGlobalData.instance.BuyPet(3);
		ProgressGlobalData.instance.ChangeCube(1000);
		int summoned = ProgressGlobalData.instance.oopartsManager.Summon_OopartsRandom();
		pm.uiManager.OpenOption();
		StandInHost.Step();
		// Option button index 0 saves to the server. The saved text holds the gold as a quoted
		// string.
		pm.uiManager.optionMenu.GetComponent<ProgressOption>().buttons.Find(b => b.thisIndex == 0).button.StandInClick();	// save
		Answered();
		Assert.Contains("\"cur_has_gold\":\"12345\"", server.Users[0].save);

		// Deleting all prefs and resetting the host leaves the server's copy as the only one.
		PlayerPrefs.DeleteAll();	// a wiped phone
		PlayerPrefs.Save();
		StandInHost.Reset();
		ProgressTitleManager title = StartTitle();
		Assert.True(StandInHost.RunUntil(() => title.state == ProgressTitleManager.TitleState.eWaitExit, 10f));
		// Before loading, the wiped game has no gold.
		Assert.Equal(0, ProgressGlobalData.instance.curHasGold);
		// The load confirmation dialog will be answered YES.
		AndroidDialog.Answer = AndroidDialogResult.YES;
		title.LoadGame();
		Until(() => StandInHost.ActiveScene != TitleScene.Name, "loaded: on to the game");
		Assert.True(StandInHost.RunUntil(() => StandInHost.ActiveScene == GameScene.Name, 10f));
		// The loaded save restores 12345 gold, pet 3 at level 1 and the summoned artifact.
		Assert.Equal(12345, ProgressGlobalData.instance.curHasGold);
		Assert.Equal(1, ProgressGlobalData.instance.FindPetLevel(3));
		Assert.Equal(1, ProgressGlobalData.instance.oopartsManager.FindOpartsPacket(summoned).level);	// a summoned artifact
		Assert.Empty(StandInHost.Exceptions);
	}

	public override void Dispose()
	{
		AndroidDialog.Answer = AndroidDialogResult.NO;
		base.Dispose();
	}

	[Fact]
	public void LoadWithoutASaveOrWithoutAnAnswerGivesTheTitleButtonsBack()
	{
		ProgressTitleManager title = StartTitle();
		Assert.True(StandInHost.RunUntil(() => title.state == ProgressTitleManager.TitleState.eWaitExit, 10f));
		AndroidDialog.Answer = AndroidDialogResult.YES;
		title.LoadGame();	// no title button offers it (TitleButtonBar.Set adds none)
		Until(() => title.state == ProgressTitleManager.TitleState.eLoading, "load confirmed");
		Assert.False(title.titleButtons.activeSelf);
		// With no save on the server the load fails, and the title goes back to eWaitExit with its
		// buttons shown.
		Until(() => title.state == ProgressTitleManager.TitleState.eWaitExit, "no save: load failed");
		Assert.True(title.titleButtons.activeSelf);

		server.Dispose();	// the server goes away: the failed request still reaches the save manager
		// Second attempt: the request fails with no server behind it, and the title still returns
		// to eWaitExit.
		title.LoadGame();
		Until(() => title.state == ProgressTitleManager.TitleState.eLoading, "load confirmed");
		Until(() => title.state == ProgressTitleManager.TitleState.eWaitExit, "no answer: load failed");
		Assert.True(title.titleButtons.activeSelf);
		Assert.Empty(StandInHost.Exceptions);
	}
}
