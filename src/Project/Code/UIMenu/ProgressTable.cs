/*
 * Lays child widgets out in one row centred on the parent. A first pass sums their widths and the
 * gaps, and a second pass places each centre from left to right. Children without a UIWidget are
 * skipped and keep their position.
 */
using UnityEngine;

/// <summary>
/// 자식 위젯(라벨, 아이콘)을 폭에 맞춰 가로로 나란히, 가운데 정렬로 놓는다.
/// </summary>
public class ProgressTable : MonoBehaviour
{
    public float padding = 5f;

    public void SetPosition()
    {
        float total = 0f;
        int count = 0;
        foreach (Transform child in transform)
        {
            UIWidget widget = child.GetComponent<UIWidget>();
            if (widget != null)
            {
                total += widget.width;
                count++;
            }
        }
        total += padding * (count - 1);

        // Example: two widgets 100 and 60 wide with padding 5 give a total of 165, so x starts at
        // -82.5 and the centres land at -32.5 and 52.5.
        float x = -total / 2f;
        foreach (Transform child in transform)
        {
            UIWidget widget = child.GetComponent<UIWidget>();
            if (widget != null)
            {
                child.localPosition = new Vector3(x + widget.width / 2f, child.localPosition.y, child.localPosition.z);
                x += widget.width + padding;
            }
        }
    }
}
