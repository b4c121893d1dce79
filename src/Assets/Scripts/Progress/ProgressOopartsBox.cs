/*
 * Displays one artifact upgrade entry and starts its level-up. Init stores the index and level,
 * loads the artifact record from oopartsManager, renames the GameObject to the two-digit index,
 * and calls Refresh. Refresh recomputes the next cost, the resource icon, the level badge and the
 * current and next effect text. RefreshButton then applies the Max display or the affordability
 * styling. onClickLevelUp sends Moon-priced artifacts to a buy popup or a level-up popup and other
 * currencies straight to LevelUpItem, each time using the nextLvUP_Cost from the latest Refresh.
 */
using System;
using UnityEngine;

public class ProgressOopartsBox : MonoBehaviour {
	[SerializeField]
	public UILabel nameLabel;
	[SerializeField]
	public UILabel curLvLabel;
	[SerializeField]
	public UILabel nextLvLabel;
	[SerializeField]
	public UILabel curLvEffectLabel;
	[SerializeField]
	public UILabel nextLvEffectLabel;
	[SerializeField]
	public UISprite lvSprite;
	[SerializeField]
	public UISprite oopartsIcon;
	[SerializeField]
	public UISprite resourceIcon;
	[SerializeField]
	public UILabel resourceLabel;
	[SerializeField]
	public UILabel levelLabel;
	[SerializeField]
	public UIButton button;
	[SerializeField]
	public UISprite buttonBgSprite;
	[SerializeField]
	public UILabel buttonLabel;

	int oopartsID;
	/// <summary>
	/// Null when the index has no record. Refresh and RefreshButton skip their drawing while it is
	/// null.
	/// </summary>
	xmlProgressOpartsData db;
	int thisLevel;
	/// <summary>
	/// Cost of the next step: the base price at level 0, otherwise the formula cost. It is cached
	/// here and reused by onClickLevelUp.
	/// </summary>
	public double nextLvUP_Cost;

	public int thisIndex { get; private set; }

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void Init(int index, int level, int _redcubeLevel)
	{
		thisIndex = index;
		thisLevel = level;
		
		curLvLabel.text = ProgressStringSet.instance.GetString(51); // Lv
		nextLvLabel.text = ProgressStringSet.instance.GetString(52); // Lv
		
		//설명페이지에서 가져오기
		db = ProgressGlobalData.instance.oopartsManager.FindOpartsDB(index);
		// Renames the GameObject, so index 7 becomes "07".
		name = string.Format("{0:00}", index);
		if (db != null)
		{
			oopartsIcon.spriteName = db.icon_name;
			oopartsIcon.MakePixelPerfect();
			nameLabel.text = db.name;
		}
		
		Refresh(level, _redcubeLevel);
  }

	public void Refresh(int level, int _redCubeLevel)
	{
		thisLevel = level;

		if (db != null)
		{
		
			resourceIcon.spriteName = ProgressManager.instance.GetResourceIconName(db.price_type);
			// The aspect lock is released so MakePixelPerfect can apply the sprite's native size.
			// It is then locked to width, so the scaling below keeps the proportions.
			resourceIcon.keepAspectRatio = UIWidget.AspectRatioSource.Free;
			resourceIcon.MakePixelPerfect();
			resourceIcon.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
			// Moon icons shrink to 90% width and others to 70%. A 40-wide icon becomes 36 or 28.
			if (db.price_type == (int)ProgressPrizeType.Moon)
			{
				resourceIcon.width = (int)(resourceIcon.width * 0.9f);
			}
			else
			{
				resourceIcon.width = (int)(resourceIcon.width * 0.7f);
			}

			// 레벨 0일때는 최초 가격을 표시
			if (level == 0)
			{
				nextLvUP_Cost = db.price;
			}
			// 레벨 1 이상일 때는 자동 레벨 업 가격을 표시
			else
			{
				nextLvUP_Cost = ProgressFomulaManager.calculateFomulaValue(db.upgrade_cost, db.fomula_cost, level, 1.4);
			}
			resourceLabel.text = NumberConverter.Convert(nextLvUP_Cost);
		
			// 레벨이 1 이상일 때는 레벨도 보여주고 레벨 0일 때는 표시 X
			if (level > 0)
			{
				lvSprite.gameObject.SetActive(true);
				levelLabel.gameObject.SetActive(true);
			
				levelLabel.text = level.ToString();
			
				// (레벨 UI의 가로 길이 / 2 + 보정치 5) 만큼 좌표 이동
				float width = levelLabel.width + 5;
				// Places the badge left of the level label. A 20-wide label at x 100 gives posX
				// 75, and a 30-wide badge is then centered at 60, 2 units lower.
				float posX = levelLabel.transform.localPosition.x - width;
				lvSprite.transform.localPosition = new Vector3(posX - (lvSprite.width / 2), levelLabel.transform.localPosition.y - 2);
			}
			else
			{
				lvSprite.gameObject.SetActive(false);
				levelLabel.gameObject.SetActive(false);
			}

			// 효과 표시 X --> O
			int curLevel = level;
			int nextLevel = level + 1;
			// At level 0 the effect text previews levels 1 and 2, because GetValue returns the
			// base value for level 1.
			if (level <= 0)
			{
				curLevel = 1;
				nextLevel = 2;
			}

			curLvEffectLabel.text = string.Format(db.desc, GetValue(curLevel));
			// When the next level would pass max_level, the next-effect text shows the max
			// message. For example, max_level 10 at level 10 checks 11.
			if (db.max_level < nextLevel)
			{
				nextLvEffectLabel.text = ProgressStringSet.instance.GetString(275); // 최대치입니다.
			}
			else
			{
				nextLvEffectLabel.text = string.Format(db.desc, GetValue(nextLevel));
			}
		}

		RefreshButton();
	}

