// 펫 스킬 번호 (progressPetSkills 의 index). 펫 N 의 패시브는 2N-1, 액티브는 2N.
public enum ProgressPetSkillNames
{
    PETSKILL_HARI = 7,
    PETSKILL_HARI_POWERUP = 8,
    PETSKILL_SWEETCANDY_EVENT_HP = 12
}
