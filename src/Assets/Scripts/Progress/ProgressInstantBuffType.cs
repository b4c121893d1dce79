// 짧은 시간 동안 적용되는 즉시 버프
public enum ProgressInstantBuffType
{
	AlwaysCriticalAttack
}
