using UnityEngine;
using Xunit;

// The popup manager's stack: the top popup closes first and the one below comes back; a story replay hides and
// restores them all; a popup that cannot be closed stays until forced or its own button ends it.
public class PopupStackTests : UiShellTest
{
	[Fact]
	public void TheStackClosesFromTheTopHidesForAStoryAndKeepsUnclosablePopups()
	{
		StartGame();
		ProgressPopupManager popups = ProgressPopupManager.instance;
		ProgressNonButtonPopup notice = popups.OpenPopup("title", "desc", true);
		int reopened = 0;
		notice.onReOpenCallback = () => reopened++;
		// A later popup stacks above the earlier one, at a higher panel depth.
		ProgressTwoButtonPopup ask = popups.OpenPopup("ask", "sure?", null, "yes", string.Empty, null, "no");
		Assert.True(ask.panel.depth > notice.panel.depth);

		// A story replay hides every popup, and OpenFrontAll shows them all again, calling the
		// lower popup's reopen callback once.
		popups.CloseBackAll();
		Assert.False(notice.window.activeSelf || ask.window.activeSelf);
		popups.OpenFrontAll();
		Assert.True(notice.window.activeSelf && ask.window.activeSelf);
		Assert.Equal(1, reopened);

		// Closing the top popup brings back the one below, which counts as a second reopen.
		ask.yesButton.StandInClick();
		StandInHost.RunFrames(1);
		Assert.Null(Popup<ProgressTwoButtonPopup>());
		Assert.Equal(2, reopened);   // the one below is back on top
		popups.ClosePopup();
		StandInHost.RunFrames(1);
		Assert.False(popups.bOpenedPopup);

		// Opened with false as its last argument, the popup stays through ClosePopupAll(false).
		ProgressOneButtonPopup stuck = (ProgressOneButtonPopup)popups.OpenPopup("update", "a new version", null, "OK", string.Empty, false);
		popups.ClosePopupAll(false);
		Assert.True(popups.bOpenedPopup);
		stuck.closeButton.StandInClick();   // its own button ends it at the end of the frame
		StandInHost.RunFrames(1);
		Assert.False(popups.bOpenedPopup);
		Assert.Empty(StandInHost.Exceptions);
	}
}
