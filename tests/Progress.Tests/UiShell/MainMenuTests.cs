/*
 * Walks the bottom menu's tabs: two of them open popups and the rest open pages. Each page is
 * checked by the box type found on it and by the panel depth and active-page index that the menu
 * keeps. A second test starts a Korean game, where the tutorial locks the tabs. It then reloads at
 * tutorial page 8 and plays up to that step to check which tabs open.
 */
using System;
using UnityEngine;
using Xunit;

// The bottom menu's 12 tabs: each opens its page or popup, the same tab again closes it, and the tutorial locks tabs.
public class MainMenuTests : UiShellTest
{
	[Fact]
	public void EachTabOpensItsPageOrPopupAndTheSameTabClosesIt()
	{
		ProgressMainMenu menu = StartGame().uiManager.mainMenu;

		TapTab(ProgressMainMenu.REBIRTH);
		RebirthPopup rebirth = Popup<RebirthPopup>();
		Assert.Equal(Text(89), rebirth.titleLabel.text);
		Assert.Equal("(" + Text(123) + ")", rebirth.descLabel.text);
		rebirth.noButton.StandInClick();
		StandInHost.RunFrames(2);
		// Closing through the no button leaves no popup open, so the next tab starts clean.
		Assert.False(ProgressPopupManager.instance.bOpenedPopup);

		TapTab(ProgressMainMenu.QUEST);
		AcheivementPopup achievements = Popup<AcheivementPopup>();
		Assert.Equal(Text(135), achievements.titleLabel.text);
		Assert.Equal(ProgressGlobalData.instance.dbAchievements.Count, achievements.grid.transform.childCount);
		achievements.closeButton.StandInClick();
		StandInHost.RunFrames(2);
		Assert.False(ProgressPopupManager.instance.bOpenedPopup);

		// tab → (page, what the page shows)
		var pages = new (int tab, int page, Type box)[] {
			(ProgressMainMenu.OOPARTS, 3, typeof(ProgressOopartsBox)), (ProgressMainMenu.DUNGEON, 4, typeof(ProgressClearTicketBox)),
			(ProgressMainMenu.OMAMORI, 2, typeof(ProgressBestEmployeeBox)), (ProgressMainMenu.AD, 5, typeof(ProgressShopAdBox)),
			(ProgressMainMenu.CHARACTER, 0, typeof(ProgressUnitLevelUpBox)), (ProgressMainMenu.EQUIPMENT, 1, typeof(ProgressUnitEquipBox)),
			(ProgressMainMenu.MAGIC, 2, typeof(ProgressCompaySkill)), (ProgressMainMenu.NAKAMA, 2, typeof(ProgressPetBox)),
			(ProgressMainMenu.ITEM, 5, typeof(ProgressShopComsumeBox)), (ProgressMainMenu.SHOP, 5, typeof(ProgressShopBuyBox)) };
		// Several tabs share a page index, such as 2 and 5, so the same page object is reopened
		// with different content. The type column is what tells them apart.
		foreach (var (tab, page, box) in pages)
		{
			TapTab(tab);
			Assert.Equal(page, menu.activePage);
			// An open page's panel is raised to depth 120 and drops back to 110 when it closes, as
			// checked below.
			Assert.Equal(120, menu.pages[page].GetComponent<UIPanel>().depth);
			// Exactly one page is active at a time.
			Assert.Single(menu.pages, p => p.activeSelf);
			Assert.True(menu.pages[page].GetComponentsInChildren(box).Length > 0, "tab " + tab);

			TapTab(tab);
			// -1 marks that no page is open.
			Assert.Equal(-1, menu.activePage);
			Assert.False(menu.pages[page].activeSelf);
			Assert.Equal(110, menu.pages[page].GetComponent<UIPanel>().depth);
			Assert.False(menu.isClosed);
		}
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void TutorialLockedTabsStayShutAndPageEightOpensOnlyTheEquipmentTab()
	{
		ProgressMainMenu menu = StartGame(SystemLanguage.Korean).uiManager.mainMenu;
		for (int tab = 0; tab < 12; tab++) Assert.False(menu.mainTab.GetItem(tab).button.isEnabled);   // a new game locks every tab
		// A locked tab's label is drawn gray.
		Assert.Equal(Color.gray, menu.mainTab.GetItem(ProgressMainMenu.CHARACTER).label.color);
		TapTab(ProgressMainMenu.CHARACTER);
		// Tapping a locked tab opens nothing.
		Assert.Equal(-1, menu.activePage);

		PlayerPrefs.SetInt("tutorial_page", 8);   // a game saved at the equipment step: it replays the step's dialog
		StandInHost.LoadScene(GameScene.Name);
		// The reloaded scene has its own menu, so the menu is looked up again after the tutorial
		// reaches the saved step.
		PlayTutorialTo(8);
		menu = ProgressManager.instance.uiManager.mainMenu;
		Assert.True(menu.mainTab.GetItem(ProgressMainMenu.CHARACTER).button.isEnabled);
		Assert.False(menu.mainTab.GetItem(ProgressMainMenu.OMAMORI).button.isEnabled);
		// At this step the character tab is enabled but still opens no page. Only equipment opens,
		// on its page 1, while the game stays in the tutorial dialog state.
		TapTab(ProgressMainMenu.CHARACTER);
		Assert.Equal(-1, menu.activePage);
		TapTab(ProgressMainMenu.EQUIPMENT);
		Assert.Equal(1, menu.activePage);
		Assert.Equal(ProgressGameState.eTutorialDialog, ProgressManager.instance.gameState);
		Assert.Empty(StandInHost.Exceptions);
	}
}
