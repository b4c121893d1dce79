/*
 * Moves the effect upward from the launch position and destroys it when its lifetime runs out.
 * Nothing moves before SetLauch is called.
 */
using UnityEngine;

// 환생(어센딩) 순간이동 이펙트: 영웅 위치에서 솟아올랐다가 사라진다
public class teleportController : MonoBehaviour
{
	public float riseSpeed = 2.0f;
	public float lifeTime = 4.0f;

	bool bLaunched;

	public void SetLauch(Vector3 _position)
	{
		transform.position = _position;
		bLaunched = true;
	}

	void Update()
	{
		if (!bLaunched)
			return;

		transform.position += Vector3.up * riseSpeed * Time.deltaTime;
		lifeTime -= Time.deltaTime;
		if (lifeTime <= 0)
		{
			Destroy(gameObject);
		}
	}
}
