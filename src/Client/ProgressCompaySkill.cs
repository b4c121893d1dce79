/*
 * Drives one skill row in a list. Set records the skill index and level, then calls Refresh.
 * Refresh reads the skill's table row and fills the icon, name and description. It also picks a
 * state: buy at level 0, upgrade below the maximum level, or max otherwise. That state decides the
 * cost display, the visible group and the button text. OnClickThis acts on that state and on the
 * row cached by Refresh, so Refresh must run before any click.
 */
using UnityEngine;

public class ProgressCompaySkill : MonoBehaviour {

	public enum BoxType {buy, upgrade, max};

	public BoxType boxType = BoxType.buy;

	public UISprite iconSprite = null;
	public UILabel nameLabel = null;
	public UILabel descLabel = null;
	public UISprite levelSprite = null;
	public UILabel levelLabel = null;
	public UILabel buttonLabel = null;
	public UISprite resourceSprite = null;
	public UILabel resourceLabel = null;

	public UISprite buttonBGSprite = null;

	public int thisIndex = -1;
	public int thisLevel = 0;

	public GameObject group_Level;
	public GameObject group_Notyet;

	xmlProgressGlobalSkills db = null;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Set(int index, int level)
	{
		thisIndex = index;
		thisLevel = level;

		Refresh(level);
	}

	public void Refresh(int level)
	{
		db = ProgressGlobalData.instance.FindGlobalSkills(thisIndex);
		iconSprite.spriteName = db.icon_name;
		nameLabel.text = db.title;

		// The description format receives the active time and two values that grow linearly with
		// level: base + (level − 1) × curve. For example, value1 10 with curve 2 at level 4 gives
		// 16. Levels 0 and 1 both show the base values.
		if (level <= 1)
		{
			descLabel.text = string.Format(db.desc, 
				db.active_time, 
				db.value1, 
				db.value2);
		}
		else
		{
			descLabel.text = string.Format(db.desc, 
				db.active_time, 
				db.value1 + (level - 1) * db.levelup_curve_value1, 
				db.value2 + (level - 1) * db.levelup_curve_value2);
		}

		thisLevel = level;

		if (thisLevel == 0)
		{
			boxType = BoxType.buy;
			resourceSprite.spriteName = ProgressManager.instance.GetResourceIconName(db.buy_type);
			// The aspect lock is released so MakePixelPerfect can set the icon's native size. It
			// is then locked to width, so shrinking the width to 80% also scales the height.
			resourceSprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
			resourceSprite.MakePixelPerfect();
			resourceSprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
			resourceSprite.width = (int) (resourceSprite.width * 0.8f);
			resourceLabel.text = db.buy_cost.ToString();
		}
		else if (thisLevel < db.maxLevel)
		{
			boxType = BoxType.upgrade;
			resourceSprite.spriteName = ProgressManager.instance.GetResourceIconName(db.levelup_type);
			resourceSprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
			resourceSprite.MakePixelPerfect();
			resourceSprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
			resourceSprite.width = (int) (resourceSprite.width * 0.8f);
			// The upgrade cost grows linearly with the current level: level 3 at a cost of 500
			// costs 1500. Strings longer than four characters, such as 12000, are passed through
			// NumberConverter; 9999 is shown as it is.
			double value = db.levelup_cost * thisLevel;
			string valueString = value.ToString ();
			if (valueString.Length > 4)
			{
				resourceLabel.text = NumberConverter.Convert (value);			
			}
			else
			{
				resourceLabel.text = valueString;
			}
		}
		else if (thisLevel >= db.maxLevel)
		{
			// A level above the table's maximum is clamped, so the label shows at most maxLevel.
			thisLevel = db.maxLevel;
			boxType = BoxType.max;
		}

		levelLabel.text = thisLevel.ToString();
		// The level sprite goes to the left of the label. Its right edge sits at the label's x
		// minus the label width minus 5, and it is 2 units lower.
		float levelLabelWidth = levelLabel.width + 5;
		float xspace = levelLabel.transform.localPosition.x - levelLabelWidth;
		levelSprite.transform.localPosition = new Vector3(xspace - levelSprite.width/2, levelLabel.transform.localPosition.y - 2);

		if (boxType == BoxType.buy)
		{
			group_Level.SetActive (false);
			group_Notyet.SetActive (true);
			// Passing true lets GetComponentInChildren find the label even when it is inactive.
			// Its text is string 247 formatted with the skill's open stage.
			group_Notyet.GetComponentInChildren<UILabel> (true).text = string.Format (ProgressStringSet.instance.GetString (247), db.open_stage);
			buttonLabel.text = ProgressStringSet.instance.GetString(166);
		}
		else if (boxType == BoxType.upgrade)
		{
			group_Level.SetActive (true);
			group_Notyet.SetActive (false);
			buttonLabel.text = ProgressStringSet.instance.GetString(62);

			nameLabel.width = 380;
			if (ProgressGlobalData.instance.lang == GameLanguege.jp)
			{
				// In Japanese, the name is rebuilt to include the title and the cooltime value.
				nameLabel.text = string.Format ("{0}（待機時間{1}分）", db.title, db.cooltime);	

			}
		}
		else if (boxType == BoxType.max)
		{
			group_Level.SetActive (true);
			group_Notyet.SetActive (false);
			buttonLabel.text = "Max";
			buttonLabel.alignment = NGUIText.Alignment.Center;
			buttonLabel.transform.localPosition = Vector3.zero;
			// This is the only branch that sets the active state of the cost sprite and label.
			resourceSprite.gameObject.SetActive(false);
			resourceLabel.gameObject.SetActive(false);
		}
	}

	public void Remove()
	{
		// Destroy takes effect at the end of the frame. Detaching first removes the row from its
		// parent straight away.
		gameObject.transform.parent = null;
		Destroy(gameObject);
	}

	public void OnClickThis()
	{
		if (boxType == BoxType.buy)
		{
			ProgressManager.instance.OpenBuyPopup(ProgressPrizeType.CompanySkill, thisIndex, db.buy_cost);
		}
		else if (boxType == BoxType.upgrade)
		{
			// Cash upgrades open a popup; other currencies level up directly. Both use the same
			// linear cost shown by Refresh. A click in the max state does nothing.
			if (db.levelup_type == (int)ProgressPrizeType.Cash)
				ProgressManager.instance.OpenLevelUpPopup(ProgressPrizeType.CompanySkill, thisIndex, db.levelup_cost * thisLevel);
			else
				ProgressManager.instance.LevelUpItem(ProgressPrizeType.CompanySkill, thisIndex, db.levelup_type, db.levelup_cost * thisLevel);
		}
	}
}
