// 몬스터의 상태
public enum ProgressMonsterState
{
	/// <summary>
	/// eShowing is 0, and each later value counts up by one.
	/// </summary>
	eShowing,
	eBattle_WaitAttack,
	eBattle_Attack,
	eBattle_Skill,
	eAirBorne,
	eDying,
	eDead
}
