// 공격 속성 (xml atk_attribute: "physical", "physicalBlaster", 그 외는 Magic)
public enum ProgressAttackAttribute
{
	Physical,
	PhysicalBlaster,
	Magic
}
