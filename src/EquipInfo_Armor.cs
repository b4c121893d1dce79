using UnityEngine;

// 갑옷(몸통) 프리팹의 루트: 직업에 맞는 애니메이터 컨트롤러를 꽂아준다
public class EquipInfo_Armor : MonoBehaviour
{
	public void SetRuntimeAnimationController(RuntimeAnimatorController _controller)
	{
		// Takes the first active Animator on this object or its children and throws if there is
		// none.
		GetComponentInChildren<Animator>().runtimeAnimatorController = _controller;
	}
}
