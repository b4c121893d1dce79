// 패시브 스킬 타입 (progress_passive_info 의 skill_type). 8, 9 = 뱃지 공격력/체력 (숫자로 사용)
public enum PASSIVETYPE
{
	MY_HP_INCREASE = 1,
	MY_ATTACK_INCREASE = 2,
	BOSS_DAMAGE_REDUCE = 3,
	GOLD_INCREASE = 4,
	ALL_HP_INCREASE = 5,
	LEVELUP_BONUS_ATTACK = 6,
	LEVELUP_BONUS_HP = 7,
	NORMAL_DAMAGE_REDUCE = 10,
}
