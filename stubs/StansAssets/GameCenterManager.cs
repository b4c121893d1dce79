// Stand-in for Stan's Assets' GameCenterManager and GK_Player (never signed in: Player is null).
public class GK_Player
{
	public string Id;
}

public static class GameCenterManager
{
	public static GK_Player Player;
}
