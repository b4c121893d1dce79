using System;
using System.Text;
using BestHTTP;
using LitJson;
using UnityEngine;

// 서버 통신: 패킷을 JSON -> base64 로 만들어 POST 한다 (주소 = 서버 주소 + PID 이름).
// 응답(base64 JSON)은 BestHTTP 가 프레임 루프에서 콜백으로 넘겨준다. 해석은 ProgressQuerryController.Recv 가 한다.
public class PacketManager
{
	// 서버 주소. 비어 있으면 텍스트 에셋 "progress_server_url" 에서 한 번 읽는다 (테스트/예제는 직접 넣어도 된다).
	public static string serverUrl;

	private static PacketManager mInstance = null;
	public static PacketManager instance
	{
		get
		{
			if( mInstance == null )
				mInstance = new PacketManager();
			return mInstance;
		}
	}

	// 마지막 요청 (ReConnect 로 다시 보낸다)
	private PID lastPid;
	private string lastBody;
	private OnRequestFinishedDelegate lastCallback;

	public static string GetServerUrl()
	{
		if( string.IsNullOrEmpty( serverUrl ) )
		{
			TextAsset asset = Resources.Load<TextAsset>( "progress_server_url" );
			serverUrl = asset.text.Trim();
		}
		return serverUrl;
	}

	public void Connect( PID pid, object packet, OnRequestFinishedDelegate callback )
	{
		lastPid = pid;
		lastBody = MBase64Tool.Encoding( JsonMapper.ToJson( packet ) );
		lastCallback = callback;
		Send( lastPid, lastBody, lastCallback );
	}

	public void ReConnect()
	{
		if( lastCallback != null )
			Send( lastPid, lastBody, lastCallback );
	}

	private void Send( PID pid, string body, OnRequestFinishedDelegate callback )
	{
		HTTPRequest request = new HTTPRequest( new Uri( GetServerUrl().TrimEnd('/') + "/" + pid.ToString() ), HTTPMethods.Post, callback );
		request.Tag = pid;
		request.RawData = Encoding.UTF8.GetBytes( body );
		request.Send();
	}
}
