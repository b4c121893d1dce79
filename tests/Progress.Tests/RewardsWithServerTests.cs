using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static RewardTests;

// The reward parts that the server answers: daily quests given out by the server's date, an attendance refused.
public class RewardsWithServerTests : ServerTest
{
	/// <summary>
	/// One minute before midnight, so a later step past midnight changes the server's date within
	/// the same test.
	/// </summary>
	DateTime now = new DateTime(2024, 5, 1, 23, 59, 0);

	/// <summary>
	/// Every server answer reads the time through this lambda, so assigning now moves the server's
	/// date without waiting.
	/// </summary>
	public RewardsWithServerTests() { server.Clock = () => now; }


	[Fact]
	public void DailyQuestsAreGivenOutEachDayCountedByPlayAndClaimedOnceFromTheDailyPopup()
	{
		// The saved date is the day before the server's date, so today's quest is added to
		// yesterday's two.
		PlayerPrefs.SetInt("dailyQuest_Count", 2);	// yesterday's quests: 500 taps (499 done, 5000 gold), 5 bosses
		PlayerPrefs.SetString("dailyQuest_Date", "2024-04-30");
		PlayerPrefs.SetInt("dailQuest_info_index_0", 4);
		PlayerPrefs.SetInt("dailQuest_info_value_0", 499);
		PlayerPrefs.SetInt("dailQuest_info_index_1", 1);
		ProgressManager pm = Play();
		DailyQuestManager quests = ProgressGlobalData.instance.dailyQuestManager;
		StandInHost.RunSeconds(2);	// the game asks the server's date
		Answered();
		Assert.Equal(3, quests.curListQuest.Count);	// today's quest is given out
		Assert.Equal("2024-05-01", PlayerPrefs.GetString("dailyQuest_Date"));
		Assert.False(pm.uiManager.tweenDailyIcon.enabled);

		// One tap takes the taps quest from 499 to its goal of 500, and only then does the daily
		// icon bounce.
		StandInHost.Tap(new Vector2(360, 640));
		StandInHost.RunSeconds(2);
		Assert.Equal(500, quests.curListQuest[0].curCountValue);
		Assert.Equal(500, PlayerPrefs.GetInt("dailQuest_info_value_0"));
		Assert.True(pm.uiManager.tweenDailyIcon.enabled);	// the daily button bounces

		Tap("DailyButton");
		StandInHost.RunFrames(2);
		ProgressDailyQuestBox[] boxes = UnityEngine.Object.FindObjectsOfType<ProgressDailyQuestBox>();
		Assert.Equal(3, boxes.Length);
		// The boxes are matched by quest name because FindObjectsOfType returns them in no fixed
		// order.
		ProgressDailyQuestBox taps = boxes.Single(b => b.nameLabel.text == quests.GetInfo(4).name), bosses = boxes.Single(b => b.nameLabel.text == quests.GetInfo(1).name);
		Assert.Equal(("500/500", Text(304)), (taps.progressLabel.text, taps.takeLabel.text));
		Assert.Equal(("0/5", Text(305)), (bosses.progressLabel.text, bosses.takeLabel.text));
		Assert.False(bosses.takeButton.isEnabled);

		double gold = ProgressGlobalData.instance.curHasGold;
		taps.takeButton.StandInClick();
		Assert.Equal(gold + 5000, ProgressGlobalData.instance.curHasGold);
		Assert.Equal(Text(303), taps.takeLabel.text);
		Assert.True(Toasted(Text(242)));
		Assert.True(PlayerPrefs.GetInt("dailQuest_info_isTake_0") != 0);
		taps.OnClickTakeReward();	// claimed once
		bosses.OnClickTakeReward();	// not done: nothing
		// Gold is unchanged, so neither the repeated claim nor the unfinished quest paid anything.
		Assert.Equal(gold + 5000, ProgressGlobalData.instance.curHasGold);

		UnityEngine.Object.FindObjectOfType<DailyQuestPopup>().closeButton.StandInClick();	// closing drops the claimed quest
		StandInHost.RunSeconds(2);
		Assert.Equal(2, quests.curListQuest.Count);
		Assert.DoesNotContain(quests.curListQuest, q => q.questIndex == 4);
		Assert.False(pm.uiManager.tweenDailyIcon.enabled);

		now = new DateTime(2024, 5, 2, 0, 0, 30);	// past midnight the game asks again: the next day's quest
		StandInHost.RunSeconds(70);
		Answered();
		Assert.Equal(3, quests.curListQuest.Count);
		Assert.Equal("2024-05-02", PlayerPrefs.GetString("dailyQuest_Date"));
		Tap("DailyButton");
		StandInHost.RunFrames(2);
		Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<ProgressDailyQuestBox>().Length);
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void AnAttendanceTheServerRefusesOpensNoCalendarAndCanBeAskedAgain()
	{
		Program.RegisterScenes();
		StandInHost.LoadScene(GameScene.Name);
		StandInHost.Step();
		Answered();	// the attendance the game asks once at start
		// Null-conditional because the start may open no calendar. Closing it means the later null
		// check sees only what the refused request opened.
		UnityEngine.Object.FindObjectOfType<AttendPopup>()?.GetComponent<ProgressNonButtonPopup>().onClose();
		ProgressUserAccountManager.instance.userid = "nobody";	// a user the server does not know: "error"
		ProgressOption option = ProgressManager.instance.uiManager.optionMenu.GetComponent<ProgressOption>();
		// Counted before the taps so the start's own log-in requests are not part of the +2 below.
		int asked = server.CountReceived("PROGRESS_USER_LOGIN");
		option.OnClickAttend();
		Answered();
		Assert.Null(UnityEngine.Object.FindObjectOfType<AttendPopup>());
		option.OnClickAttend();
		Answered();
		// Both taps reached the server, so a refused request leaves the attendance button usable.
		Assert.Equal(asked + 2, server.CountReceived("PROGRESS_USER_LOGIN"));
		Assert.Empty(StandInHost.Exceptions);
	}
}
