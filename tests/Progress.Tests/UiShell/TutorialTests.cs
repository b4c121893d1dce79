using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// The tutorial (kr/jp): its pages advance as the player follows it and are saved; the pointing hand shows and hides.
public class TutorialTests : UiShellTest
{
	[Fact]
	public void PagesAdvanceAndAreSavedWhileTheArrowShowsAndHides()
	{
		ProgressManager pm = StartGame(SystemLanguage.Korean);
		TutorialManager tutorial = pm.tutorialManager;
		Assert.True(tutorial.isTutorial);
		Assert.Equal(1, tutorial.tutorialPage);
		// On page 1 only the first tutorial object is shown.
		Assert.True(tutorial.tutorials[0].gameObject.activeSelf);
		Assert.False(tutorial.tutorials[1].gameObject.activeSelf);
		Assert.True(StandInHost.RunUntil(() => pm.dialogManager.objDialogBox.activeSelf, 10));   // the story's lines, in Korean
		// One click on the box moves on to the line checked next.
		pm.dialogManager.objDialogBox.GetComponent<UIButton>().StandInClick();
		Assert.Equal(("네모", "첫날이야! 골드를 벌어 보자."), (pm.dialogManager.labelName.text, pm.dialogManager.labelDesc.text));

		PlayTutorialTo(4);   // two fights and their talks; then the hand points at the heroes' tab
		// Every page reached is saved under tutorial_page.
		Assert.Equal(4, ObscuredPrefs.GetInt("tutorial_page", 0));
		ProgressTutorialArrow arrow = tutorial.tutorialArrow;
		Assert.True(arrow.gameObject.activeSelf);
		string hand = arrow.sprite.spriteName;
		// The hand's sprite changes within 0.36 seconds, which shows it is animating.
		StandInHost.RunSeconds(0.36f);
		Assert.NotEqual(hand, arrow.sprite.spriteName);

		TapTab(ProgressMainMenu.CHARACTER);
		Assert.Equal(0, pm.uiManager.mainMenu.activePage);
		// Opening the tab leaves the hand up; only the level-up tap hides it.
		Assert.True(arrow.gameObject.activeSelf);
		Tap("UI Root/MainMenu/BaseMenu/basicGrid/character_info_00/groupLevelUP/buttonLevelUp");
		Assert.False(arrow.gameObject.activeSelf);
		// That tap raised the first hero to level 2.
		Assert.Equal(2, ProgressGlobalData.instance.GetHeroInfo(0).level);
		Assert.True(PlayUntil(() => tutorial.tutorialPage == 5, 10f));
		Assert.Equal(5, ObscuredPrefs.GetInt("tutorial_page", 0));
		// The next tutorial object appears one frame after the page changes.
		StandInHost.RunFrames(1);
		Assert.True(tutorial.tutorials[1].gameObject.activeSelf);
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void AVeteransSaveBeyondStage100EndsTheTutorial()
	{
		ObscuredPrefs.SetInt("Lastest_Main_Stage_ver3", 101);   // a save from before the tutorial existed
		ProgressManager pm = StartGame(SystemLanguage.Korean);
		Assert.False(pm.tutorialManager.isTutorial);
		// A stage above 100 jumps straight to the last page, 13, and clears is_first_dungeon.
		Assert.Equal(13, ObscuredPrefs.GetInt("tutorial_page", 0));
		Assert.False(ObscuredPrefs.GetBool("is_first_dungeon", true));
		Assert.True(pm.uiManager.mainMenu.mainTab.GetItem(ProgressMainMenu.SHOP).button.isEnabled);
		Assert.Empty(StandInHost.Exceptions);
	}
}
