// Stand-in for Stan's Assets' PermissionsManager, AN_Permission and AN_GrantPermissionsResult (no permission is granted).
using System.Collections.Generic;

public enum AN_Permission { CAMERA, READ_EXTERNAL_STORAGE, WRITE_EXTERNAL_STORAGE }

public class AN_GrantPermissionsResult
{
	public Dictionary<AN_Permission, bool> RequestedPermissionsState = new Dictionary<AN_Permission, bool>();
}

public static class PermissionsManager
{
	public static bool IsPermissionGranted(AN_Permission permission) => false;
}
