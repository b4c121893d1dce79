// Stand-in for Stan's Assets' UM_GameServiceManager (sign-in and leaderboards, not rebuilt): Connect signs in one local
// player on a later frame (Google Play's and Game Center's account id, the connected events); a submitted score is kept
// and its event fires with success; the leaderboard UI is only counted. Nothing is connected until Connect is called.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum UM_ConnectionState { DISCONNECTED, CONNECTED }

public class UM_LeaderboardResult
{
	public bool IsSucceeded;
	public SA.Common.Models.Error Error;
}

public class UM_GameServiceManager : SA.Common.Pattern.Singleton<UM_GameServiceManager>
{
	/// The account of the phone's one player.
	public const string LocalPlayerId = "local.player@phone.example";

	public static event Action OnPlayerConnected;
	public static event Action<UM_LeaderboardResult> ActionScoreSubmitted;

	// a new process after StandInHost.Reset: no one signed in or listening
	static UM_GameServiceManager() => StandInHost.Resetting += () => { OnPlayerConnected = null; ActionScoreSubmitted = null; GameCenterManager.Player = null; };

	public UM_ConnectionState ConnectionSate { get; private set; }

	/// The stand-in's record: the last score submitted to each leaderboard, and how often the leaderboards were shown.
	public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
	public int LeaderBoardsShown;

	public void Connect() => StandInHost.Post(() =>
	{
		ConnectionSate = UM_ConnectionState.CONNECTED;
		GooglePlayManager.Instance.currentAccount = LocalPlayerId;
		GameCenterManager.Player = new GK_Player { Id = LocalPlayerId };
		GooglePlayConnection.RaiseResult(new GooglePlayConnectionResult { IsSuccess = true });
		OnPlayerConnected?.Invoke();
	});

	public void Disconnect() => ConnectionSate = UM_ConnectionState.DISCONNECTED;

	public void SubmitScore(string leaderboardId, long score)
	{
		Scores[leaderboardId] = score;
		StandInHost.Post(() => ActionScoreSubmitted?.Invoke(new UM_LeaderboardResult { IsSucceeded = true }));
	}

	public void ShowLeaderBoardsUI() => LeaderBoardsShown++;
	public void ShowAchievementsUI() { }
	public void IncrementAchievement(string achievementId, float percentages) { }
}
