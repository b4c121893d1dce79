// 파티 정보 팝업의 슬롯 종류
public enum SlotType
{
    /// <summary>
    /// Members take implicit values 0 to 10 in declaration order.
    /// </summary>
    Sword,
    Spear,
    Bow,
    Wand,
    Armor,
    Costume,
    Helmet,
    Acce,
    Ooparts,
    Pet,
    GlobalSkill
}
