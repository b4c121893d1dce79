/*
 * Sends the game's server requests and routes each HTTP response back to the caller that asked for
 * it. Every query method fills a packet, hands it to PacketManager.instance.Connect with Recv as
 * the completion handler, and records the caller's delegate in callbackList under the request's
 * PID. Recv reads the PID from the request's Tag, takes the earliest pending entry with that PID
 * out of the list, and calls it with either the decoded body or a null body plus a failure state.
 * After a failed response the removed entry is parked in reConnectCallback, and ReConnect, which
 * Recv names to the error popup, puts it back before asking PacketManager to resend.
 */
using System.Collections.Generic;
using BestHTTP;
using UnityEngine;
using UnityEngine.Events;

public class ProgressQuerryController : MonoBehaviour
{
	private static ProgressQuerryController mInstance = null;
	/// <summary>
	/// Counts consecutive failed responses with status 500; it goes back to 0 on any successful
	/// response and each time the retry popup is shown, so during a run of 500s the popup appears
	/// on every fifth one.
	/// </summary>
	int reConnectCount = 0;
	public static ProgressQuerryController instance
	{
		get
		{
			// Takes the first component found in the loaded scenes; this getter marks only an
			// object it creates itself as DontDestroyOnLoad, and an instance found in the scene is
			// left as it is.
			if( mInstance == null )
			{
				mInstance = FindObjectOfType<ProgressQuerryController>();
				if( mInstance == null )
				{
					GameObject go = new GameObject("ProgressQuerryController");
					mInstance = go.AddComponent<ProgressQuerryController>();
					DontDestroyOnLoad(mInstance.gameObject);
				}
			}
			
			return mInstance;
		}
	}

	/// <summary>
	/// jsonData carries the decoded body only for a successful Finished request; every failure path
	/// passes null, and a Finished response that is not a success is reported as
	/// HTTPRequestStates.Error rather than Finished.
	/// </summary>
	public delegate void OnRecvDelegate( PID pid, HTTPRequestStates state, string jsonData );
	
	void Start ()
	{
		
	}
	
	void Update ()
	{
	}

	/// <summary>
	/// Pending callbacks in registration order. Entries are keyed only by PID, so two outstanding
	/// requests with the same PID are answered first in, first out: the first response to arrive
	/// goes to the earliest entry, whichever request it belongs to.
	/// </summary>
	private List< ProgressCallback > callbackList = new List< ProgressCallback >();
	private ProgressCallback reConnectCallback = null;	// the failed request's callback, back in the list when ReConnect sends it again

	#region Progress_Querry

	public void MakePayLoadQuerry(string productid, OnRecvDelegate onRecv)
	{
		PID pid = PID.PROGRESS_MAKE_PAYLOAD;
		MakePayloadPacket packet = new MakePayloadPacket();
		packet.productid = productid;

		PacketManager.instance.Connect( pid, packet, Recv );
		// Registered after Connect; Recv finds this entry by pid when the reply comes back, as in
		// most of the methods below.
		callbackList.Add( new ProgressCallback( pid, onRecv ) );
	}

	public void CheckPayLoadQuerry(string productid, string payload, OnRecvDelegate onRecv)
	{
		PID pid = PID.PROGRESS_CHECK_PAYLOAD;
		CheckPayloadPacket packet = new CheckPayloadPacket();
		packet.productid = productid;
		packet.payload = payload;
		
		PacketManager.instance.Connect( pid, packet, Recv );
		callbackList.Add( new ProgressCallback( pid, onRecv ) );
	}

	public void RequestItemQuerry(string productid, string payload, string token, string userid, OnRecvDelegate onRecv)
	{
		PID pid = PID.PROGRESS_REQUEST_ITEM;
		RequestItemPacket packet = new RequestItemPacket();
		packet.productid = productid;
		packet.payload = payload;
		packet.token = token;
		packet.userid = userid;
		
		PacketManager.instance.Connect( pid, packet, Recv );
		callbackList.Add( new ProgressCallback( pid, onRecv ) );
	}
	#endregion Progress_Querry

