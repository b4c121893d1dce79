using UnityEngine;
using Xunit;

// The game scene as the example builds it, tapped the way a player does (a button by its name or path).
public abstract class UiShellTest : GameTest
{
	protected static ProgressManager StartGame(SystemLanguage language = SystemLanguage.English)
	{
		// Set before the scene loads, so the game starts in that language.
		StandInHost.SystemLanguage = language;
		Program.RegisterScenes();
		StandInHost.LoadScene(GameScene.Name);
		// One second lets the scene's start-up finish before a test looks at it.
		StandInHost.RunSeconds(1f);
		return ProgressManager.instance;
	}


	protected static void Tap(string nameOrPath)
	{
		UIButton button = Program.FindButton(nameOrPath);
		// A missing or inactive button fails with its name instead of a null reference.
		Assert.True(button != null, "no active button " + nameOrPath);
		button.StandInClick();
		// Two frames let the click's effects settle before the next check.
		StandInHost.RunFrames(2);
	}

	protected static void TapTab(int tab)
	{
		ProgressManager.instance.uiManager.mainMenu.mainTab.GetItem(tab).button.StandInClick();
		StandInHost.RunSeconds(0.4f);   // the pages' tweens end
	}

	// Plays on, skipping the story's dialogs, until the condition holds.
	protected static bool PlayUntil(System.Func<bool> condition, float maxSeconds)
	{
		ProgressDialogManager dialog = ProgressManager.instance.dialogManager;
		return StandInHost.RunUntil(() =>
		{
			// Any open dialog is skipped at every step, so the story does not hold up play.
			if (dialog.objDialogBox.activeSelf) dialog.OnClickSkip();
			return condition();
		}, maxSeconds);
	}

	// Plays the tutorial on until it waits for the player on that page.
	protected static void PlayTutorialTo(int page)
	{
		ProgressManager pm = ProgressManager.instance;
		// The state must also be eTutorial, so this stops only once the page is waiting for the
		// player; on failure it reports the page reached.
		Assert.True(PlayUntil(() => pm.tutorialPage == page && pm.gameState == ProgressGameState.eTutorial, 60f), "tutorial page " + pm.tutorialPage);
	}

	// The newest toast on the UI.
	protected static ProgressToastMessageController LastToast()
	{
		ProgressToastMessageController[] toasts = ProgressManager.instance.uiManager.GetComponentsInChildren<ProgressToastMessageController>();
		// Null when no toast is shown; otherwise the last child, which is the newest.
		return toasts.Length == 0 ? null : toasts[toasts.Length - 1];
	}

	// Closes a popup with its own button (a two-button popup with its second one).
	protected static void Close(ProgressNonButtonPopup popup)
	{
		if (popup is ProgressTwoButtonPopup two) two.noButton.StandInClick();
		else ((ProgressOneButtonPopup)popup).closeButton.StandInClick();
		StandInHost.RunFrames(2);
	}
}
