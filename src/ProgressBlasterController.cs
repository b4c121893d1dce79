/*
 * Moves a projectile toward its target after an optional start delay and reports the hit to the
 * shooter. SetData fixes the aim point level with the projectile; Update either steps toward it
 * or, once within step plus hitDistance, snaps there and calls Hit, which reports through SendHit
 * and destroys the projectile.
 */
using UnityEngine;

// 영웅/몬스터가 쏜 발사체: 대상까지 날아가서 쏜 쪽에 BlasterHit(BlasterData) 를 보내고 사라진다.
public class ProgressBlasterController : MonoBehaviour
{
	public float hitDistance = 0.3f;

	GameObject owner;
	GameObject target;
	int id;
	float speed;
	float remainStartDelay;
	bool fromPlayer;
	bool hitAtReal;				// true 면 날아가는 동안 대상의 현재 위치를 따라간다
	bool bActive;
	Vector3 destPosition;

	public void SetData(GameObject _owner, GameObject _target, int _id, float _speed, float _startDelay, bool _fromPlayer, bool _hitAtReal)
	{
		owner = _owner;
		target = _target;
		id = _id;
		speed = _speed;
		remainStartDelay = _startDelay;
		fromPlayer = _fromPlayer;
		hitAtReal = _hitAtReal;

		destPosition = target.transform.position;
		destPosition.y = transform.position.y;
		bActive = true;
	}

	void Update()
	{
		if (!bActive)
			return;

		if (remainStartDelay > 0)
		{
			remainStartDelay -= Time.deltaTime;
			return;
		}

		if (hitAtReal && target != null)
		{
			// When tracking, the aim is refreshed each frame; a destroyed target leaves the last
			// aim point.
			destPosition = target.transform.position;
			destPosition.y = transform.position.y;
		}

		Vector3 diff = destPosition - transform.position;
		float step = speed * Time.deltaTime;
		// At speed 18 and 0.02 s a step is 0.36, so a gap up to 0.66 counts as a hit.
		if (diff.magnitude <= step + hitDistance)
		{
			transform.position = destPosition;
			Hit(diff);
			return;
		}

		transform.forward = diff.normalized;
		transform.position += diff.normalized * step;
	}

	void Hit(Vector3 _direction)
	{
		bActive = false;

		SendHit(owner, transform.position, _direction, target, id);

		Destroy(gameObject);
	}

	// 맞았음을 쏜 쪽에 알린다 (유도탄도 같이 쓴다)
	public static void SendHit(GameObject owner, Vector3 position, Vector3 direction, GameObject target, int id)
	{
		if (owner == null)
			return;
		BlasterData data = new BlasterData();
		data.curPosition = position;
		data.foward = direction.normalized;
		data.destObject = target;
		data.id = id;
		data.ratioDamage = 1.0;
		owner.SendMessage("BlasterHit", data);
	}
}
