/*
 * Drives shader values on every renderer under this object: a hit color that fades to black, a
 * ghost tint, an ambient-off switch and visibility. The state lives in fields, and ApplyAll pushes
 * all of it to the renderers. Init or RefreshController must run once the model's renderers exist,
 * and setters called before that only store their state.
 */
using UnityEngine;

// 캐릭터/몬스터 모델의 재질 제어: 피격 색(서서히 빠짐), 유령(사망) 상태, 환경광 끄기(UI 초상화), 보이기/숨기기
public class ShaderController : MonoBehaviour
{
	public Color ghostColor = new Color(0.4f, 0.6f, 1.0f, 0.5f);
	public float addColorFadeSpeed = 3.0f;

	Renderer[] renderers = new Renderer[0];
	string addColorName = "_AddColor";
	Color addColor = Color.black;
	bool bGhost;
	bool bAmbientOff;
	bool bVisible = true;

	public void Init()
	{
		renderers = GetComponentsInChildren<Renderer>();
		ApplyAll();
	}

	// 장비/코스튬을 바꾼 뒤 새 모델의 재질을 다시 모은다
	public void RefreshController(bool _bReload)
	{
		if (_bReload)
		{
			renderers = GetComponentsInChildren<Renderer>();
		}
		ApplyAll();
	}

	public void SetAmbientOff(bool _bOff)
	{
		bAmbientOff = _bOff;
		ApplyAll();
	}

	// 피격 색: Update 에서 검정(효과 없음)으로 돌아간다
	public void SetColor(string _name, float _r, float _g, float _b)
	{
		addColorName = _name;
		addColor = new Color(_r, _g, _b, 1.0f);
		ApplyColor();
	}

	public void SetGhost(bool _bGhost)
	{
		bGhost = _bGhost;
		ApplyAll();
	}

	public void SetVisible(bool _bVisible)
	{
		bVisible = _bVisible;
		for (int i = 0; i < renderers.Length; i++)
		{
			if (renderers[i] != null)
			{
				renderers[i].enabled = bVisible;
			}
		}
	}

	void Update()
	{
		// Each channel drops by deltaTime × addColorFadeSpeed: with speed 3, a hit of (1, 0.5, 0)
		// becomes (0.7, 0.2, 0) after 0.1 s and reaches black after about 0.33 s, and then updates
		// stop.
		if (addColor.r > 0 || addColor.g > 0 || addColor.b > 0)
		{
			float dec = Time.deltaTime * addColorFadeSpeed;
			addColor = new Color(Mathf.Max(addColor.r - dec, 0), Mathf.Max(addColor.g - dec, 0), Mathf.Max(addColor.b - dec, 0), 1.0f);
			ApplyColor();
		}
	}

	void ApplyColor()
	{
		for (int i = 0; i < renderers.Length; i++)
		{
			if (renderers[i] != null)
			{
				renderers[i].material.SetColor(addColorName, addColor);
			}
		}
	}

	void ApplyAll()
	{
		for (int i = 0; i < renderers.Length; i++)
		{
			if (renderers[i] == null)
				continue;

			renderers[i].enabled = bVisible;
			renderers[i].material.SetColor("_GhostColor", bGhost ? ghostColor : Color.white);
			renderers[i].material.SetFloat("_AmbientOff", bAmbientOff ? 1.0f : 0.0f);
		}
		ApplyColor();
	}
}
