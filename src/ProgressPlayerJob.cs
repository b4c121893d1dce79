// 영웅 직업 = 영웅 번호
public enum ProgressPlayerJob
{
	/// <summary>
	/// Values double as hero indexes, so keep them 0 to 3 in this order.
	/// </summary>
	Sword = 0,
	Lancer = 1,
	Archer = 2,
	Magician = 3,
}
