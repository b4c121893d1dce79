using UnityEngine;

/// <summary>
/// 데미지 숫자 (데미지 폰트 프리팹). 월드 위치 위에 숫자를 띄우고 위로 올라가다 사라진다.
/// </summary>
public class ControlDamageText : MonoBehaviour
{
    public UILabel label;
    public float lifeTime = 1.0f;
    public float riseSpeed = 60f;
    public float criticalScale = 1.5f;

    // UI 기준 해상도 (ProgressUIManager 와 같다)
    const float uiHeight = 1280f;

    public void SetDamage(double number, Vector3 worldPosition, bool isCritical)
    {
        // -1: 회피, 그 외 0 이상: 받은(준) 데미지
        label.text = (number < 0) ? "Miss" : NumberConverter.Convert(number);

        ProgressUIManager ui = ProgressManager.instance.uiManager;
        float uiWidth = uiHeight * ui.GetComponent<Camera>().aspect;
        Vector3 viewport = Camera.main.WorldToViewportPoint(worldPosition);
        transform.parent = ui.transform;
        transform.localPosition = new Vector3(viewport.x * uiWidth - uiWidth / 2f, viewport.y * uiHeight - uiHeight / 2f, 0f);
        transform.localScale = isCritical ? Vector3.one * criticalScale : Vector3.one;
    }

    void Update()
    {
        transform.localPosition += new Vector3(0f, riseSpeed * Time.deltaTime, 0f);
        lifeTime -= Time.deltaTime;
        if (lifeTime <= 0f)
        {
            Destroy(gameObject);
        }
    }
}
