using UnityEngine;

// 모델의 머리 뼈 표시: 장비 프리팹을 이 아래에 붙인다
public class ParentHead : MonoBehaviour
{
}
