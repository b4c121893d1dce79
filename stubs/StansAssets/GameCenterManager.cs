// Stand-in for Stan's Assets' GameCenterManager and GK_Player (Player is set by the sign-in stand-in, UM_GameServiceManager.Connect).
public class GK_Player
{
	public string Id;
}

public static class GameCenterManager
{
	public static GK_Player Player;
}
