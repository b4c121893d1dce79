/*
 * Drives a shop tile for consumable buff items with indices 15 to 20, showing the owned count, a
 * buy button and a use button. Refresh maps thisIndex to an item slot (thisIndex minus 15) and a
 * buff id, reads the owned count and starts the countdown. Update then polls the buff's remaining
 * time each frame and shows it on the use button until it runs out. OnClickUse inserts the buff,
 * spends one item, saves and refreshes.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class ProgressShopComsumeBox : ProgressShopItemBox
{
	public UILabel unitLabel;

	public UILabel countLabel;

	public UISprite resourceSprite;

	public UILabel resourceLabel;

	public Color useButtonColor;

	public UILabel useButtonLabel;

	public UISprite useButtonBgSprite;

	public ProgressItemType ProgressitemType;

	/// <summary>
	/// Remaining buff time in seconds, in the same units that Update formats.
	/// </summary>
	public double remainTime;

	private bool isUpdate;

	public int itemdbIndex;

	private int itemCount;

	public UILabel labelUseItem;

	public UILabel labelBuyItem;

	private void Start()
	{
		labelUseItem.text = ProgressStringSet.instance.GetString(63);
		labelBuyItem.text = ProgressStringSet.instance.GetString(65);
	}

	private void Update()
	{
		if (!isUpdate)
		{
			return;
		}
		// Indices up to 19 map to buff 4 plus the slot, so 17 gives slot 2 and buff 6; index 20
		// uses buff 16.
		if (thisIndex <= 19)
		{
			remainTime = ProgressBuffManager.instance.GetRemainTime(4 + itemdbIndex);
		}
		else
		{
			remainTime = ProgressBuffManager.instance.GetRemainTime(16);
		}
		if (remainTime <= 0.0)
		{
			remainTime = 0.0;
			useButtonLabel.text = ProgressStringSet.instance.GetString(279);
			isUpdate = false;
		}
		else
		{
			int minutes = (int)remainTime / 60;
			int seconds = (int)remainTime % 60;
			useButtonLabel.text = $"{ProgressStringSet.instance.GetString(292)}\n{minutes:00}:{seconds:00}";
		}
	}

	public void Init(ShopItemType type, int index)
	{
		base.Init(type, index);
	}

	public override void Refresh()
	{
		descLabel.text = db.desc;
		// The slot indexes curHasItem, so thisIndex must be at least 15.
		itemdbIndex = thisIndex - 15;
		itemCount = ProgressGlobalData.instance.packetShop.curHasItem[itemdbIndex];
		if (thisIndex == 15)
		{
			ProgressitemType = ProgressItemType.IncreaseAttackSpeed;
		}
		else if (thisIndex == 16)
		{
			ProgressitemType = ProgressItemType.AutoLevelup;
		}
		else if (thisIndex == 17)
		{
			ProgressitemType = ProgressItemType.IncreaaseHP;
		}
		else if (thisIndex == 18)
		{
			ProgressitemType = ProgressItemType.IncreaseAttackPower;
		}
		else if (thisIndex == 19)
		{
			ProgressitemType = ProgressItemType.IncreaseRewards;
		}
		else if (thisIndex == 20)
		{
			ProgressitemType = ProgressItemType.AutoUseSkill;
		}
		countLabel.text = itemCount.ToString();
		// Places the unit label left of the count with a 5 unit gap. For example, a count at x 100
		// with width 30 and a unit label of width 40 puts the unit at x 45.
		float countWidth = countLabel.width + 5;
		float unitPosX = countLabel.transform.localPosition.x - countWidth;
		unitLabel.transform.localPosition = new Vector3(unitPosX - unitLabel.width / 2, countLabel.transform.localPosition.y);
		// The use button is greyed when none are owned, but OnClickUse checks the count itself.
		if (itemCount > 0)
		{
			if (useButtonBgSprite.color != useButtonColor)
			{
				useButtonBgSprite.color = useButtonColor;
			}
		}
		else if (useButtonBgSprite.color != Color.gray)
		{
			useButtonBgSprite.color = Color.gray;
		}
		if (thisIndex <= 19)
		{
			remainTime = ProgressBuffManager.instance.GetRemainTime(4 + itemdbIndex);
		}
		else
		{
			remainTime = ProgressBuffManager.instance.GetRemainTime(16);
		}
		// Zero also starts updating, so Update runs at least once and sets the idle text before
		// stopping.
		if (remainTime >= 0.0)
		{
			isUpdate = true;
		}
	}

	protected override void SetType(ShopItemType type)
	{
		itemType = type;
		if (itemType != ShopItemType.item)
		{
			return;
		}
		nameLabel.text = db.name;
		Refresh();
		itemIcon.spriteName = GetIconName();
		unitLabel.text = ProgressStringSet.instance.GetString(56);
		resourceSprite.spriteName = ProgressManager.instance.GetResourceIconName((int)ProgressPrizeType.Cash);
		resourceSprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
		resourceSprite.MakePixelPerfect();
		resourceSprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
		resourceSprite.width = (int)(resourceSprite.width * 0.8);
		resourceLabel.text = $"{db.count_cash}";
	}

	public void OnClickUse()
	{
		if (itemCount > 0)
		{
			if (itemdbIndex < 5)
			{
				// Slots 0 to 4 match indices 15 to 19, and bonus_buff_time times 60 is passed for
				// both time arguments.
				remainTime = ProgressBuffManager.instance.InsertBuff(4 + itemdbIndex, db.bonus_buff_time * 60, db.bonus_buff_time * 60);
			}
			else
			{
				remainTime = ProgressBuffManager.instance.InsertBuff(16, db.bonus_buff_time * 60, db.bonus_buff_time * 60);
			}
			// The item is spent and saved after the buff is inserted, and then the prefs are
			// saved.
			ProgressGlobalData.instance.packetShop.ChangeItem(itemdbIndex, -1);
			ProgressGlobalData.instance.SaveShopItem();
			Refresh();
			ObscuredPrefs.Save();
		}
	}

	public override void OnClickThis()
	{
		// Buying goes through the consume buy popup, with the slot and the cash price.
		ProgressManager.instance.OpenBuyPopup(ProgressPrizeType.Consume, itemdbIndex, db.count_cash);
	}

	/// <summary>
	/// Index 20 has its own icon; any index outside 15 to 20 falls back to the reward icon.
	/// </summary>
	private string GetIconName()
	{
		switch (thisIndex)
		{
		case 15:
			return "Img_UI_Item_AttUp";
		case 16:
			return "Img_UI_Item_AutoSkill";
		case 17:
			return "Img_UI_Item_HpUp";
		case 18:
			return "Img_UI_Item_PowerUp";
		case 19:
			return "Img_UI_Item_RewardUp";
		case 20:
			return "Img_UI_Item_AutoSkilluse";
		default:
			return "Img_UI_Item_RewardUp";
		}
	}
}