	#region User_Querry

	public void UserInfoQuerry(string userkey, OnRecvDelegate onRecv)
	{
		PID pid = PID.PROGRESS_USER_INFO;
		// Here the callback is registered before Connect, so the entry already exists whenever
		// Recv looks it up.
		callbackList.Add( new ProgressCallback( pid, onRecv ) );

		UserKeyPacket packet = new UserKeyPacket();
		packet.userkey = userkey;
		PacketManager.instance.Connect( pid, packet, Recv );
	}

	public void UserJoinQuerry(string userkey, int platform, int version, OnRecvDelegate onRecv)
	{
		PID pid = PID.PROGRESS_USER_JOIN;
		callbackList.Add( new ProgressCallback( pid, onRecv ) );

		ProgressUserJoinPacket packet = new ProgressUserJoinPacket();
		packet.userkey = userkey;
		packet.platform = platform;
		packet.version = version;
		PacketManager.instance.Connect( pid, packet, Recv );
	}
	public void UserLoginQuerry(string userid, OnRecvDelegate onRecv, int platformid = 0)
	{
		// Passes false, so an empty id only writes a log line instead of showing the toast;
		// nothing is sent and onRecv is never called.
		if( CheckUseful( userid, false ) )
		{
			PID pid = PID.PROGRESS_USER_LOGIN;
			callbackList.Add( new ProgressCallback( pid, onRecv ) );
			
			ProgressLoginPacket packet = new ProgressLoginPacket();
			packet.userid = userid;
			// platformid stays 3 for every language except jp; under jp it becomes 2 on Android
			// and stays 3 on iPhone and on any other platform.
			packet.platformid = 3;
			if(ProgressGlobalData.instance.lang == GameLanguege.jp)
			{
				
				if (Application.platform == RuntimePlatform.IPhonePlayer)
				{
					packet.platformid = 3;
				}
				else if (Application.platform == RuntimePlatform.Android)
				{
					packet.platformid = 2;
				}
			}
			PacketManager.instance.Connect( pid, packet, Recv );
		}
		else
		{
			Debug.Log( "UserLoginQuerry, CheckUseful Failed: "+ userid );
		}
	}

	public void UserMailCheck(string userid, OnRecvDelegate onRecv)
	{
		// When CheckUseful fails, this and every other guarded method returns without sending or
		// registering anything, so the caller's onRecv is never invoked.
		if( !CheckUseful( userid, true ) )
			return;

		PID pid = PID.PROGRESS_USER_MAIL_CHECK;

		ProgressUserMailCheckPacket packet = new ProgressUserMailCheckPacket();
		packet.userid = userid;
		PacketManager.instance.Connect( pid, packet, Recv );
		callbackList.Add( new ProgressCallback( pid, onRecv ) );
	}

	public void UserMailOpen(string userid, int nth, OnRecvDelegate onRecv)
	{
		if( !CheckUseful( userid, true ) )
			return;

		PID pid = PID.PROGRESS_USER_MAIL_OPEN;
		
		ProgressUserMailOpenPacket packet = new ProgressUserMailOpenPacket();
		packet.userid = userid;
		packet.nth = nth;
		PacketManager.instance.Connect( pid, packet, Recv );
		callbackList.Add( new ProgressCallback( pid, onRecv ) );
	}

	public void UserPresentInfo(string presentid, OnRecvDelegate onRecv)
	{
		PID pid = PID.PROGRESS_USER_PRESENT_INFO;
		
		ProgressUserPresentCheckPacket packet = new ProgressUserPresentCheckPacket();
		packet.presentid = presentid;
		PacketManager.instance.Connect( pid, packet, Recv );
		callbackList.Add( new ProgressCallback( pid, onRecv ) );
	}

