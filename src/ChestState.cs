// 보물상자 상태
public enum ChestState
{
	/// <summary>
	/// Set in Start; SetOpen moves it to eOpened once and nothing moves it back.
	/// </summary>
	eClosed,
	eOpened
}
