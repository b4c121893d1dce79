// 소모 아이템 종류 (상점 index 15~20 순서)
public enum ProgressItemType
{
	IncreaseAttackSpeed,
	AutoLevelup,
	IncreaaseHP,
	IncreaseAttackPower,
	IncreaseRewards,
	AutoUseSkill,
}
