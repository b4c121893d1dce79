using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The start of the game through the example's scenes: logos, title buttons, prologue, loading, game.
public class StartTests : GameTest
{
	/// <summary>
	/// Scene names in load order. The list is only appended to, so a second StartTitle in the same
	/// test adds after the earlier entries.
	/// </summary>
	readonly List<string> loaded = new List<string>();

	ProgressTitleManager StartTitle()
	{
		Program.RegisterScenes();
		// Removing before adding keeps the handler subscribed at most once, so a second StartTitle
		// does not record each scene twice.
		SceneManager.sceneLoaded -= OnLoaded;
		SceneManager.sceneLoaded += OnLoaded;
		StandInHost.LoadScene(TitleScene.Name);
		// FindObjectOfType returns null if the loaded title scene holds no ProgressTitleManager.
		return Object.FindObjectOfType<ProgressTitleManager>();
	}

	void OnLoaded(Scene scene, LoadSceneMode mode) => loaded.Add(scene.name);

	public override void Dispose()
	{
		SceneManager.sceneLoaded -= OnLoaded;
		base.Dispose();
	}

	static TitleMenuButton[] WaitForTitleButtons(ProgressTitleManager title)
	{
		// eWaitExit is the state in which the buttons appear. The 15-second budget covers both
		// logos: the first test still sees the publisher logo at 2 s and sees the company logo at
		// 5 s.
		Assert.True(StandInHost.RunUntil(() => title.state == ProgressTitleManager.TitleState.eWaitExit, 15f));
		return title.titleButtonbar.grid.GetComponentsInChildren<TitleMenuButton>();
	}


	[Fact]
	public void NewGameShowsTheLogosThenPlaysThePrologueAndLoadsTheGame()
	{
		ProgressTitleManager title = StartTitle();
		StandInHost.RunSeconds(2f);
		Assert.Equal(ProgressTitleManager.TitleState.ePublisherLogo, title.state);
		StandInHost.RunSeconds(3f);
		Assert.Equal(ProgressTitleManager.TitleState.eCompanyLogo, title.state);
		Assert.False(title.titleButtons.activeSelf);

		// A first start offers exactly one button, and Assert.Single fails on any other count.
		TitleMenuButton newGame = Assert.Single(WaitForTitleButtons(title));
		Assert.Equal(Text(210), newGame.buttonLabel.text);
		Assert.Equal("Img_UI_StartMainIcon_Newgame", newGame.button.normalSprite);

		newGame.button.StandInClick();
		Assert.True(title.gameobjectGroup_Step2.activeSelf);
		Assert.True(title.GetComponent<ProgressPrologueManager>().bActivePrologue);
		StandInHost.RunSeconds(3f);
		Assert.Equal(TitleScene.Name, StandInHost.ActiveScene);   // still the prologue

		// This allows up to 10 more seconds for the prologue to end and for the loading scene to
		// hand over to the game scene.
		Assert.True(StandInHost.RunUntil(() => StandInHost.ActiveScene == GameScene.Name, 10f));
		StandInHost.RunSeconds(1f);
		// The exact order shows that the game is reached through the loading scene rather than
		// loaded straight from the title.
		Assert.Equal(new[] { TitleScene.Name, LoadingScene.Name, GameScene.Name }, loaded);
		ProgressManager pm = ProgressManager.instance;
		Assert.Equal(1, pm.curWave);
		Assert.NotNull(pm.stageController);
		Assert.Equal("1/10", pm.uiManager.labelStageProgress.text);
		Assert.Equal(12, pm.uiManager.mainMenu.mainTab.grid.transform.childCount);
		Assert.True(ProgressGlobalData.instance.showPrologue);
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void ASecondStartOffersContinueAndResumesTheSavedStage()
	{
		// Index 0 is new game here, since a first start offers a single button.
		WaitForTitleButtons(StartTitle())[0].button.StandInClick();
		Assert.True(StandInHost.RunUntil(() => StandInHost.ActiveScene == GameScene.Name, 15f));
		Assert.True(StandInHost.RunUntil(() => Program.FindButton("Skip") != null, 5f));   // the opening story
		Program.FindButton("Skip").StandInClick();
		ProgressManager pm = ProgressManager.instance;
		Assert.True(StandInHost.RunUntil(() => pm.curWave >= 3, 60f));   // the party clears two stages
		// The wave reached is the value that the resumed game must restore.
		int saved = pm.curWave;
		Program.Quit();

		StandInHost.Reset();
		TitleMenuButton[] buttons = WaitForTitleButtons(StartTitle());
		// With a save present the title shows two buttons in this order, and index 0 is clicked
		// below to resume.
		Assert.Equal(new[] { Text(212), Text(213) }, System.Array.ConvertAll(buttons, b => b.buttonLabel.text));
		buttons[0].button.StandInClick();
		Assert.True(StandInHost.RunUntil(() => StandInHost.ActiveScene == GameScene.Name, 5f));
		StandInHost.RunSeconds(1f);
		Assert.Equal(saved, ProgressManager.instance.curWave);
		// For example, a saved wave 3 must show as "3/10".
		Assert.Equal(saved + "/10", ProgressManager.instance.uiManager.labelStageProgress.text);
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void WithoutAnAnswerFromTheServerTheTitleTurnsOfflineAndStillOffersNewGame()
	{
		StandInHost.SystemLanguage = SystemLanguage.Japanese;   // jp logs in; other languages are let in at once
		PacketManager.serverUrl = "http://127.0.0.1:1/";         // nothing listens there
		try
		{
			ProgressTitleManager title = StartTitle();
			// After 15 s the login has not answered, so the title is still on its game-title
			// screen with the buttons hidden.
			StandInHost.RunSeconds(15f);
			Assert.Equal(ProgressTitleManager.TitleState.eGameTitle, title.state);
			Assert.Equal(Text(207), title.labelAnyKey.text);
			Assert.False(title.titleButtons.activeSelf);

			TitleMenuButton newGame = Assert.Single(WaitForTitleButtons(title));   // after the 20 s time-out
			Assert.True(ProgressGlobalData.instance.isOfflineMode);
			Assert.False(ProgressUserAccountManager.instance.isAuntificated);
			Assert.Equal(Text(210), newGame.buttonLabel.text);
			Assert.Empty(StandInHost.Exceptions);
		}
		finally { PacketManager.serverUrl = null; }
	}
}
