using UnityEngine;

// 정해진 시간이 지나면 스스로 사라지는 오브젝트 (기절 이펙트 등)
public class AutoDestroy : MonoBehaviour
{
	public float remainTime = -1.0f;

	public void SetTimer(float _time)
	{
		remainTime = _time;
	}

	void Update()
	{
		if (remainTime < 0)
			return;

		remainTime -= Time.deltaTime;
		if (remainTime <= 0)
		{
			Destroy(gameObject);
		}
	}
}
