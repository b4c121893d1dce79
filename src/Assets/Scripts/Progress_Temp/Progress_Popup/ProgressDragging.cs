using UnityEngine;

/// <summary>
/// 팝업 안의 3D 모델을 손가락으로 끌어 Y 축으로 돌린다. 콜라이더가 있는 오브젝트에 붙으면 NGUI 가 OnDrag 를 보낸다.
/// </summary>
public class ProgressDragging : MonoBehaviour
{
    public Transform target;
    public int speed = 10;
    public int direction = 1;

    public void Set(Transform target, int speed, int direction)
    {
        this.target = target;
        this.speed = speed;
        this.direction = direction;
    }

    void OnDrag(Vector2 delta)
    {
        if (target == null)
        {
            return;
        }
        // speed 10 이면 1 픽셀에 1 도
        target.eulerAngles += new Vector3(0f, -delta.x * speed * direction * 0.1f, 0f);
    }
}
