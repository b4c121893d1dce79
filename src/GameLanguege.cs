// 게임 언어 (ObscuredPrefs "progress_languege"에 저장, -1 = 아직 선택 안 함)
public enum GameLanguege
{
	none = -1,
	/// <summary>
	/// Stored as an int, so these numeric values must stay stable.
	/// </summary>
	kr = 0,
	jp = 1,
	en = 2,
}
