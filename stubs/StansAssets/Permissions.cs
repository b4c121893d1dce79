// Stand-in for Stan's Assets' PermissionsManager, AN_Permission and AN_GrantPermissionsResult (no permission is granted).
using System;
using System.Collections.Generic;
using UnityEngine;

public enum AN_Permission { CAMERA, READ_EXTERNAL_STORAGE, WRITE_EXTERNAL_STORAGE }

public class AN_GrantPermissionsResult
{
	public Dictionary<AN_Permission, bool> RequestedPermissionsState = new Dictionary<AN_Permission, bool>();
}

public class PermissionsManager
{
	public static readonly PermissionsManager Instance = new PermissionsManager();
	public static event Action<AN_GrantPermissionsResult> ActionPermissionsRequestCompleted;

	public static bool IsPermissionGranted(AN_Permission permission) => false;

	// The request is answered on a later frame, every permission refused.
	public void RequestPermissions(params AN_Permission[] permissions)
	{
		var res = new AN_GrantPermissionsResult();
		foreach (var p in permissions) res.RequestedPermissionsState[p] = false;
		StandInHost.Post(() => ActionPermissionsRequestCompleted?.Invoke(res));
	}
}
