using System;
using UnityEngine;

// 애니메이션 타임라인(EventTimeLine)의 한 프레임.
// time(애니메이션 길이에 대한 0~1 비율)이 지나가면 FunctionName 의 함수를 SendMessage 로 부른다(인자는 이 프레임).
[Serializable]
public class EventFrame
{
	public float time;
	public string FunctionName = string.Empty;

	public string Param1 = string.Empty;
	public string Param2 = string.Empty;
	public string Param3 = string.Empty;
	public string Param4 = string.Empty;
	public string Param5 = string.Empty;

	public Vector3 ParamVector1;
	public Vector3 ParamVector2;

	/// <summary>
	/// String fields still start empty through their initializers, so a frame built this way has no
	/// null params.
	/// </summary>
	public EventFrame()
	{
	}

	/// <summary>
	/// Params the caller leaves out become empty strings, not null.
	/// </summary>
	public EventFrame(float _time, string _functionName, string _param1 = "", string _param2 = "", string _param3 = "", string _param4 = "", string _param5 = "")
	{
		time = _time;
		FunctionName = _functionName;
		Param1 = _param1;
		Param2 = _param2;
		Param3 = _param3;
		Param4 = _param4;
		Param5 = _param5;
	}
}
