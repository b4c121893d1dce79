// ProgressUIManager.SetDamageText 의 _colorType 값 (int 로 넘기므로 상수로 둔다)
// 0 = 영웅이 몬스터를 때린 기본 폰트, 1 = 두번째 폰트, 2 = 세번째 폰트
public static class DamageTextType
{
	/// <summary>
	/// Values must match the font order SetDamageText expects; 0 has no constant here.
	/// </summary>
	public const int EnemyHit = 1;
	public const int HeroHeal = 2;
}
