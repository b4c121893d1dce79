/*
 * Drives the game scene, logged in with the tutorial finished, against the local game server, and
 * checks the rewards that pass through it: the attendance calendar, coupon codes, the gift
 * mailbox, the nickname and the ranking board. Each test starts through StartGame and calls
 * Answered after every tap that sends a request, so the reply has reached its callback before
 * anything is asserted. The server's clock reads the field now, so a test moves to the next day by
 * reassigning that field instead of waiting. Every test ends by checking that the host recorded no
 * exception.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// Attendance, coupons, the gift mailbox, nickname and ranking: the game scene (jp, tutorial done) with the server stand-in.
public class RewardServerTests : ServerTest
{
	/// <summary>
	/// The server's day comes from this field. Reassigning it later, as now.AddDays(1) does in the
	/// attendance test, changes the day the server sees on its next request.
	/// </summary>
	DateTime now = new DateTime(2024, 5, 1, 9, 0, 0);

	/// <summary>
	/// The lambda reads the field each time it is called rather than copying its value once, so
	/// later assignments to now take effect.
	/// </summary>
	public RewardServerTests() { server.Clock = () => now; }

	/// <summary>
	/// Hides the inherited Popup with a plain scene lookup. FindObjectOfType gives one active
	/// object of type T, or null when no such popup is open.
	/// </summary>
	new static T Popup<T>() where T : Component => UnityEngine.Object.FindObjectOfType<T>();

	static ProgressOption Option() => ProgressManager.instance.uiManager.optionMenu.GetComponent<ProgressOption>();

	/// <summary>
	/// Rows of the open gift box popup in list order. Throws if no GiftBoxPopup is open, because
	/// Popup then returns null.
	/// </summary>
	static ProgressGiftBox[] GiftBoxes() => Popup<GiftBoxPopup>().boxList.ToArray();

	[Fact]
	public void AttendanceOpensAtLogInWithTodayAndItsRewardComesOnceByMail()
	{
		StartGame(tutorialDone: true);
		// Once the log-in answers are in, the attendance calendar has already opened by itself,
		// with no tap.
		Answered();
		AttendPopup attend = Popup<AttendPopup>();
		ProgressAttendSlot[] slots = attend.GetComponentsInChildren<ProgressAttendSlot>();
		Assert.Equal(7, slots.Length);
		Assert.Equal("1", slots[0].numberLabel.text);
		// Only the first of the seven slots is marked received, because this is the user's first
		// attended day.
		Assert.Equal(new[] { true, false, false, false, false, false, false }, slots.Select(s => s.receiveObject.activeSelf));
		Assert.Equal(1, ObscuredPrefs.GetInt("lastAttendDay"));

		double gold = ProgressGlobalData.instance.curHasGold;
		Program.FindButton("Gift").StandInClick();	// to the mailbox
		Answered();
		// The day-1 reward arrives as a mail with this comment. Single fails if that mail is
		// missing or appears twice.
		ProgressGiftBox reward = GiftBoxes().Single(b => b.commentLabel.text == "출석 1일차 보상");
		reward.button.StandInClick();
		Answered();
		// Opening that one mail adds exactly 1000 gold.
		Assert.Equal(gold + 1000, ProgressGlobalData.instance.curHasGold);

		// the same day again from the options: the same calendar, no second reward
		ProgressPopupManager.instance.ClosePopupAll(true);
		// Opening the calendar again on the same server day must neither advance lastAttendDay nor
		// add a mail.
		Option().OnClickAttend();
		Answered();
		Assert.Equal(1, ObscuredPrefs.GetInt("lastAttendDay"));
		Assert.Equal(2, server.Users[0].mails.Count);	// the welcome gift and day 1

		// no network: the tap fails, and the next tap is not ignored
		PacketManager.serverUrl = "http://127.0.0.1:1/";
		Option().OnClickAttend();
		Answered();
		// The URL is restored before the next tap. The taps that follow succeed, which shows the
		// failure left the attend button usable.
		PacketManager.serverUrl = server.Url;
		// not logged in: the tap sends nothing, and the tap after the log-in is not ignored
		string user = ProgressUserAccountManager.instance.userid;
		// With no userid the tap sends no request, so no Answered is needed before restoring the
		// id.
		ProgressUserAccountManager.instance.userid = null;
		Option().OnClickAttend();
		ProgressUserAccountManager.instance.userid = user;

		// the next day: day 2
		now = now.AddDays(1);
		ProgressPopupManager.instance.ClosePopupAll(true);
		Option().OnClickAttend();
		Answered();
		// Day 2: the first two slots show as received and the third does not.
		Assert.Equal(new[] { true, true, false }, Popup<AttendPopup>().GetComponentsInChildren<ProgressAttendSlot>().Take(3).Select(s => s.receiveObject.activeSelf));
		Assert.Equal(2, ObscuredPrefs.GetInt("lastAttendDay"));
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void MailboxListsTheMailsAndOpeningOneGrantsItOnce()
	{
		// Replaces the server's welcome mails with three kinds. The asserts below read itemcount
		// as an amount for itemid 2 (30 crystals), but as which pet (2) and which helmet (3) for
		// itemids 6 and 7.
		server.Data["welcome_mails"] = System.Text.Json.Nodes.JsonNode.Parse(@"[
			{""itemid"": 2, ""itemcount"": 30, ""comment"": ""crystals""},
			{""itemid"": 6, ""itemcount"": 2, ""comment"": ""a pet""},
			{""itemid"": 7, ""itemcount"": 3, ""comment"": ""a helmet""}]");
		ProgressManager pm = StartGame(tutorialDone: true);
		Answered();
		ProgressPopupManager.instance.ClosePopupAll(true);	// the attendance calendar (day 1 adds a mail too)
		pm.uiManager.OpenOption();
		StandInHost.Step();
		Option().buttons.Find(b => b.thisIndex == 6).button.StandInClick();	// gift box
		Answered();
		// The welcome mails come first, in their configured order, followed by the day-1
		// attendance mail.
		Assert.Equal(new[] { "crystals", "a pet", "a helmet", "출석 1일차 보상" }, GiftBoxes().Select(b => b.commentLabel.text));

		ProgressGlobalData data = ProgressGlobalData.instance;
		double cash = data.curHasCash;
		foreach (string mail in new[] { "crystals", "a pet", "a helmet" })
		{
			// The row is looked up again on each pass instead of keeping rows from one earlier
			// array.
			GiftBoxes().Single(b => b.commentLabel.text == mail).button.StandInClick();
			Answered();
		}
		// Three different grants from the three mails: 30 cash, pet 2 at level 1, and one helmet3
		// counted in the local inventory.
		Assert.Equal(cash + 30, data.curHasCash);
		Assert.Equal(1, data.FindPetLevel(2));
		Assert.Equal(1, ObscuredPrefs.GetInt("inv_helmet3_count"));

		// opened mails are gone the next time; a list the server failed to give (HTTP 400) is not handed to the next box
		ProgressPopupManager.instance.ClosePopupAll(true);
		var mails = server.Users[0].mails;
		// With the user's mail list set to null, the next list request fails. The saved list is
		// put back right after, so the following open can succeed.
		server.Users[0].mails = null;
		Option().OnClickGiftBox();
		Answered();
		server.Users[0].mails = mails;
		ProgressPopupManager.instance.ClosePopupAll(true);	// the box and the "could not connect" popup
		Option().OnClickGiftBox();
		Answered();
		// Only the unopened attendance mail is left, and cash is still up by exactly 30, so no
		// grant was repeated.
		Assert.Equal(new[] { "출석 1일차 보상" }, GiftBoxes().Select(b => b.commentLabel.text));
		Assert.Equal(cash + 30, data.curHasCash);
		Assert.Empty(StandInHost.Exceptions);
	}


	/// <summary>
	/// Starts logged in with the tutorial done, waits for the log-in answers, then closes every
	/// popup, including the attendance calendar that opens at log-in.
	/// </summary>
	static ProgressManager StartWithoutCalendar()
	{
		ProgressManager pm = StartGame(tutorialDone: true);
		Answered();
		ProgressPopupManager.instance.ClosePopupAll(true);
		return pm;
	}

	[Fact]
	public void CouponGivesItsRewardOnceAndTellsUsedOrUnknownCodes()
	{
		ProgressManager pm = StartWithoutCalendar();
		Option().OnClickCoupon();
		// One frame, so the coupon popup exists before it is looked up.
		StandInHost.Step();
		CouponPopup popup = Popup<CouponPopup>();
		// Types a code, confirms, waits for any server answer and returns the error label. The
		// label stays empty on success and when nothing was sent.
		string Redeem(string code)
		{
			popup.input.value = code;
			popup.yesButton.StandInClick();
			Answered();
			return popup.errorLabel.text;
		}
		Assert.Equal("", Redeem(""));
		Assert.Equal(0, server.CountReceived("PROGRESS_USER_COUPON"));	// an empty field sends nothing
		// An unknown code shows string 119. A first valid use leaves the label empty and raises
		// toast 330. The same code again shows string 118.
		Assert.Equal(Text(119), Redeem("NOSUCHCODE"));
		Assert.Equal("", Redeem("NEMOHEROES"));
		Assert.Equal(Text(330), Toasts(pm).Last());
		Assert.Equal(Text(118), Redeem("NEMOHEROES"));

		Option().OnClickGiftBox();
		Answered();
		// The coupon's reward is delivered as a mail rather than credited directly.
		Assert.Contains("쿠폰 보상", GiftBoxes().Select(b => b.commentLabel.text));
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void EventCouponOfItsEventGivesItsRewardOnce()
	{
		StartWithoutCalendar();
		// OnClickCouponTMon opens the event popup for the Tmon event, so the server refuses
		// another event's code below.
		Option().OnClickCouponTMon();
		StandInHost.Step();
		ytopCouponPopup popup = Popup<ytopCouponPopup>();
		string Redeem(string code)
		{
			popup.input.value = code;
			popup.yesButton.StandInClick();
			Answered();
			return popup.errorLabel.text;
		}
		Assert.Equal("", Redeem(""));
		// A code with characters other than letters and digits is refused on the client, and the
		// count check shows nothing was sent.
		Assert.Equal("영문과 숫자만 입력해 주세요", Redeem("쿠폰"));
		Assert.Equal(0, server.CountReceived("PROGRESS_USER_YTOP_COUPON"));
		Assert.Equal("잘못된 쿠폰입니다.", Redeem("YTOP2017"));	// another event's code
		Assert.Equal("성공. 선물함을 확인하세요.", Redeem("TMON2017"));
		Assert.Equal("실패. 이미 사용한 쿠폰입니다.", Redeem("TMON2017"));
		// The last request carried eventname Tmon, which the popup took from the opener that was
		// used.
		Assert.Equal("Tmon", (string)server.Received.Last().Value["eventname"]);
		Assert.Single(server.Users[0].mails, m => m.comment == "티몬 이벤트 보상");
		popup.noButton.StandInClick();
		// The same popup type, opened through OnClickCouponYTop, accepts the other event's code
		// that was refused above.
		Option().OnClickCouponYTop();	// the YTop popup holds its own event
		StandInHost.Step();
		popup = Popup<ytopCouponPopup>();
		Assert.Equal("성공. 선물함을 확인하세요.", Redeem("YTOP2017"));
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void NicknameAndScoreAreSubmittedAndTheBoardAndNeighboursShown()
	{
		// The saved main stage, 120, becomes the score sent with the nickname.
		ObscuredPrefs.SetInt("Lastest_Main_Stage_ver3", 120);
		for (int i = 1; i <= 5; i++)
			server.Users.Add(new GameServer.User { id = 100 + i, userid = "other" + i, nick = "P" + i, icon = 1, score = 95 + 10 * i });	// 105..145
		ProgressManager pm = StartWithoutCalendar();
		pm.uiManager.OpenZenrovexRanking();
		StandInHost.Step();
		NickNameSelectPopup nick = Popup<NickNameSelectPopup>();
		// A '<' in the nickname is refused on the client with a toast, before any rank update is
		// sent.
		nick.input.value = "a<b";
		nick.yesButton.StandInClick();
		Assert.Equal("사용할 수 없는 문자가 포함되어 있습니다.", Toasts(pm).Last());
		Assert.Equal(0, server.CountReceived("PROGRESS_USER_SINGLE_RANK_UPDATE"));

		nick.input.value = "Hero";
		nick.yesButton.StandInClick();
		Answered();
		Assert.Equal("Hero", ObscuredPrefs.GetString("current_profile_nickname"));
		// The server record for the logged-in userid. The single submission set both its nick and
		// its score.
		GameServer.User me = server.Users.Single(u => u.userid == ProgressUserAccountManager.instance.userid);
		Assert.Equal(("Hero", 120), (me.nick, me.score));

		RankListPopup ranks = Popup<RankListPopup>();
		// Each row flattened to "rank nick score" text, in grid order.
		string[] Board(UIGrid grid) => grid.GetComponentsInChildren<rank_box_controller>().Select(b => b.labelRank.text + " " + b.labelNickname.text + " " + b.labelScore.text).ToArray();
		// The full board sorted by score, highest first: 145, 135, 125, 120, 115, 105.
		Assert.Equal(new[] { "1 P5 145", "2 P4 135", "3 P3 125", "4 Hero 120", "5 P2 115", "6 P1 105" }, Board(ranks.gridRanker));
		// The neighbour grid shows the user's row at rank 4 among the rows around it, here ranks 2
		// to 6.
		Assert.Equal(new[] { "2 P4 135", "3 P3 125", "4 Hero 120", "5 P2 115", "6 P1 105" }, Board(ranks.gridMyRank));
		Assert.Empty(StandInHost.Exceptions);
	}
}
