// Stand-in for Stan's Assets' GooglePlayConnection, GooglePlayConnectionResult and GooglePlayManager: the result and the
// account come from the sign-in stand-in (UM_GameServiceManager.Connect).
using System;

public class GooglePlayConnectionResult
{
	public bool IsSuccess;
}

public static class GooglePlayConnection
{
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

	static GooglePlayConnection() => UnityEngine.StandInHost.Resetting += () => ActionConnectionResultReceived = null;

	internal static void RaiseResult(GooglePlayConnectionResult result) => ActionConnectionResultReceived?.Invoke(result);
}

public class GooglePlayManager : SA.Common.Pattern.Singleton<GooglePlayManager>
{
	public string currentAccount;
}