	public void UserStageList(string userkey, OnRecvDelegate onRecv)
	{
		if( !CheckUseful( userkey, true ) )
			return;

		PID pid = PID.PROGRESS_USER_STAGE_LIST;
		ProgressStageListPacket packet = new ProgressStageListPacket();
		packet.userkey = userkey;
		PacketManager.instance.Connect( pid, packet, Recv );
		callbackList.Add( new ProgressCallback( pid, onRecv ) );
	}

	public void UseYTopCoupon(string userid, string _eventname, string coupon, OnRecvDelegate onRecv)
	{
		if( !CheckUseful( userid, true ) )
			return;
		
		PID pid = PID.PROGRESS_USER_YTOP_COUPON;
		
		ProgressYTopCouponPacket packet = new ProgressYTopCouponPacket();
		packet.userid = userid;
		packet.couponcode = coupon;
		packet.eventname = _eventname;

		
		
		PacketManager.instance.Connect( pid, packet, Recv );
		callbackList.Add( new ProgressCallback( pid, onRecv ) );
	}

	public void UserCoupon(string userid, string coupon, OnRecvDelegate onRecv)
	{
		if( !CheckUseful( userid, true ) )
			return;
		
		PID pid = PID.PROGRESS_USER_COUPON;
		
		ProgressCouponPacket packet = new ProgressCouponPacket();
		packet.userid = userid;
		packet.coupon = coupon;
		PacketManager.instance.Connect( pid, packet, Recv );
		callbackList.Add( new ProgressCallback( pid, onRecv ) );
	}

	public void BlackUserInfo(string userid,  OnRecvDelegate onRecv)
	{
		if( !CheckUseful( userid, true ) )
			return;
	
		PID pid = PID.PROGRESS_USER_BLACKLIST_INFO;
		UserKeyPacket packet = new UserKeyPacket();
		// The user id travels in the packet's userkey field.
		packet.userkey = userid;
		PacketManager.instance.Connect( pid, packet, Recv );
		
		callbackList.Add( new ProgressCallback( pid, onRecv ) );
		
	}

	/// <summary>
	/// Several values land in packet fields with different names: _cntAcending goes to pullback,
	/// _gainedCube to gaincube, _skillCube to usedskillcube and lastestStage to clearstage;
	/// _skillCube comes after lastestStage in the parameter list.
	/// </summary>
	public void UserMoneyCheck(string userid, double _cash, double _nyanco, double _cube, double _redcube, double _usedCube, double _usedRedCube, double _cntAcending, double _gainedCube, int lastestStage, double _skillCube, OnRecvDelegate onRecv)
	{
		if( !CheckUseful( userid, true ) )
			return;
		
		PID pid = PID.PROGRESS_USER_MONEY_CHECK;		
		ProgressUserMoneyCheckPacket packet = new ProgressUserMoneyCheckPacket();
		packet.userid = userid;
		packet.cash = _cash;
		packet.nyanco = _nyanco;
		packet.cube = _cube;
		packet.redcube = _redcube;
		packet.usedcube = _usedCube;
		packet.usedredcube = _usedRedCube;
		packet.pullback = _cntAcending;
		packet.gaincube = _gainedCube;
		packet.usedskillcube = _skillCube;
		packet.clearstage = lastestStage;
		PacketManager.instance.Connect( pid, packet, Recv );
		callbackList.Add( new ProgressCallback( pid, onRecv ) );
	}

	public void UserVersion(OnRecvDelegate onRecv)
	{
		PID pid = PID.PROGRESS_USER_VERSION;

		ProgressGetInfoPatet packet = new ProgressGetInfoPatet();
		// UserVersion, UserNotify and UserGetTime all send the same fixed userkey literal, so
		// these requests never depend on the signed-in user.
		packet.userkey = "111111111";
		PacketManager.instance.Connect( pid, packet, Recv );
		
		callbackList.Add( new ProgressCallback( pid, onRecv ) );
	}

