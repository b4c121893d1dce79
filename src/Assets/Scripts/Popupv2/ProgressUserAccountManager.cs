/*
 * Manages the player's server account through a singleton that is created on first use and kept
 * across scenes. It connects to the platform game service, takes the player id and asks the server
 * for user info. A non-ok info reply leads to a join, and a successful join leads to a second info
 * query. Every HTTP reply goes through Recv, which dispatches on the packet id. Update runs two
 * 20-second countdowns that switch the game to offline mode if no reply clears them. The class
 * also submits leaderboard scores and opens the retry, attendance and gift popups.
 */
using UnityEngine;
using LitJson;
using CodeStage.AntiCheat.ObscuredTypes;

public class ProgressUserAccountManager : MonoBehaviour {

    public bool isDebug;

    /// <summary>
    /// Set true by an ok user-info reply, by a non-ok join reply, and in Awake for any language
    /// other than jp.
    /// </summary>
    public bool isAuntificated;

    private string mUserKey;	

    private string mUserID;

    public string playerId = string.Empty;

	public string userkey {
		get{ return mUserKey; }
		set{ mUserKey = value; }
	}

    public string userid
    {
        get { return mUserID; }
        set { mUserID = value; }
    }

	static ProgressUserAccountManager mInstance;
	/// <summary>
	/// Looks for an existing component in the scene first. If none exists, it creates a new
	/// GameObject carrying one, and Awake then keeps that object across scene loads.
	/// </summary>
	public static ProgressUserAccountManager instance {
		get
		{
            if (mInstance == null)
            {
                mInstance = FindObjectOfType(typeof(ProgressUserAccountManager)) as ProgressUserAccountManager;

                if (mInstance == null)
                {
                    GameObject go = new GameObject("ProgressUserAccountManager");
                    mInstance = go.AddComponent<ProgressUserAccountManager>();
                }
            }
            return mInstance;
		}
	}

	[HideInInspector]
	public bool bUsefulVersion = false;

    /// <summary>
    /// Client build number. It is sent on join and compared with the server's playable_version: the
    /// version reply marks the client usable only when this value is at least that minimum.
    /// </summary>
    private const int version = 71;

    //server version 0, 1
    public int serverVersion = 0;

    public bool versionCheckStart = false;
    public bool googleLoginSuccess = false;
    public bool loginCheckStart = false;

	private string leaderBoardId = "LeaderBoard_TopStage";
    private float connectingTime = 20;//sec
    private float versionConnectingTime = 20;//sec

	public bool isSavedInClient
	{
		// With serverVersion 0 this reads true whatever was stored. From 1 up it reads the stored
		// flag, which defaults to false. The setter stores the value in every case.
		get{ 
            if (serverVersion >= 1) {
                return ObscuredPrefs.GetBool("isSavedInClient", false);
            }
		    return true;
		
		}
		set{ ObscuredPrefs.SetBool("isSavedInClient", value); }
	}

    public string GetUserKey()
    {
        // Debug mode replaces the key received from the server with a fixed one.
        if (isDebug)
        {
            return "debug.user@mail.example";
        }
        return userkey;
    }

	void Awake()
	{
        isDebug = false;
        // A stored server version always wins. Without one, the default is 0 when the prologue
        // flag is set and 1 otherwise.
        if (ProgressGlobalData.instance.showPrologue) {
            serverVersion = ObscuredPrefs.GetInt("serverVersion", 0);
        }
        else {
            serverVersion = ObscuredPrefs.GetInt("serverVersion", 1);
        }
		GameObject.DontDestroyOnLoad(gameObject);
		// Outside jp, the login flow counts as done: the client is marked usable and authenticated
		// without any server check.
		if(ProgressGlobalData.instance.lang != GameLanguege.jp)
		{
			loginCheckStart = false;
			bUsefulVersion = true;
			isAuntificated = true;
		}
	}

	void Start () {
    }

