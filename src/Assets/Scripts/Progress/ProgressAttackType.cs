// 공격 대상 선택 방식 (xml 의 atk_type 값이 그대로 캐스팅된다: 0~5)
public enum ProgressAttackType
{
	NearOne,
	NearAll,
	FarOne,
	FarAll,
	AllRangeOne,
	AllRangeAll
}
