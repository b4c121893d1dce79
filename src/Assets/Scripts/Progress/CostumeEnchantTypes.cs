// 코스튬 옵션 타입 (progressCostume 의 option1_type, 1부터)
public enum CostumeEnchantTypes
{
	ATK = 1,
	HP = 2,
}
