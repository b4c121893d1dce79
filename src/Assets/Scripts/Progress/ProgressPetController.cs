using UnityEngine;

// 펫: 영웅들 곁에서 함께 걸어가고, 소환된 펫만 보인다. 펫 1(탭 펫)은 탭 공격 때 공격 모션을 한다.
public class ProgressPetController : MonoBehaviour
{
	public Vector3 myPosition = new Vector3(0.0f, 0.0f, 2.5f);	// 영웅 무리의 중심에서 떨어진 자리 (영웅들과 같이 빼서 쓴다)
	public float moveSpeed = 8.0f;

	Animator anim;
	Vector3 moveNextPoint;
	bool bMoving;
	float remainMoveDelay;

	public void InitCharacter(bool _bFirstLoad, bool _fullCharge)
	{
		anim = GetComponentInChildren<Animator>(true);

		transform.position = ProgressManager.instance.PlayerCenter;
		transform.localRotation = ProgressManager.instance.GetEntryPoint().localRotation;
		transform.position -= myPosition;

		moveNextPoint = transform.position;
		transform.position -= transform.forward * 12.0f;
		remainMoveDelay = 0.0f;
		bMoving = true;

		anim.Play("Idle", 0, 0);
	}

	public void SetSelected(bool _bSelected)
	{
		gameObject.SetActive(_bSelected);
	}

	public void SetNextPosition(Vector3 _pivotPosition, float _delay = 0.0f)
	{
		moveNextPoint = _pivotPosition - myPosition;
		remainMoveDelay = _delay;
		bMoving = true;
	}

	// 탭 공격
	public void setAttack()
	{
		anim.Play("Attack_01", 0, 0);
	}

	void FixedUpdate()
	{
		if (!bMoving)
			return;

		if (remainMoveDelay > 0)
		{
			remainMoveDelay -= Time.deltaTime;
			return;
		}

		transform.position += transform.forward * moveSpeed * Time.deltaTime;
		if (transform.position.x < moveNextPoint.x)
		{
			transform.position = moveNextPoint;
			bMoving = false;
			anim.SetFloat("MoveSpeed", 0);
		}
		else
		{
			anim.SetFloat("MoveSpeed", 1);
		}
	}
}