	public void UserNotify(OnRecvDelegate onRecv)
	{
		PID pid = PID.PROGRESS_USER_NOTIFY;

		ProgressGetInfoPatet packet = new ProgressGetInfoPatet();
		packet.userkey = "111111111";
		PacketManager.instance.Connect( pid, packet, Recv );
		
		callbackList.Add( new ProgressCallback( pid, onRecv ) );
	}
	public void UserGetTime(OnRecvDelegate onRecv)
	{
		PID pid = PID.PROGRESS_USER_GETTIME;
		
		ProgressGetInfoPatet packet = new ProgressGetInfoPatet();
		packet.userkey = "111111111";
		PacketManager.instance.Connect( pid, packet, Recv );
		
		callbackList.Add( new ProgressCallback( pid, onRecv ) );
	}
	public void UserSaveData(string userid, string savedata,  OnRecvDelegate onRecv)
	{
		if( !CheckUseful( userid, true ) )
			return;

		PID pid = PID.PROGRESS_USER_SAVE;
		
		ProgressSavePacket packet = new ProgressSavePacket();
		packet.userid = userid;
		packet.save = savedata;
		PacketManager.instance.Connect( pid, packet, Recv );
		callbackList.Add( new ProgressCallback( pid, onRecv ) );
	}

	public void UserLoadData(string userid,  OnRecvDelegate onRecv)
	{
		// Unlike CheckUseful, a missing id here opens a popup with string 482 instead of a toast;
		// as there, no request is sent and no callback is registered.
		if(userid == null || userid == string.Empty )
		{
			ProgressPopupManager.instance.OpenPopup(string.Empty, ProgressStringSet.instance.GetString(482), true );
		
			return;
		}

		PID pid = PID.PROGRESS_USER_LOAD;
		
		ProgressSendLoadPacket packet = new ProgressSendLoadPacket();
		packet.userid = userid;
		PacketManager.instance.Connect( pid, packet, Recv );
		callbackList.Add( new ProgressCallback( pid, onRecv ) );
	}
	#endregion User_Querry

	#region UserRankSend
	public void UserRankList(string userid, OnRecvDelegate onRecv)
	{
		if( !CheckUseful( userid, true ) )
			return;
		
		PID pid = PID.PROGRESS_USER_RANKLIST;
		
		// UserRankList, UserGetMyRank and UserRankDungeon send the same packet type with only
		// userid set; the PID passed to Connect is the only difference between them.
		ProgressSendDungeonPacket packet = new ProgressSendDungeonPacket();
		packet.userid = userid;
		PacketManager.instance.Connect( pid, packet, Recv );
		callbackList.Add( new ProgressCallback( pid, onRecv ) );
	}

	public void UserGetMyRank(string userid, OnRecvDelegate onRecv)
	{
		if( !CheckUseful( userid, true ) )
			return;
		
		PID pid = PID.PROGRESS_USER_GETMYRANK;
		
		ProgressSendDungeonPacket packet = new ProgressSendDungeonPacket();
		packet.userid = userid;
		PacketManager.instance.Connect( pid, packet, Recv );
		callbackList.Add( new ProgressCallback( pid, onRecv ) );
	}

	public void UserRankDungeonClear(string userid, long score, string nickname, string comment, OnRecvDelegate onRecv)
	{
		if( !CheckUseful( userid, true ) )
			return;
		
		PID pid = PID.PROGRESS_USER_DUNGEONCLEAR;
		
		ProgressSendDungeonClearPacket packet = new ProgressSendDungeonClearPacket();
		packet.userid = userid;
		packet.score = score;
		packet.nickname = nickname;
		packet.comment = comment;
		PacketManager.instance.Connect( pid, packet, Recv );
		callbackList.Add( new ProgressCallback( pid, onRecv ) );
	}

