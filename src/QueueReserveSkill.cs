// 예약된 영웅 스킬 (skill_index: 1/2 = Skill_01/02, skill_slot: 아이콘 슬롯 0/1)
public class QueueReserveSkill
{
	/// <summary>
	/// Plain data holder with public fields; nothing here checks the ranges.
	/// </summary>
	public int skill_index;
	public int skill_slot;
}