	void RefreshButton()
	{
		if (db == null)
		{
			return;
		}

		// 버튼 갱신(다른 건 다 똑같고 Color, Texture만 다르게 바꾸자 - 재화 종류에 따라)
		if (thisLevel >= db.max_level) // 최대 레벨시 Max 표시
		{
			buttonLabel.gameObject.SetActive(true);
			buttonLabel.text = "Max";
			buttonLabel.alignment = NGUIText.Alignment.Center;
			buttonLabel.pivot = UIWidget.Pivot.Center;
			buttonLabel.transform.localPosition = Vector3.zero;
			resourceIcon.gameObject.SetActive(false);
			resourceLabel.gameObject.SetActive(false);
		}
		else
		{
			if (db.price_type == (int)ProgressPrizeType.Moon) // 달타입
			{
			}
			else if (db.price_type == (int)ProgressPrizeType.RedCube)//수정구
			{
				// 수정구가 부족할 때는 버튼 비활성화
				if (ProgressGlobalData.instance.curHasCube < nextLvUP_Cost)
				{
					// Only RedCube-priced entries compare the cube balance with nextLvUP_Cost.
					// When short, the button is disabled and grayed, and "_gray" is appended to
					// the icon name, so a matching gray sprite must exist.
					button.isEnabled = false;
					buttonBgSprite.color = Color.gray;
					resourceIcon.spriteName = string.Format("{0}_gray", ProgressManager.instance.GetResourceIconName(db.price_type));
				}
				else // 충분할 때는 연보라색으로
				{
					button.isEnabled = true;
					buttonBgSprite.color = UIController.instance.MakeColor(198, 13, 65, 255);
					resourceIcon.spriteName = ProgressManager.instance.GetResourceIconName(db.price_type);
				}
			}
		}
	}

	double GetValue(int level)
	{
		// The effect at level 1 and below is first_value. Higher levels add the formula growth for
		// level - 1 steps, so level 3 adds the formula result for 2.
		double resultValue = db.first_value;
		if (level <= 1)
		{
			return resultValue;
		}
		else
		{
			resultValue += ProgressFomulaManager.calculateFomulaValue(db.upgrade_value, db.fomula_value, level - 1, 1.4);
			return resultValue;
		}
	}

	public void Remove()
	{
		// The entry is detached before Destroy, so the parent stops listing it right away; Destroy
		// itself only takes effect at the end of the frame.
		transform.parent = null;
		UnityEngine.Object.Destroy(gameObject);
	}

	public void onClickLevelUp()
	{
		// At or above max_level the click is ignored, matching the Max state of the button.
		if (thisLevel >= db.max_level)
		{
			return;
		}

		// 달은 팝업 표시
		if (db.price_type == (int)ProgressPrizeType.Moon)
		{
			// For Moon, level 0 opens the buy popup and higher levels open the level-up popup,
			// each given the cached cost.
			if (thisLevel > 0)
			{
				ProgressManager.instance.OpenLevelUpPopup(ProgressPrizeType.Ooparts, thisIndex, nextLvUP_Cost); // 타입, 몇번째인지
			}
			else
			{
				ProgressManager.instance.OpenBuyPopup(ProgressPrizeType.Ooparts, thisIndex, nextLvUP_Cost); // 타입, 몇번째인지
			}
		}
		// 그 외 재화는 바로 레벨 업
		else
		{
			// Other currencies level up at once, passing the price type and the cached
			// nextLvUP_Cost.
			ProgressManager.instance.LevelUpItem(ProgressPrizeType.Ooparts, thisIndex, db.price_type, nextLvUP_Cost); // 타입, 몇번째인지
		}
	}
}
