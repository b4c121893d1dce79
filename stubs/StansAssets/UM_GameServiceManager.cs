// Stand-in for Stan's Assets' UM_GameServiceManager (game services are never connected: Connect does nothing and no event fires).
using System;

public enum UM_ConnectionState { DISCONNECTED, CONNECTED }

public class UM_LeaderboardResult
{
	public bool IsSucceeded;
	public SA.Common.Models.Error Error;
}

public class UM_GameServiceManager : SA.Common.Pattern.Singleton<UM_GameServiceManager>
{
	public static event Action OnPlayerConnected;
	public static event Action<UM_LeaderboardResult> ActionScoreSubmitted;

	public UM_ConnectionState ConnectionSate => UM_ConnectionState.DISCONNECTED;

	public void Connect() { }
	public void Disconnect() { }
	public void SubmitScore(string leaderboardId, long score) { }
	public void ShowLeaderBoardsUI() { }
	public void ShowAchievementsUI() { }
	public void IncrementAchievement(string achievementId, float percentages) { }
}
