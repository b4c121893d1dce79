/*
 * Fills one attendance reward slot with its day number, the reward icon, an amount for countable
 * rewards, and a received marker. Both Set overloads toggle the received marker and the count
 * label, then call SetIcon, which chooses an atlas and sprite name for each prize type. For Pet,
 * Helmet and Acce the numeric value is cast to int and used as a data id for a lookup, not shown
 * as an amount.
 */
using UnityEngine;
using UnityEngine.UI;

using MadCommons;
using MadCommons.MadString;

public class ProgressAttendSlot : MonoBehaviour
{
	public UILabel numberLabel;
	public UISprite iconSprite;
	public UILabel countLabel;
	public GameObject receiveObject;

	public int index { get; set; }
	/// <summary>
	/// Write-only: it sets the label and also renames the GameObject with a two-digit suffix, so 7
	/// gives "Attend Slot_07".
	/// </summary>
	public int number { set { numberLabel.text = value.ToString(); name = string.Format("Attend Slot_{0:00}", value); } }

	void Start() {}
	void Update () {}

	public void Set (ProgressPrizeType prizeType, double value, bool isReceive = false)
	{
		receiveObject.SetActive(isReceive);

		// Only these five types show an amount; every other type hides the count label and shows
		// just its icon.
		if (prizeType == ProgressPrizeType.Gold ||
			prizeType == ProgressPrizeType.Cash ||
			prizeType == ProgressPrizeType.Cube ||
			prizeType == ProgressPrizeType.Nyanco ||
			prizeType == ProgressPrizeType.MaterialBox)
		{
			countLabel.gameObject.SetActive(true);
			countLabel.text = NumberConverter.Convert(value);
		}
		else
		{
			countLabel.gameObject.SetActive(false);
		}

		SetIcon(prizeType, value);
	}

	/// <summary>
	/// Range form: only min is displayed and passed to SetIcon, while max is accepted but never
	/// read.
	/// </summary>
	public void Set (ProgressPrizeType prizeType, double min, double max, bool isReceive = false)
	{
		receiveObject.SetActive(isReceive);

		if (prizeType == ProgressPrizeType.Gold ||
			prizeType == ProgressPrizeType.Cash ||
			prizeType == ProgressPrizeType.Cube ||
			prizeType == ProgressPrizeType.Nyanco ||
			prizeType == ProgressPrizeType.MaterialBox)
		{
			countLabel.gameObject.SetActive(true);
			countLabel.text = string.Format("{0}", NumberConverter.Convert(min));
		}
		else
		{
			countLabel.gameObject.SetActive(false);
		}

		SetIcon(prizeType, min);
	}

	public void Remove ()
	{
		// Detaching first takes the slot out of its parent's children at once, because Destroy
		// only takes effect at the end of the frame.
		transform.parent = null;
		Destroy (gameObject);
	}

	/// <summary>
	/// A prize type that matches no branch leaves the sprite's atlas and name as they were.
	/// MaterialBox is shown in the count check but gets its own fixed sprite here instead of a
	/// resource icon name.
	/// </summary>
	void SetIcon (ProgressPrizeType prizeType, double value)
	{
		if (prizeType == ProgressPrizeType.Gold ||
			prizeType == ProgressPrizeType.Cash ||
			prizeType == ProgressPrizeType.Cube ||
			prizeType == ProgressPrizeType.Nyanco)
		{
			iconSprite.atlas = ProgressManager.instance.GetAtlas(AtlasType.ui_atlas);
			iconSprite.spriteName = ProgressManager.instance.GetResourceIconName((int)prizeType);
		}
		else if (prizeType == ProgressPrizeType.Pet)
		{
			iconSprite.atlas = ProgressManager.instance.GetAtlas(AtlasType.ui_atlas);

			xmlProgressPetData petInfo = ProgressGlobalData.instance.FindPetData((int)value);
			// If no pet matches the id, the previous sprite name stays, but MakePixelPerfect below
			// still runs.
			if (petInfo != null)
			{
				iconSprite.spriteName = petInfo.icon_name;
			}

			// Resizes the sprite to its native pixel size; only the pet branch does this.
			iconSprite.MakePixelPerfect();
		}
		else if (prizeType == ProgressPrizeType.Helmet || prizeType == ProgressPrizeType.Acce)
		{
			iconSprite.atlas = ProgressManager.instance.GetAtlas(AtlasType.item_atlas);

			xmlProgressEquipItems item = null;

			if (prizeType == ProgressPrizeType.Helmet)
			{
				item = ProgressGlobalData.instance.FindEquipItemInfo_Helmet((int)value);
			}
			else if (prizeType == ProgressPrizeType.Acce)
			{
				item = ProgressGlobalData.instance.FindEquipItemInfo_Acce((int)value);
			}

			if (item != null)
			{
				// Equipment icons are named after the item's prefab with an "Img_UI_" prefix.
				iconSprite.spriteName = "Img_UI_" + item.prefab_name;
			}
		}
		else if (prizeType == ProgressPrizeType.MaterialBox)
		{
			iconSprite.atlas = ProgressManager.instance.GetAtlas(AtlasType.ui_atlas);
			iconSprite.spriteName = "Img_UI_MaterialChest02";
		}
	}
}
