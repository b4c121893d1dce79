// 능력치에 영향을 주는 버프들. 값은 ProgressBuffManager 의 버프 인덱스이다
public enum ProgressBuffGenre
{
	HP_Increase = 6,			// 체력 2배 아이템 (상점 17)
	Power_Increase = 7,			// 공격력 2배 아이템 (상점 18)
	Real_HP_Encrease = 9,		// 프리미엄 버프: 체력과 공격력 2배
	EVENT_POWER_INCREASE = 13,	// 펫 4 (HARI) 액티브 스킬
	EVENT_HP_INCREASE = 15,		// 펫 6 (CANDY) 액티브 스킬
	EVENT_ATTACK_INCREASE = 17	// 환생 보너스: 이전 최고 스테이지까지 공격력 +20%
}
