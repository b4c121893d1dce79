// 스테이지 장치 종류
public enum ActionGimmickType
{
	/// <summary>
	/// Only the treasure box opens; the circle saw only switches.
	/// </summary>
	eTreasureBox,
	eCircleSaw
}
