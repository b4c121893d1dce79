using System.Linq;
using UnityEngine;
using Xunit;

// The title's requests (jp): the version gate, log-in or register.
public class TitleServerTests : ServerTest
{
	static ProgressTitleManager StartTitle()
	{
		StandInHost.SystemLanguage = SystemLanguage.Japanese;
		Program.RegisterScenes();
		StandInHost.LoadScene(TitleScene.Name);
		Answered();	// the version check
		return Object.FindObjectOfType<ProgressTitleManager>();
	}

	[Fact]
	public void JpTitleWithACurrentVersionLogsInOrRegistersThenGoesOn()
	{
		ProgressTitleManager title = StartTitle();
		Assert.True(ProgressUserAccountManager.instance.bUsefulVersion);
		ProgressUserAccountManager account = LogIn();
		Assert.True(StandInHost.RunUntil(() => title.state == ProgressTitleManager.TitleState.eWaitExit, 10f));
		Assert.True(title.titleButtons.activeSelf);
		Assert.False(ProgressGlobalData.instance.isOfflineMode);
		Assert.Equal("user1", account.userid);
		Assert.Equal(new[] { "PROGRESS_USER_VERSION", "PROGRESS_USER_INFO", "PROGRESS_USER_JOIN", "PROGRESS_USER_INFO" }, server.Received.Select(r => r.Key));

		// the next start finds the account: no second join
		StandInHost.Reset();
		StartTitle();
		Assert.Equal("user1", LogIn().userid);
		Assert.Equal(1, server.CountReceived("PROGRESS_USER_JOIN"));
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void OutdatedVersionOpensTheStorePopupThatCannotBeClosed()
	{
		server.Data["playable_version"] = 72;
		ProgressTitleManager title = StartTitle();
		ProgressOneButtonPopup popup = Object.FindObjectOfType<ProgressOneButtonPopup>();
		Assert.Equal(ProgressStringSet.instance.GetString(250), popup.descLabel.text);
		StandInHost.RunSeconds(8f);
		Assert.Equal(ProgressTitleManager.TitleState.eGameTitle, title.state);
		StandInHost.TapKey(KeyCode.Escape);	// the back key leaves it open
		StandInHost.RunFrames(3);
		Assert.True(ProgressPopupManager.instance.bOpenedPopup);
		Assert.False(title.titleButtons.activeSelf);
		Assert.False(ProgressUserAccountManager.instance.bUsefulVersion);

		popup.closeButton.StandInClick();	// its only button: to the store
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
		ProgressGlobalData.instance.ChangeGold(12345);
		ProgressGlobalData.instance.BuyPet(3);
		pm.uiManager.OpenOption();
		StandInHost.Step();
		pm.uiManager.optionMenu.GetComponent<ProgressOption>().buttons.Find(b => b.thisIndex == 0).button.StandInClick();	// save
		Answered();
		Assert.Contains("\"cur_has_gold\":\"12345\"", server.Users[0].save);

		PlayerPrefs.DeleteAll();	// a wiped phone
		PlayerPrefs.Save();
		StandInHost.Reset();
		ProgressTitleManager title = StartTitle();
		LogIn();
		Assert.True(StandInHost.RunUntil(() => title.state == ProgressTitleManager.TitleState.eWaitExit, 10f));
		Assert.Equal(0, ProgressGlobalData.instance.curHasGold);
		IOSDialog.Answer = IOSDialogResult.YES;
		title.LoadGame();
		Until(() => StandInHost.ActiveScene != TitleScene.Name, "loaded: on to the game");
		Assert.True(StandInHost.RunUntil(() => StandInHost.ActiveScene == GameScene.Name, 10f));
		Assert.Equal(12345, ProgressGlobalData.instance.curHasGold);
		Assert.Equal(1, ProgressGlobalData.instance.FindPetLevel(3));
		Assert.Empty(StandInHost.Exceptions);
	}

	public override void Dispose()
	{
		IOSDialog.Answer = IOSDialogResult.NO;
		base.Dispose();
	}

	[Fact]
	public void LoadWithoutASaveOrWithoutAnAnswerGivesTheTitleButtonsBack()
	{
		ProgressTitleManager title = StartTitle();
		LogIn();
		Assert.True(StandInHost.RunUntil(() => title.state == ProgressTitleManager.TitleState.eWaitExit, 10f));
		IOSDialog.Answer = IOSDialogResult.YES;
		title.LoadGame();	// no title button offers it (TitleButtonBar.Set adds none)
		Until(() => title.state == ProgressTitleManager.TitleState.eLoading, "load confirmed");
		Assert.False(title.titleButtons.activeSelf);
		Until(() => title.state == ProgressTitleManager.TitleState.eWaitExit, "no save: load failed");
		Assert.True(title.titleButtons.activeSelf);

		server.Dispose();	// the server goes away: the failed request still reaches the save manager
		title.LoadGame();
		Until(() => title.state == ProgressTitleManager.TitleState.eLoading, "load confirmed");
		Until(() => title.state == ProgressTitleManager.TitleState.eWaitExit, "no answer: load failed");
		Assert.True(title.titleButtons.activeSelf);
		Assert.Empty(StandInHost.Exceptions);
	}
}
