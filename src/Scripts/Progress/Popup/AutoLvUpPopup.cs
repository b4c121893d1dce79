/*
 * Fills the auto level-up guide. For any language but English it shows the first page and centres
 * a three-part sentence built around testStage; English shows the second page as it is laid out.
 * The warning line always centres testStage next to its text.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class AutoLvUpPopup : ProgressOneButtonPopup
{
	public UILabel[] guideLabels;
	public UILabel[] warringLabels;

	public GameObject[] pages;

	public int testStage = 200;

	private void Start()
	{
		SetGuideLabels();
		SetWarringLabels();
	}

	private void Update()
	{
		
	}

	void SetGuideLabels()
	{
		if (ProgressGlobalData.instance.lang != GameLanguege.en )
		{
			pages[0].SetActive(true);
			pages[1].SetActive(false);

			//KR
			guideLabels[0].text = ProgressStringSet.instance.GetString(80);// "자동 레벨업 기능이";
			guideLabels[1].text = testStage.ToString();
			guideLabels[2].text = ProgressStringSet.instance.GetString(81);// "스테이지부터 이용됩니다.";

			//한글.. 세줄 떼서 구현
			guideLabels[3].text = ProgressStringSet.instance.GetString(82);// "아래 챕터 단계부터 이용가능합니다.";

			// Total width with a 3-unit gap. For widths 100, 30 and 120 the origin is -126, which
			// gives centres -76, -8 and 67; the last label follows with no gap.
			int width =  guideLabels[0].width + guideLabels[1].width + guideLabels[2].width + 3;
			int halfWidth = width / 2;
			float origin = -halfWidth;

			SetPosition(guideLabels[0].transform, origin, guideLabels[0].width / 2);
			SetPosition(guideLabels[1].transform, guideLabels[0].transform.localPosition.x + guideLabels[0].width / 2, guideLabels[1].width / 2 + 3);
			SetPosition(guideLabels[2].transform, guideLabels[1].transform.localPosition.x + guideLabels[1].width / 2, guideLabels[2].width / 2);
		}
		else
		{
			pages[0].SetActive(false);
			pages[1].SetActive(true);
		}
	}

	void SetWarringLabels()
	{
		warringLabels[0].text = testStage.ToString();
		warringLabels[1].text = ProgressStringSet.instance.GetString(83);// "실행합니다";

		int width = warringLabels[0].width + warringLabels[1].width + 3;
		int halfWidth = width / 2;
		float origin = -halfWidth;

		SetPosition(warringLabels[0].transform, origin, warringLabels[0].width / 2);
		SetPosition(warringLabels[1].transform, warringLabels[0].transform.localPosition.x + warringLabels[0].width / 2, warringLabels[1].width / 2 + 3);
	}

	/// <summary>
	/// Keeps target's y and sets x to x + margin. Callers pass either the origin or the previous
	/// label's right edge, plus half of the target's width.
	/// </summary>
	void SetPosition(Transform target, float x, float margin)
	{
		target.localPosition = new Vector3(x + margin, target.localPosition.y, 0);
	}

	public void OnFinished()
	{
	}
}
