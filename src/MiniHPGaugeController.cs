/*
 * Keeps a small HP slider over a world target: LateUpdate projects it to viewport space onto a
 * 1280-high virtual canvas, and ResetObject and SetValue set the fill.
 */
using UnityEngine;

// 영웅 머리 위의 작은 체력 게이지 (UI 쪽에 붙어서 대상의 화면 위치를 따라간다)
public class MiniHPGaugeController : MonoBehaviour
{
	public UISlider sliderHP;

	Transform target;
	double maxHP = 1;
	double curHP;
	float posH = -1.6f;

	float menualWidth = 720;
	float menualHeight = 1280;

	void Start()
	{
		// Width follows the screen shape; at aspect 0.5 it becomes 640.
		menualWidth = menualHeight * Camera.main.aspect;
	}

	void LateUpdate()
	{
		if (target == null)
			return;

		Vector3 pos = target.position;
		// posH is subtracted, so the default -1.6 raises the anchor 1.6 units above the target.
		pos.y -= posH;
		Vector3 screenPos = Camera.main.WorldToViewportPoint(pos);
		transform.localPosition = new Vector3(screenPos.x * menualWidth - menualWidth / 2, screenPos.y * menualHeight - menualHeight / 2, 0);
	}

	public void ResetObject(Transform _target, double _maxHP, double _curHP, float _posH)
	{
		target = _target;
		posH = _posH;
		transform.localScale = Vector3.one;
		SetValue(_curHP, _maxHP);
	}

	public void SetValue(double _curHP)
	{
		curHP = _curHP;
		Refresh();
	}

	public void SetValue(double _curHP, double _maxHP)
	{
		maxHP = _maxHP;
		curHP = _curHP;
		Refresh();
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	void Refresh()
	{
		if (maxHP <= 0)
		{
			sliderHP.value = 0f;
			return;
		}

		// 30 of 120 HP gives 0.25.
		sliderHP.value = Mathf.Clamp((float)(curHP / maxHP), 0f, 1f);
	}
}
