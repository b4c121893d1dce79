// 보스 보상 종류. 0 은 "아직 정하지 않음" 이므로 1부터 시작한다
public enum CategoryRewardType
{
	Box = 1,
	Gold,
	Nyanco,
	Material
}
