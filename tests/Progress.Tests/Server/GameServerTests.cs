/*
 * Tests how the game deals with the test server: the server time with its date and phase, the
 * leaderboard and achievement buttons with and without sign-in, score submission, a failed push
 * registration, and the money report with the blacklist. The tests set the server's Clock or Data,
 * start the game, let time run, and call Answered before asserting.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class GameServerTests : ServerTest
{
	[Fact]
	public void ServerClockGivesDateAndPhaseOneTicketADayAndResetsDailyBuys()
	{
		// Two seconds before 18:00. The asserted phases fit six-hour blocks: hour 17 gives 2, hour
		// 23 gives 3, hour 0 gives 0.
		DateTime now = new DateTime(2024, 5, 1, 17, 59, 58);
		server.Clock = () => now;
		ProgressGlobalData data = ProgressGlobalData.instance;
		double tickets = data.curClearTicket;
		StartGame();
		StandInHost.RunSeconds(2f);	// the game asks 2 s after its start
		Answered();
		Assert.Equal("2024-05-01", data.todayDateOnly);
		Assert.Equal("2024-05-01-2", data.globalDate);
		Assert.Equal(tickets + 1, data.curClearTicket);
		// A daily buy marked now must survive the phase change and be cleared only by the next
		// day.
		data.SetTodayBuyMaterialBox(1);

		// at 18:00 the game asks again by itself: a new phase, the same day
		now = new DateTime(2024, 5, 1, 23, 59, 58);
		StandInHost.RunSeconds(4f);
		Answered();
		Assert.Equal("2024-05-01-3", data.globalDate);
		Assert.Equal(tickets + 1, data.curClearTicket);
		Assert.True(data.IsTodayBuyMaterialBox(1));

		// and again at midnight (not only once a session): a new day, one more ticket, the daily buys open again
		now = new DateTime(2024, 5, 2, 0, 0, 1);
		StandInHost.RunSeconds(4f);
		Answered();
		Assert.Equal("2024-05-02-0", data.globalDate);
		Assert.Equal(tickets + 2, data.curClearTicket);
		Assert.False(data.IsTodayBuyMaterialBox(1));
		// Three time requests in all: at start, at 18:00 and at midnight.
		Assert.Equal(3, server.CountReceived("PROGRESS_USER_GETTIME"));
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void LeaderboardAndAchievementButtonsWithoutSignInShowTheirToast()
	{
		ProgressManager pm = StartGame(SystemLanguage.English, tutorialDone: true);
		pm.uiManager.OpenOption();
		StandInHost.Step();
		ProgressOption option = pm.uiManager.optionMenu.GetComponent<ProgressOption>();
		// Toasts already shown are counted first, so only the two new ones are compared, strings
		// 482 and 287 in click order.
		int toasts = Toasts(pm).Length;	// en does not log in: the start's requests find no user
		option.buttons.Find(b => b.thisIndex == 21).button.StandInClick();	// ranking: the leaderboard
		option.OnClickGoogleAchievement();	// wired in the scene, not in the option list
		Assert.Equal(new[] { ProgressStringSet.instance.GetString(482), ProgressStringSet.instance.GetString(287) }, Toasts(pm).Skip(toasts));
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void SignedInTheRankingButtonSubmitsTheTopStageAndShowsTheLeaderboards()
	{
		// With dungeon version 3, the saved best stage 120 is the score sent to
		// LeaderBoard_TopStage.
		ObscuredPrefs.SetInt("Lastest_Main_Stage", 120);
		ObscuredPrefs.SetInt("core_play_dungeon_version", 3);
		StartGame(tutorialDone: true);
		Program.FindButton("RankingButton").StandInClick();
		StandInHost.Step();	// the score's answer
		Assert.Equal(120, UM_GameServiceManager.Instance.Scores["LeaderBoard_TopStage"]);
		Assert.Equal(1, UM_GameServiceManager.Instance.LeaderBoardsShown);
		Assert.DoesNotContain(AndroidMessage.Shown, m => m.StartsWith("Score submission failed"));
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void PushRegistrationFailureShowsItsMessage()
	{
		AN_PoupsProxy.Shown.Clear();
		StartGame();
		ProgressGCM.RgisterDevice();
		StandInHost.Step();
		Assert.Contains("Reg Failed|GCM Registration failed :(", AN_PoupsProxy.Shown);
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void MoneyIsReportedAndABlacklistedUserGetsTheBlockingPopup()
	{
		ObscuredPrefs.SetDouble("cur_has_cash", 77);
		StartGame();
		Answered();
		GameServer.User user = server.Users.Single();
		// The report carries the saved 77 crystals and the latest cleared main stage. isBlackUser
		// stays 0, so play goes on.
		Assert.Equal(77, (double)user.moneyReport["cash"]);
		Assert.Equal(ProgressGlobalData.instance.playInfo_CoreDungeon.lastestClearMainStage, (int)user.moneyReport["clearstage"]);
		Assert.Equal(0, ProgressGlobalData.instance.isBlackUser);
		Assert.False(ProgressPopupManager.instance.bOpenedPopup);	// plays on

		// After user1 is set to 2 on the server and the game restarts, blackListInfo is saved and
		// a one-button popup opens. ClosePopup does not close it, and its close button asks the
		// app to quit.
		server.Data["blacklist"]["user1"] = 2;
		StandInHost.Reset();
		StartGame();
		Answered();
		Assert.Equal(2, ProgressGlobalData.instance.isBlackUser);
		Assert.Equal(2, ObscuredPrefs.GetInt("blackListInfo"));
		ProgressOneButtonPopup popup = UnityEngine.Object.FindObjectOfType<ProgressOneButtonPopup>();
		Assert.Equal("이용이 제한된 계정", popup.titleLabel.text);
		ProgressPopupManager.instance.ClosePopup();	// the back key leaves it
		Assert.True(ProgressPopupManager.instance.bOpenedPopup);
		popup.closeButton.StandInClick();
		Assert.True(StandInHost.QuitRequested);
		Assert.Empty(StandInHost.Exceptions);
	}
}
