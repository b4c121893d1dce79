/*
 * Connects Google Cloud Messaging events to this component. The static RgisterDevice starts
 * registration through the service singleton. A successful result passes the singleton's
 * registrationId to SendGCMRegId; a failure shows a native popup.
 */
using UnityEngine;

public class ProgressGCM : MonoBehaviour {

	// Use this for initialization
	void Start () {

		// Handlers attach only when Start runs, so this component must be started before a
		// registration result arrives for it to be handled here.
		GoogleCloudMessageService.ActionCMDRegistrationResult += HandleActionCMDRegistrationResult;
		GoogleCloudMessageService.ActionCouldMessageLoaded += OnMessageLoaded;


	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public static void RgisterDevice() 
	{
		SA.Common.Pattern.Singleton<GoogleCloudMessageService>.Instance.RgisterDevice();		
	}

	void SendGCMRegId( string gcmRegId )
	{
	}

	private void RecvGCMRegId(PID pid, string jsonData)
	{
	}

	void HandleActionCMDRegistrationResult (GP_GCM_RegistrationResult res) 
	{
		if(res.isSuccess) 
		{
			this.SendGCMRegId( SA.Common.Pattern.Singleton<GoogleCloudMessageService>.Instance.registrationId );
		} 
		else 
		{
			AN_PoupsProxy.showMessage ("Reg Failed", "GCM Registration failed :(");
		}
	}


	void OnMessageLoaded(string msg) 
	{
	}
}
