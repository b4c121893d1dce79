// 영웅의 상태
public enum progressPlayerState
{
	/// <summary>
	/// As the first member, none is 0, the default of an unset field of this type.
	/// </summary>
	none,
	waitAttack,
	attacking,
	skills,
	moveNextBattle,
	dying,
	dead,
	wining,
	acending
}
