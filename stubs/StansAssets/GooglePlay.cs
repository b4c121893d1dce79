// Stand-in for Stan's Assets' GooglePlayConnection, GooglePlayConnectionResult and GooglePlayManager (never signed in: no account, no event).
using System;

public class GooglePlayConnectionResult
{
	public bool IsSuccess;
}

public static class GooglePlayConnection
{
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;
}

public class GooglePlayManager : SA.Common.Pattern.Singleton<GooglePlayManager>
{
	public string currentAccount;
}