	public void UserRankDungeon(string userid, OnRecvDelegate onRecv)
	{
		if( !CheckUseful( userid, true ) )
			return;
		
		PID pid = PID.PROGRESS_USER_RANKDUNGEON;
		
		ProgressSendDungeonPacket packet = new ProgressSendDungeonPacket();
		packet.userid = userid;
		PacketManager.instance.Connect( pid, packet, Recv );
		callbackList.Add( new ProgressCallback( pid, onRecv ) );
	}

	public void UserReport(string userid, string api, OnRecvDelegate onRecv)
	{
		if( !CheckUseful( userid, true ) )
			return;
		
		PID pid = PID.PROGRESS_USER_REPORT;
		
		ProgressSendReport packet = new ProgressSendReport();
		packet.userid = userid;
		packet.api = api;
		
		PacketManager.instance.Connect( pid, packet, Recv );
		callbackList.Add( new ProgressCallback( pid, onRecv ) );
	}
	#endregion UserRankSend

	#region UserSingleRank
	public void UpdateSingleScore(string userid, string nickname, int icon, int score, OnRecvDelegate onRecv)
	{
		if( !CheckUseful( userid, true ) )
			return;
		
		PID pid = PID.PROGRESS_USER_SINGLE_RANK_UPDATE;
		
		ProgressSendMySingleScore packet = new ProgressSendMySingleScore();
		packet.userid = userid;
		packet.icon = icon;
		packet.score = score;
		packet.nick = nickname;
		PacketManager.instance.Connect( pid, packet, Recv );
		callbackList.Add( new ProgressCallback( pid, onRecv ) );
	}

	public void GetSingleRanker_List(string userid, OnRecvDelegate onRecv)
	{
		if( !CheckUseful( userid, true ) )
			return;

		PID pid = PID.PROGRESS_USER_SINGLE_RANK_GETRANKER_LIST;

		callbackList.Add( new ProgressCallback( pid, onRecv ) );
		
		
		UserIDPacket packet = new UserIDPacket();
		packet.userid = userid;
		PacketManager.instance.Connect( pid, packet, Recv );
	}

	public void GetSingleMyRank_List(string userid, OnRecvDelegate onRecv)
	{
		if( !CheckUseful( userid, true ) )
			return;
		
		PID pid = PID.PROGRESS_USER_SINGLE_RANK_GET_MY_RANKING_LIST;
		
		callbackList.Add( new ProgressCallback( pid, onRecv ) );
		
		
		UserIDPacket packet = new UserIDPacket();
		packet.userid = userid;
		PacketManager.instance.Connect( pid, packet, Recv );
	}
	#endregion UserSingleRank

	public void MakeBuyLog( string productid, string userid, int platformid, OnRecvDelegate onRecv )
	{
		// A null or empty id returns silently: no toast, no request and no callback.
		if( userid == string.Empty || userid == null )
			return;

		PID pid = PID.PROGRESS_APPLELOG;

		ProgressMakeBuyLog packet = new ProgressMakeBuyLog();
		packet.productid = productid;
		packet.userid = userid;
		packet.platformid = platformid;
		PacketManager.instance.Connect( pid, packet, Recv );
		callbackList.Add( new ProgressCallback( pid, onRecv ) );
	}
	
	/// <summary>
	/// Recv hands this object and the string "ReConnect" to the error popup, and nothing else here
	/// calls this private method, so its name must stay matched to that string.
	/// </summary>
	void ReConnect()
	{
		// Restores the callback that Recv removed on the failed response, so the resent request's
		// answer finds it; clearing the field keeps a second ReConnect from adding it twice. That
		// caller already got one Error call and will be called again with the new result.
		if( reConnectCallback != null ) callbackList.Add( reConnectCallback );
		reConnectCallback = null;
		PacketManager.instance.ReConnect();
	}

