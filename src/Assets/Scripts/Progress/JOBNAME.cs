// 영웅 번호 (패시브를 가진 캐릭터)
public enum JOBNAME
{
	ROY = 0,
	ADA = 3,
}