	public void Init()
	{
		// The event handlers are attached first. Then either the connected path runs at once or a
		// connection is requested.
		UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;

		UM_GameServiceManager.ActionScoreSubmitted += HandleActionScoreSubmitted;


		if (Application.platform == RuntimePlatform.Android)
		{
			GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
		}

		if(UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED)
		{
			OnPlayerConnected();
		}
		else
		{
			Connect();
		}
	}

	public void Connect()
	{
        // Debug mode skips the game service and goes straight to the user-info query with the
        // fixed key.
        if (isDebug)
        {
            SendUserInfo();
        }
        else
		    UM_GameServiceManager.Instance.Connect();
	}

	public void DisConnect()
	{
		UM_GameServiceManager.Instance.Disconnect();	
	}

	void ActionConnectionResultReceived (GooglePlayConnectionResult result)
    {
	    if (result.IsSuccess) {
	       googleLoginSuccess = result.IsSuccess;

	    } else {
	      	googleLoginSuccess = result.IsSuccess;
	    }
	}

	public void SubmitAndShowLeaderBoard()
	{
		if(UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED)
		{
			// Scores are submitted only for dungeon version 2 or later. Below that, a connected
			// player gets nothing, while a player who is not connected sees a toast.
			if(ProgressGlobalData.instance.playInfo_CoreDungeon.DungeonVersion >=2)
			{
				int Max= ProgressGlobalData.instance.playInfo_CoreDungeon.lastestClearMainStage;
					
				UM_GameServiceManager.Instance.SubmitScore(leaderBoardId, Max);
				UM_GameServiceManager.Instance.ShowLeaderBoardsUI();
			}
		}
		else
		{
			ProgressManager.instance.ShowToastMessage(ProgressStringSet.instance.GetString(482));
		}
		
	}

	public void ClearAchivement(string achievementID, float ratio)
	{
	}

	void HandleActionScoreSubmitted (UM_LeaderboardResult res) {

		// The handler removes itself after the first result, so later submissions show no failure
		// message unless it is subscribed again.
		UM_GameServiceManager.ActionScoreSubmitted -= HandleActionScoreSubmitted;
		
		if(res.IsSucceeded) {
			
		} else {
			AndroidMessage.Create("Score submission failed", res.Error.Code + " / " + res.Error.Description);
		}
	}

	private void Update()
	{
        // Each countdown starts at 20 seconds. At zero with no reply, it stops the spinner,
        // switches to offline mode, sets the gift-popup flag, marks the version usable and resets
        // itself. Recv clears a flag when the matching reply is handled, which ends that countdown
        // early.
        if (versionCheckStart)
        {
            versionConnectingTime -= Time.deltaTime;
            if (versionConnectingTime <= 0)
            {
                SetActivityIndicatorStyle(false);
                ProgressGlobalData.instance.isOfflineMode = true;
                ProgressGlobalData.instance.isCloseGiftPopup = true;
                bUsefulVersion = true;
                versionConnectingTime = 20; //sec
                versionCheckStart = false;
            }
        }
        if (loginCheckStart)
        {
            connectingTime -= Time.deltaTime;
            if(connectingTime <=0)
            {
                SetActivityIndicatorStyle(false);
                ProgressGlobalData.instance.isOfflineMode = true;
                ProgressGlobalData.instance.isCloseGiftPopup = true;
                bUsefulVersion = true;
                connectingTime = 20; //sec
                loginCheckStart = false;
            }
        }

	}

	//try user account login or join
	void OnPlayerConnected()
	{
		// Takes the account id from Google Play on Android or from Game Center on iOS. On other
		// platforms playerId keeps its previous value. A server login follows only for jp.
		if(Application.platform==RuntimePlatform.Android )
		{
			playerId = GooglePlayManager.Instance.currentAccount;
		}else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			playerId = GameCenterManager.Player.Id;
		}

