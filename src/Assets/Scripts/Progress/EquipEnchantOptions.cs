// 투구/장신구 옵션 (progressEquip_Helmet/_Acce 의 option_type, progressEquipEnchantString 의 index)
public enum EquipEnchantOptions
{
	/// <summary>
	/// Zero means no option. Every real option carries an explicit number because table rows store
	/// that number, so renumbering a member would change what existing rows select.
	/// </summary>
	None = 0,

	// 공격력 증가
	IncreaseAttack_AirMonster = 1,
	IncreaseAttack_LandMonster = 2,
	IncreaseAttack_BossMonster = 3,
	IncreaseAttack_FarLineMonster = 4,
	IncreaseAttack_NearLineMonster = 5,

	// 받는 피해 감소
	DecreaseDamage_AirMonster = 6,
	DecreaseDamage_LandMonster = 7,
	DecreaseDamage_MagicalAttack = 8,
	DecreaseDamage_PhysicalNearAttack = 9,
	DecreaseDamage_PhysicalThrowAttack = 10,
	DecreaseDamage_BossMonster = 11,
	DecreaseDamage_NearLineMonster = 12,
	DecreaseDamage_FarLineMonster = 13,
	DecreaseDamage_InEventDungeon = 14,

	// 크리티컬
	IncreaseCriticalRate = 15,
	IncreaseCriticalDamage = 16,

	// 비용 감소
	DecreaseCost_Levelup = 17,
	DescreaseCost_WeaponUpgrade = 18,
	DecreaseCost_ArmorUpgrade = 19,

	// 보유량에 따른 증가
	IncreaseHP_HasHelmet = 20,
	/// <summary>
	/// The ownership-based group runs from 20 to 25: three health options, then three attack
	/// options.
	/// </summary>
	IncreaseHP_HasCube = 21,
	IncreaseHP_HasNyanco = 22,
	IncreaseAttack_HasAcce = 23,
	IncreaseAttack_HasCube = 24,
	IncreaseAttack_HasNyanco = 25,

	// 특수 효과
	IncreaseBuffEffect = 26,
	/// <summary>
	/// Numbers 26 to 36 form the special-effect group. Adding a new option after 36 leaves every
	/// existing number unchanged.
	/// </summary>
	RateMustKill = 27,
	GainGold_At_Attack = 28,
	GainGold_At_Hitme = 29,
	PossibleAvoidAttack = 30,
	AutoRevival = 31,
	AtDead_BuffOtherCharacter = 32,
	FullChargeSkill_AtFirst = 33,
	NoAttackDelayAtStage = 34,
	IncreaseAttack_AtClearStage = 35,
	IncreaseGainCube_SetStage = 36,
}
