/*
 * Holds a shadow at the height passed to SetShadow and, each LateUpdate, moves it to the target's
 * x and z; with no target it stays where SetShadow placed it.
 */
using UnityEngine;

// 바닥 그림자: 대상의 발밑(처음 높이)을 따라다닌다
public class ProgressShadowController : MonoBehaviour
{
	Transform target;
	float groundY;

	public void SetShadow(Transform _target, Vector3 _position, float _scale)
	{
		target = _target;
		groundY = _position.y;
		transform.position = new Vector3(_position.x, groundY, _position.z);
		transform.localScale = new Vector3(_scale, _scale, _scale);
	}

	void LateUpdate()
	{
		if (target == null)
			return;

		Vector3 pos = target.position;
		transform.position = new Vector3(pos.x, groundY, pos.z);
	}

	public void DistroyShadow()
	{
		Destroy(gameObject);
	}
}
