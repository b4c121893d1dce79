// Stand-in for Stan's Assets' GoogleCloudMessageService and GP_GCM_RegistrationResult (push registration fails on a later frame; no message is ever loaded).
using System;

public class GP_GCM_RegistrationResult
{
	public bool isSuccess;
}

public class GoogleCloudMessageService : SA.Common.Pattern.Singleton<GoogleCloudMessageService>
{
	public static event Action<GP_GCM_RegistrationResult> ActionCMDRegistrationResult;
	public static event Action<string> ActionCouldMessageLoaded;

	public string registrationId;

	public void RgisterDevice()
		=> UnityEngine.StandInHost.Post(() => ActionCMDRegistrationResult?.Invoke(new GP_GCM_RegistrationResult { isSuccess = false }));

	public void LoadLastMessage() { }
}
