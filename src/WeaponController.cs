using UnityEngine;

// 무기 프리팹: 휘두를 때의 궤적(trail)과 발사체가 나가는 총구 위치
public class WeaponController : MonoBehaviour
{
	public GameObject objTrail;
	public Transform blastPoint;

	public void SetTrail(bool _bOn)
	{
		// objTrail must be assigned, or this throws.
		objTrail.SetActive(_bOn);
	}

	public Vector3 getBlastPosition()
	{
		return blastPoint.position;
	}
}
