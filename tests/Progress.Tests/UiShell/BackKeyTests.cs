using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// The back key closes the top popup, then the options, then the page; with nothing open it asks to quit.
public class BackKeyTests : UiShellTest
{
	static void Back()
	{
		StandInHost.TapKey(KeyCode.Escape);
		// Two frames let the key press and the close it triggers both take effect.
		StandInHost.RunFrames(2);
	}

	[Fact]
	public void BackClosesPopupOptionsAndPageThenYesQuitsAfterSavingTheTime()
	{
		ProgressManager pm = StartGame();
		TapTab(ProgressMainMenu.CHARACTER);
		Tap("OptionButton");
		Tap("UI Root/Option/Grid/22");
		ProgressPopupManager.instance.OpenPopup("notice", "must be answered", false);
		Back();
		// This popup was opened with false and ignores the back key.
		Assert.NotNull(Popup<ProgressNonButtonPopup>());   // a popup that cannot be closed stays
		ProgressPopupManager.instance.ClosePopup(true);
		StandInHost.RunFrames(2);

		Back();
		Assert.Null(Popup<HelpPopup>());
		Assert.True(pm.uiManager.optionMenu.activeSelf);
		Back();
		Assert.False(pm.uiManager.optionMenu.activeSelf);
		// Closing the options leaves the character page (0) open; the next back closes it (-1).
		Assert.Equal(0, pm.uiManager.mainMenu.activePage);
		Back();
		Assert.Equal(-1, pm.uiManager.mainMenu.activePage);

		Back();
		ProgressApplicationQuitPopup quit = Popup<ProgressApplicationQuitPopup>();
		Assert.Equal((Text(159), Text(358), Text(181), Text(149)), (quit.titleLabel.text, quit.descLabel.text, quit.yesLabel.text, quit.noLabel.text));
		Close(quit);   // No
		Assert.False(StandInHost.QuitRequested);

		Back();
		// A fixed time makes the saved ticks comparable exactly; they come from serverTime, not
		// the clock.
		DateTime now = new DateTime(2026, 12, 10, 12, 0, 0);
		ProgressGlobalData.instance.serverTime = now;   // as the server last told it
		Popup<ProgressApplicationQuitPopup>().yesButton.StandInClick();
		Assert.Equal(1, StandInHost.QuitCount);
		Assert.Equal(now.Ticks, ObscuredPrefs.GetLong("lastTime_tick", 0));
		Assert.True(ObscuredPrefs.GetBool("is_safetyExit", false));
		Assert.Empty(StandInHost.Exceptions);
	}
}