	/// <summary>
	/// Passes straight through to Recv, so account requests use the same pid lookup and failure
	/// handling.
	/// </summary>
	public void RecvAboutAccount( HTTPRequest req, HTTPResponse resp )
	{
		Recv(req, resp);
	}

	public void Recv(HTTPRequest req, HTTPResponse resp)
	{
		// Relies on the request's Tag holding the PID that was given to Connect.
		PID pid = (PID)req.Tag;
		// Any state not listed below leaves callbackList untouched.
		switch( req.State )
		{
			// The request finished without any problem.
			case HTTPRequestStates.Finished:
				if (!resp.IsSuccess)
				{
					// The failed entry is removed and kept in reConnectCallback, replacing any
					// entry parked earlier, and its caller gets Error with null data before any
					// popup opens.
					int stale = callbackList.FindIndex( c => c.pid == pid );
					if( stale >= 0 ) { reConnectCallback = callbackList[stale]; callbackList.RemoveAt( stale ); reConnectCallback.onRecvCallback( pid, HTTPRequestStates.Error, null ); }
					if (resp.StatusCode == 500)
					{
						// Example: the first four 500s in a row raise the count from 0 to 4 with
						// no popup; the fifth finds 4, resets it to 0 and opens the retry popup.
						if (reConnectCount < 4)
						{
							reConnectCount++;
						}
						else
						{
							reConnectCount = 0;
							ProgressPopupManager.instance.OpenPopup(ProgressStringSet.instance.GetString(249), ProgressStringSet.instance.GetString(479), this, ProgressStringSet.instance.GetString(483), "ReConnect", null, ProgressStringSet.instance.GetString(150), string.Empty, true);
						}
					}
					else
					{
						// Every other non-success status opens the popup at once and leaves
						// reConnectCount unchanged.
						ProgressPopupManager.instance.OpenPopup(ProgressStringSet.instance.GetString(249), ProgressStringSet.instance.GetString(479), this, ProgressStringSet.instance.GetString(483), "ReConnect", null, ProgressStringSet.instance.GetString(150), string.Empty, true);
					}
				}
				else
				{
					// Any successful response ends the current run of 500s.
					reConnectCount = 0;

					// If no pending entry matches pid, the decoded body is dropped and no callback
					// runs.
					string jsonData = MBase64Tool.Decoding(resp.DataAsText);
					int index = -1;
					if( callbackList != null )
					{
						for(int i=0;i<callbackList.Count;i++)
						{
							if( callbackList[i].pid == pid )
							{
								index = i;
								ProgressCallback callback = callbackList[i];
								callbackList.RemoveAt( index );		// 받는 쪽이 닫혀 예외가 나도 다음 답은 새 callback 으로
								callback.onRecvCallback( pid, req.State, jsonData );
								break;
							}
						}
					}
				}
				break;
			case HTTPRequestStates.Error :
			case HTTPRequestStates.Aborted:
			case HTTPRequestStates.ConnectionTimedOut:
			case HTTPRequestStates.TimedOut:
				// Transport-level failures notify the earliest matching caller with the state and
				// null data; unlike a failed Finished response, they neither park the callback for
				// ReConnect nor open a popup nor touch reConnectCount.
				Debug.Log( req.State );
				int failed = callbackList.FindIndex( c => c.pid == pid );
				if( failed >= 0 ) { ProgressCallback callback = callbackList[failed]; callbackList.RemoveAt( failed ); callback.onRecvCallback( pid, req.State, null ); }
				break;
		}

	}

	/// <summary>
	/// Only null or empty fails, so a whitespace id passes; when _useMessage is true the toast
	/// shows string 482 with 0 as its second argument.
	/// </summary>
	private bool CheckUseful( string userid, bool _useMessage = true )
	{
		if( userid == string.Empty || userid == null )
		{
			if( _useMessage )
			{
				ProgressManager.instance.ShowToastMessage( ProgressStringSet.instance.GetString(482), 0 );
			}
			return false;
		}

		return true;
	}
}
