/*
 * Instantiates the hit-effect prefab picked by type and index at the given position and rotation;
 * the instance is only searched for in the scene, never created, so it is null when none exists.
 */
using UnityEngine;

// 종류/번호로 등록된 이펙트 프리팹을 만들어 준다
public class mEFXManager : MonoBehaviour
{
	private static mEFXManager mInstance;

	public static mEFXManager instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = FindObjectOfType(typeof(mEFXManager)) as mEFXManager;
			}
			return mInstance;
		}
	}

	public GameObject[] prefabHitEffects = new GameObject[0];

	public GameObject GetEffectInitiate(VFXType _type, int _index, Vector3 _position, Quaternion _rotation)
	{
		GameObject prefab = null;
		switch (_type)
		{
		case VFXType.eHit:
			prefab = prefabHitEffects[_index];
			break;
		}

		return Instantiate(prefab, _position, _rotation);
	}
}
