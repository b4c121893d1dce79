/*
 * Fills one reward row of a dungeon clear box. Start sets the unit label's text, lays out the
 * name, count and unit labels from left to right after the slot sprite, and picks a first-clear
 * mark for the current language. Set chooses the name and count text from the prize type. It then
 * hands off to SetIcon, which picks the atlas and sprite. For pets, equipment and materials,
 * SetIcon also replaces the name with one it looks up.
 */
using UnityEngine;

public class ProgressDungeonClearBox : MonoBehaviour {

	public GameObject prizeObject;

	public UISprite iconSprite;
	public UISprite slotSprite;
	public UILabel nameLabel = null;
	public UILabel countLabel = null;
	public UILabel unitLabel = null;
	public UISprite spriteFirstClearLabel;

	// Use this for initialization
	void Start () {

		unitLabel.text = ProgressStringSet.instance.GetString(158);
		// xspace is the left edge of the name label: the slot's x, plus the slot's width, plus the
		// unit label's width, plus a 5-unit gap. Each label is centred, so it is placed at its
		// right edge minus half its width. The next label starts 5 units after that right edge.
		// For example, slot x 0 with width 40 and a unit width of 20 gives xspace 65. A name width
		// of 100 then puts the name's right edge at 165 and its centre at 115.
		float xspace = slotSprite.transform.localPosition.x + slotSprite.width + unitLabel.width + 5f;
		float xcenter = xspace + nameLabel.width;
		nameLabel.transform.localPosition = new Vector3(xcenter - nameLabel.width / 2, 21.0f, 0f);
		xcenter = xcenter + 5f + countLabel.width;
		countLabel.transform.localPosition = new Vector3(xcenter - countLabel.width / 2, 21.0f, 0f);
		xcenter = xcenter + 5f + unitLabel.width;
		unitLabel.transform.localPosition = new Vector3(xcenter - unitLabel.width / 2, 21.0f, 0f);

		if (ProgressGlobalData.instance.lang == GameLanguege.kr) {
			spriteFirstClearLabel.spriteName = "Img_UI_Mark_FirstClearLimited";
		} else if (ProgressGlobalData.instance.lang == GameLanguege.jp) {
			spriteFirstClearLabel.spriteName = "Img_UI_Mark_FirstClearLimited_Jp";
		} else {
			spriteFirstClearLabel.spriteName = "Img_UI_Mark_FirstClearLimited_Eng";
		}
	}

	// Update is called once per frame
	void Update () {

	}

	public void Set(int prizeType, double value, bool isFirstPrize, bool _isAlreadyTaken = false)
	{
		// The int is cast without a check. Values 101 to 113 are tested below by number, not by
		// enum member.
		ProgressPrizeType prize = (ProgressPrizeType) prizeType;

		prizeObject.SetActive (isFirstPrize);

		if (prize == ProgressPrizeType.Gold || prize == ProgressPrizeType.Cash || prize == ProgressPrizeType.Cube
			|| prize == ProgressPrizeType.Nyanco || prize == ProgressPrizeType.Medal || prize == ProgressPrizeType.RedCube)
		{
			if (prize == ProgressPrizeType.Gold)			nameLabel.text = ProgressStringSet.instance.GetString (53);
			else if (prize == ProgressPrizeType.Cash)		nameLabel.text = ProgressStringSet.instance.GetString (54);
			else if (prize == ProgressPrizeType.Cube)		nameLabel.text = ProgressStringSet.instance.GetString (309);
			else if (prize == ProgressPrizeType.Nyanco)		nameLabel.text = ProgressStringSet.instance.GetString (310);
			else if (prize == ProgressPrizeType.Medal)		nameLabel.text = ProgressStringSet.instance.GetString (311);
			else if (prize == ProgressPrizeType.RedCube)	nameLabel.text = ProgressStringSet.instance.GetString (312);	

			// The Nyanco amount is the base value times the ooparts ratio, times 1 plus hero 1's
			// costume option 6 read as a percent. For example, value 1000, ratio 1.2 and option 10
			// give 1320, shown as 1000 + 320. When there is no positive bonus, only the result is
			// shown.
			if (prize == ProgressPrizeType.Nyanco)
			{
				double oopartsRatio = ProgressGlobalData.instance.oopartsManager.GetIncreaseGainNyanco_Ratio ();
				double costumeRatio = (1 + ProgressGlobalData.instance.FindHeroPacket (1).GetCostumeOption (6) * 0.01);
				double after = value * oopartsRatio * costumeRatio;
				double bonus = after - value;
				countLabel.gameObject.SetActive (true);
				if (bonus > 0)
				{
					countLabel.text = string.Format ("{0} + {1}", NumberConverter.Convert (value), NumberConverter.Convert (bonus)) ;
				}
				else
				{
					countLabel.text = NumberConverter.Convert (after);
				}
			}
			else
			{
				countLabel.gameObject.SetActive (true);
				countLabel.text = NumberConverter.Convert (value);			
			}
		}
		else if (prizeType >= 101 && prizeType <= 113)
		{
			countLabel.gameObject.SetActive (true);
			countLabel.text = value.ToString ();		
		}
		else if (prize == ProgressPrizeType.MaterialBox)
		{
			countLabel.gameObject.SetActive (true);
			countLabel.text = value.ToString ();
		}
		else
		{
			countLabel.gameObject.SetActive (false);			
			unitLabel.gameObject.SetActive (false);
		}

		SetIcon(prize, value);
	}

