using UnityEngine;

// 모델의 오른손 뼈 표시: 장비 프리팹을 이 아래에 붙인다
public class ParentRightHand : MonoBehaviour
{
}
