// mEFXManager 의 이펙트 묶음
public enum VFXType
{
	/// <summary>
	/// The only value; it selects from prefabHitEffects in mEFXManager.
	/// </summary>
	eHit
}
