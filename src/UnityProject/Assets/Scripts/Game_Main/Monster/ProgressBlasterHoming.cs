/*
 * Moves a projectile every frame once SetHomingMissile arms it. It flies straight along the given
 * direction, then after burstTime speeds up and turns toward the target. When it gets close
 * enough, it reports a hit through ProgressBlasterController.SendHit and destroys itself.
 */
using UnityEngine;

// 유도탄: 처음엔 쏜 방향으로 날아가다가 burstTime 이 지나면 속도를 올려 대상 쪽으로 휘어 들어간다.
// 대상과의 거리가 explodeDistance 이하가 되면 쏜 쪽에 BlasterHit(BlasterData) 를 보내고 사라진다.
public class ProgressBlasterHoming : MonoBehaviour
{
	public float turnSpeed = 6.0f;
	public float burstSpeedRate = 2.0f;

	GameObject owner;
	GameObject target;
	int id;
	float speed;
	float explodeDistance;
	float burstTime;
	float tick;
	Vector3 direction;
	bool bActive;

	public void SetHomingMissile(GameObject _owner, GameObject _target, int _id, float _speed, float _explodeDistance, float _burstTime, Vector3 _direction, bool _fromPlayer, bool _hitAtReal)
	{
		owner = _owner;
		target = _target;
		id = _id;
		speed = _speed;
		explodeDistance = _explodeDistance;
		burstTime = _burstTime;
		direction = _direction;
		tick = 0.0f;
		bActive = true;
		transform.forward = direction;
	}

	void Update()
	{
		// Stays inactive until SetHomingMissile runs, so a newly added component does nothing.
		if (!bActive)
			return;

		// If the target is lost, the projectile is destroyed without reporting a hit.
		if (target == null)
		{
			Destroy(gameObject);
			return;
		}

		tick += Time.deltaTime;

		Vector3 toTarget = target.transform.position - transform.position;
		if (toTarget.magnitude <= explodeDistance)
		{
			Hit(toTarget);
			return;
		}

		float curSpeed = speed;
		if (tick >= burstTime)
		{
			curSpeed *= burstSpeedRate;
			// The turn fraction is capped at 1. With turnSpeed 6 at 60 fps, the direction moves
			// about 0.1 of the way toward the target each frame.
			direction = Vector3.Slerp(direction, toTarget.normalized, Mathf.Clamp(Time.deltaTime * turnSpeed, 0.0f, 1.0f));
			direction.Normalize();
		}

		transform.forward = direction;
		transform.position += direction * curSpeed * Time.deltaTime;
	}

	void Hit(Vector3 _direction)
	{
		// Clearing bActive stops any further movement or second hit before the deferred Destroy
		// takes effect.
		bActive = false;

		ProgressBlasterController.SendHit(owner, transform.position, _direction, target, id);

		Destroy(gameObject);
	}
}
