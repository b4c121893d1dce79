// 글로벌(회사) 스킬 / 버프 관련 값
// DPS_2x: 배틀 시작 시 프리미엄 버프 이펙트를 다시 켜기까지의 딜레이(초)로 쓰인다
// Dominate_Boost: 버프 인덱스 9(프리미엄 버프). 이 버프가 들어오면 영웅들에게 프리미엄 이펙트를 켠다
public enum progressGlobalSkillType
{
	DPS_2x = 1,
	Dominate_Boost = 9
}
