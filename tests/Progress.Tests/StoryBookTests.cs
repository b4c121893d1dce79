using System.Linq;
using UnityEngine;
using Xunit;

// The story book (option menu): the chapter-1 scenes already read, and replaying one.
public class StoryBookTests : GameTest
{
	[Fact]
	public void TheStoryBookListsTheScenesReadSoFarAndReplaysOne()
	{
		// Scripts 1 and 3 count as read, so chapter 1 lists exactly those two rows.
		PlayerPrefs.SetString("read_main_script_ids", "1,3");
		// These prefs are set before the game scene loads, so its start sees stage 15.
		PlayerPrefs.SetInt("cur_Main_stage", 15);
		PlayerPrefs.SetInt("cur_play_dungeon_stage", 15);
		PlayerPrefs.SetInt("Lastest_Main_Stage", 14);
		Program.RegisterScenes();
		StandInHost.LoadScene(GameScene.Name);
		ProgressManager pm = ProgressManager.instance;
		Assert.True(StandInHost.RunUntil(() => pm.gameState == ProgressGameState.eBattle, 30));

		Program.FindButton("OptionButton").StandInClick();
		ProgressOption option = pm.uiManager.optionMenu.GetComponent<ProgressOption>();
		// One frame lets the option grid build its buttons before they are read.
		StandInHost.RunFrames(1);
		option.grid.GetComponentsInChildren<ProgressMainMenuButton>()[1].button.StandInClick();   // "OpenStoryBook"
		StoryBookPopup book = Object.FindObjectOfType<StoryBookPopup>();
		StandInHost.RunFrames(1);
		var rows = ProgressGlobalData.instance.FindStoryBookByChapter(1).Where(r => r.target_index == 1 || r.target_index == 3).ToList();
		Assert.Equal(rows.Select(r => r.name), book.boxList.Select(b => b.nameLabel.text));
		// The rows keep table order, so rows[1] is script 3 and matches the second box.
		Assert.Equal($"STAGE [00FF8A]{rows[1].stage}", book.boxList[1].stageLabel.text);
		Assert.Equal("Img_UI_Achievement_Story_01", book.boxList[0].iconSprite.spriteName);
		Assert.False(book.guideObject.activeSelf);

		// chapter 2: coming soon; back to chapter 1
		book.tab.GetItem(1).button.StandInClick();
		Assert.Empty(book.boxList);
		Assert.True(book.guideObject.activeSelf);
		Assert.NotNull(book.guideObject.GetComponent<UISprite>());
		book.tab.GetItem(0).button.StandInClick();
		Assert.Equal(2, book.boxList.Count);

		// an unread scene does not play; a read one does, in review mode
		Assert.False(pm.RunMainScript(2));
		book.boxList[1].transform.Find("ViewButton").GetComponent<UIButton>().StandInClick();
		Assert.Equal(ProgressGameState.eDialog, pm.gameState);
		Assert.True(pm.isReviewMode);
		Assert.True(pm.StopAllGame);
		Assert.False(pm.RunMainScript(1));   // one at a time
		Assert.True(StandInHost.RunUntil(() => pm.dialogManager.objDialogBox.activeSelf, 3));
		// The first line shown is the lowest index of script 3.
		xmlProgressStoryData line = MonoXmlParser.Read<xmlProgressStoryData>("progressStoryData").Where(l => l.script_id == 3).OrderBy(l => l.index).First();
		Assert.Equal(line.desc, pm.dialogManager.labelDesc.text);
		Assert.False(book.grid.gameObject.activeInHierarchy);   // the book's content is hidden meanwhile

		// its end goes back to the fight and the book
		pm.dialogManager.objDialogBox.transform.Find("Skip").GetComponent<UIButton>().StandInClick();
		Assert.True(StandInHost.RunUntil(() => pm.gameState == ProgressGameState.eBattle, 3));
		Assert.False(pm.isReviewMode);
		Assert.False(pm.StopAllGame);
		Assert.True(book.window.activeSelf);
		Assert.Empty(StandInHost.Exceptions);
	}
}