	/// <summary>
	/// Sets the atlas and sprite for each prize group. When a pet, equipment or material lookup
	/// finds data, its name overwrites the text Set gave nameLabel. When a lookup returns null, the
	/// name and sprite keep their previous values. Types that match no branch leave the icon
	/// unchanged.
	/// </summary>
	private void SetIcon(ProgressPrizeType prizeType, double value)
	{
		if (prizeType == ProgressPrizeType.Gold || prizeType == ProgressPrizeType.Cash || prizeType == ProgressPrizeType.Cube
			|| prizeType == ProgressPrizeType.Nyanco || prizeType == ProgressPrizeType.Medal || prizeType == ProgressPrizeType.RedCube)
		{
				iconSprite.atlas = ProgressManager.instance.GetAtlas(AtlasType.ui_atlas);
			iconSprite.spriteName = ProgressManager.instance.GetResourceIconName ((int)prizeType);
		}
		else if (prizeType == ProgressPrizeType.Pet)
		{
				iconSprite.atlas = ProgressManager.instance.GetAtlas(AtlasType.ui_atlas);
			xmlProgressPetData mData = ProgressGlobalData.instance.FindPetData ((int) value);

			if (mData != null)
			{
				nameLabel.text = mData.name;
				iconSprite.spriteName = mData.icon_name;
			}

			// MakePixelPerfect resizes the sprite to its source pixel size. This runs even when no
			// pet data was found.
			iconSprite.MakePixelPerfect ();
		}
		else if (prizeType == ProgressPrizeType.Helmet || prizeType == ProgressPrizeType.Acce)
		{
				iconSprite.atlas = ProgressManager.instance.GetAtlas(AtlasType.item_atlas);
			// The double value is truncated to an int id before the helmet or accessory lookup.
			xmlProgressEquipItems mData = prizeType == ProgressPrizeType.Helmet ? ProgressGlobalData.instance.FindEquipItemInfo_Helmet ((int) value) : 
				prizeType == ProgressPrizeType.Acce ? ProgressGlobalData.instance.FindEquipItemInfo_Acce ((int) value) : null;

			if (mData != null)
			{
				nameLabel.text = mData.name;
				iconSprite.spriteName = "Img_UI_" + mData.prefab_name;
			}

			iconSprite.MakePixelPerfect ();
		}
		else if ((int) prizeType >= 101 && (int) prizeType <= 113)
		{
				iconSprite.atlas = ProgressManager.instance.GetAtlas(AtlasType.ui_atlas);
			// The material id is the prize type minus 100, so prize 105 looks up material 5. The
			// sprite is resized only when that material exists.
			xmlMaterial mMat = ProgressGlobalData.instance.FindMaterial ((int)prizeType - 100);

			if (mMat != null)
			{
				if (ProgressGlobalData.instance.lang == GameLanguege.jp)
				{
					nameLabel.text = string.Format ("材料: {0}", mMat.name);			
				}
				else if (ProgressGlobalData.instance.lang == GameLanguege.kr)
				{
					nameLabel.text = string.Format ("재료: {0}", mMat.name);			
				}
				else
				{
					nameLabel.text = string.Format ("Material: {0}", mMat.name);			
				}
				iconSprite.spriteName = mMat.icon_name;
				iconSprite.MakePixelPerfect ();
			}
		}
		else if (prizeType == ProgressPrizeType.MaterialBox)
		{
			nameLabel.text = "재료상자";
			iconSprite.atlas = ProgressManager.instance.GetAtlas(AtlasType.ui_atlas);
			iconSprite.spriteName = "Img_UI_Item_MaterialBox01";
			iconSprite.MakePixelPerfect ();
		}
	}
}
