// Stand-in for Stan's Assets' UM_ShareUtility (sharing is a no-op).
using UnityEngine;

public static class UM_ShareUtility
{
	public static void ShareMedia(string caption, string message) { }
	public static void ShareMedia(string caption, string message, Texture2D texture) { }
}
