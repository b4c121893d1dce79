// ProgressManager.Audios[] 의 인덱스
public enum SFXType
{
	Click,
	LevelUP,
	MonsterDie_gold,
	BGM_DefaultBattle,
	BGM_BuildUpBattle,
	BGM_Victory
}
