/// <summary>
/// Equipment kinds in declaration order, numbered 0 to 7 from Sword to Costume.
/// </summary>
public enum ProgressEquipType
{
	Sword,
	Spear,
	Bow,
	Wands,
	Armor,
	Helmet,
	Acce,
	Costume,
}