        ProgressGlobalData.instance.isOfflineMode = false;
        if (ProgressGlobalData.instance.lang == GameLanguege.jp)
        {
            SendUserInfo();
        }
	}

    void SetActivityIndicatorStyle(bool isStart)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (isStart)
            {
                Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
                Handheld.StartActivityIndicator();
            }
            else
            {
                Handheld.StopActivityIndicator();
            }
        }
    }

    public void SendVersionCheck()
    {
        SetActivityIndicatorStyle(true);
        ProgressQuerryController.instance.UserVersion(new ProgressQuerryController.OnRecvDelegate(Recv));
        versionCheckStart = true;
        versionConnectingTime = 20; //sec
    }

	public void SendUserInfo () {
        if (isDebug)
        {
            ProgressQuerryController.instance.UserInfoQuerry(GetUserKey(), new ProgressQuerryController.OnRecvDelegate(Recv));
        }
        else
        {
            // On Android an empty id stops here with a toast and no countdown. On iOS an empty id
            // opens the retry popup instead. Outside debug, other platforms send nothing.
            if (Application.platform == RuntimePlatform.Android) { 
                if (playerId == null || playerId == string.Empty)
                {
                    AndroidToast.ShowToastNotification("Googleにログイン失敗");
                    return;
                }
                loginCheckStart = true;
                connectingTime = 20; //sec
                ProgressQuerryController.instance.UserInfoQuerry(playerId, new ProgressQuerryController.OnRecvDelegate(Recv));
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer) { 
                if (playerId != null && playerId != string.Empty)
                {
                    loginCheckStart = true;
                    connectingTime = 20; //sec
                    ProgressQuerryController.instance.UserInfoQuerry(playerId, new ProgressQuerryController.OnRecvDelegate(Recv));
                }
                else
                {
                    OpenRetryPopup();
                }
            }
        }
	}

	void SendUserJoin()
	{
        if (isDebug)
        {
            int platform = 3;
            ProgressQuerryController.instance.UserJoinQuerry(GetUserKey(), platform, version, new ProgressQuerryController.OnRecvDelegate(Recv));
        }
        else
        {
            // The login countdown starts before the id check, so an empty id still reaches the
            // 20-second offline fallback in Update.
            loginCheckStart = true;
            connectingTime = 20; //sec
            // The platform code starts at 3 and becomes 2 on Android. The join is sent only for jp
            // with a non-empty id.
            int platform = 3;
            if (playerId == null || playerId == string.Empty)
            {
                return;
            }
            if (ProgressGlobalData.instance.lang == GameLanguege.jp)
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    platform = 2;
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    platform = 3;
                }
                ProgressQuerryController.instance.UserJoinQuerry(playerId, platform, version, new ProgressQuerryController.OnRecvDelegate(Recv));
            }
        }
	}

	void OpenRetryPopup()
	{
        // Sets the gift-popup flag and shows an informational popup with a message that depends on
        // the platform. The popup's button has no target.
        ProgressGlobalData.instance.isCloseGiftPopup = true;
        if (Application.platform == RuntimePlatform.Android)
        {
            ProgressPopupManager.instance.OpenPopup(ProgressStringSet.instance.GetString(249), ProgressStringSet.instance.GetString(480), null, ProgressStringSet.instance.GetString(148), string.Empty, true);
        }else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            ProgressPopupManager.instance.OpenPopup(ProgressStringSet.instance.GetString(249), ProgressStringSet.instance.GetString(481), null, ProgressStringSet.instance.GetString(148), string.Empty, true);
        }
	}

	//load global data
	public void LoadGame()
	{
		// Requests saved data for the server user id taken from the last ok user-info reply.
		ProgressQuerryController.instance.UserLoadData(userid, new ProgressQuerryController.OnRecvDelegate(Recv));
	}

	public void SendUserLogin()
	{
	}

	void Recv(PID pid, BestHTTP.HTTPRequestStates state, string jsonData)
	{
		// Only Finished replies are parsed. Among the other states, only a timed-out version check
		// is handled: the version is marked usable and the retry popup is offered.
		if(state == BestHTTP.HTTPRequestStates.Finished)
		{
			if(pid == PID.PROGRESS_USER_INFO)
			{
                SetActivityIndicatorStyle(false);
                loginCheckStart = false;
				// Each reply is first parsed as a generic packet to read its status, then parsed
				// again as its specific packet type when the status is ok.
				ProgressMsgPacket msgPacket = JsonMapper.ToObject<ProgressMsgPacket>(jsonData);	
				
				if(msgPacket.status =="ok")
				{
					ProgressUserInfoPacket resultPacket = JsonMapper.ToObject<ProgressUserInfoPacket>(jsonData);
					userkey = resultPacket.data.userkey;
					userid = resultPacket.data.userid;
                   isAuntificated = true;
                    
				}
                else
                {
                    // A non-ok info reply leads to a join request, and an ok reply to that join
                    // triggers another info query.
                    SendUserJoin();
                }
			} 
			else if(pid == PID.PROGRESS_USER_JOIN)
			{
                loginCheckStart = false;
				ProgressMsgPacket msgPacket = JsonMapper.ToObject<ProgressMsgPacket>(jsonData);

				if(msgPacket.status=="ok")
				{
					SendUserInfo();
				}
				else
				{
					// A non-ok join still sets the authenticated flag, and this path leaves
					// userkey and userid unset.
					isAuntificated = true;
				}

			} 
			else if(pid == PID.PROGRESS_USER_LOGIN)
			{
				ProgressMsgPacket msgPacket = JsonMapper.ToObject<ProgressMsgPacket>(jsonData);
				if(msgPacket.status =="ok")
				{
					ProgressLoginMsgPacket result = JsonMapper.ToObject<ProgressLoginMsgPacket>(jsonData);

					OpenAttendPopup(result.nth, result.rewardtable);
				}
                else
                {
                    ProgressGlobalData.instance.isCloseGiftPopup = true;
                }
			} else if(pid == PID.PROGRESS_USER_VERSION)
            {
                SetActivityIndicatorStyle(false);
                ProgressVersionPacket msgPacket = JsonMapper.ToObject<ProgressVersionPacket>(jsonData);

                if (msgPacket.status == "ok") {
                      versionCheckStart = false;
                      // With version 71, a playable_version of 70 or 71 makes the client usable,
                      // while 72 opens the update popup, whose button calls OpenMarket on this
                      // object. A non-ok status leaves versionCheckStart set, so the countdown in
                      // Update later marks the version usable.
                      if(version >= msgPacket.data.playable_version)
                        {
                            bUsefulVersion = true;
                        }
                    else
                        {
                         ProgressPopupManager.instance.OpenPopup(ProgressStringSet.instance.GetString(249), ProgressStringSet.instance.GetString(250), this, ProgressStringSet.instance.GetString(148), "OpenMarket", false);

                        }
                }
			}
		}
        else
        {
            if (pid == PID.PROGRESS_USER_VERSION && state == BestHTTP.HTTPRequestStates.TimedOut)
            {
                bUsefulVersion = true;
                OpenRetryPopup();
            }
        }
	}

	void OpenMarket()
	{
		// Opens the store page and then quits the app.
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.madcatgames.nemoheroes.progress");
		Application.Quit();
	}

	void OpenAttendPopup(int nth, ProgressAttendTable rewardtable)
	{
		ProgressNonButtonPopup popup = ProgressPopupManager.instance.OpenPopup("Progress Attend Popup", "출석체크", string.Empty, null, "선물받기", string.Empty, true);
		// The attendance popup is opened by name, and its AttendPopup component receives the day
		// count and the reward table.
		popup.GetComponent<AttendPopup>().Init(nth, rewardtable);
	}

	public void OnClickGiftBox()
	{
		ProgressPopupManager.instance.OpenPopup("Progress Gift Popup", ProgressStringSet.instance.GetString(97), string.Empty, null, ProgressStringSet.instance.GetString(134), string.Empty, true);
	}


}
