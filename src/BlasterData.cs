using UnityEngine;

// 발사체가 닿았을 때 쏜 쪽의 BlasterHit 으로 넘어가는 정보
public class BlasterData
{
	public Vector3 curPosition;			// 닿은 위치
	public Vector3 foward;				// 날아온 방향
	public GameObject destObject;		// 맞은 대상
	public int id;						// 0 일반 공격, 1 스킬1, 2 스킬2
	/// <summary>
	/// 1.0 deals the attack as it is.
	/// </summary>
	public double ratioDamage = 1.0;	// 공격력 배율
}
