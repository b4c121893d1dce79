/*
 * Drives a shop tile that sells gold for cash, crystal bundles for real money, or packages;
 * SetType configures it from the db row and thisIndex. A gold tile has a daily charge count. When
 * that count reaches zero, Update shows a refresh countdown each second and calls Refresh once
 * charges return; the gold amount is also recomputed every second from the main stage. Clicks open
 * a buy popup or a confirmation popup whose confirm button calls BuyCrystal, BuyNaynco or
 * BuyPackage by name, and each of these calls ProgressBillingManager.Purchase. Package clicks for
 * indices 9, 10 and 23 first count how many of the four heroes already own the matching costume.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class ProgressShopBuyBox : ProgressShopItemBox
{
	public UILabel countLabel;

	public UILabel unitLabel;

	public UISprite resourceSprite;

	public UILabel resourceLabel;

	public UILabel chargeLabel;

	public UIButton button;

	public UISprite saleMarkSprite;

	public UILabel labelBuy;

	public UILabel saleLabel;

	public UITable table;

	/// <summary>
	/// Seconds until the gold amount is recomputed. It uses unscaled time, so changes to the time
	/// scale do not slow it.
	/// </summary>
	private float goldUpdateDelay;

	/// <summary>
	/// True while the gold tile has no charges left; only then does Update rewrite the charge
	/// label.
	/// </summary>
	private bool updateTimeLabel;

	private float updateDelay;

	private void Start()
	{
		if (itemType == ShopItemType.gold)
		{
			goldUpdateDelay = 1f;
		}
	}

	private void Update()
	{
		if (updateTimeLabel)
		{
			// This uses scaled time, unlike the gold refresh below, so a zero time scale stops
			// this countdown.
			updateDelay -= Time.deltaTime;
			if (updateDelay <= 0f)
			{
				updateDelay = 1f;
				if (ProgressGlobalData.instance.todayInfo.GetChargeCountGold() <= 0)
				{
					updateTimeLabel = true;
					// updateTimeSec picks the text: zero or less uses string 296, an hour or more
					// shows whole minutes with 297, and anything else shows minutes and seconds
					// with 298. For example, 125 gives 2 and 5.
					if (ProgressGlobalData.instance.updateTimeSec <= 0)
					{
						chargeLabel.text = ProgressStringSet.instance.GetString(296);
					}
					else if (ProgressGlobalData.instance.updateTimeSec >= 3600)
					{
						chargeLabel.text = string.Format(ProgressStringSet.instance.GetString(297), ProgressGlobalData.instance.updateTimeSec / 60);
					}
					else
					{
						chargeLabel.text = string.Format(ProgressStringSet.instance.GetString(298), ProgressGlobalData.instance.updateTimeSec / 60, ProgressGlobalData.instance.updateTimeSec % 60);
					}
				}
				else
				{
					// Charges are back, so Refresh restores the count text and the button, and
					// polling stops.
					Refresh();
					updateTimeLabel = false;
				}
			}
		}
		if (itemType == ShopItemType.gold)
		{
			goldUpdateDelay -= Time.unscaledDeltaTime;
			if (goldUpdateDelay <= 0f)
			{
				// The gold offered is 500 times the per-monster gold of the core dungeon's main
				// stage.
				double gold = ProgressFomulaManager.calculateGainGoldDestroyMonster(ProgressGlobalData.instance.playInfo_CoreDungeon.curMainStage) * 500.0;
				countLabel.text = NumberConverter.Convert(gold);
				table.Reposition();
				goldUpdateDelay = 1f;
			}
		}
	}

	public void Init(ShopItemType type, int index)
	{
		base.Init(type, index);
	}

	protected override void SetType(ShopItemType type)
	{
		itemType = type;
		// Only gold tiles use the charge label, so every other type hides it.
		if (type != ShopItemType.gold)
		{
			chargeLabel.gameObject.SetActive(false);
		}
		switch (itemType)
		{
		case ShopItemType.gold:
		{
			double gold = ProgressFomulaManager.calculateGainGoldDestroyMonster(ProgressGlobalData.instance.playInfo_CoreDungeon.curMainStage) * 500.0;
			nameLabel.text = ProgressStringSet.instance.GetString(53);
			countLabel.text = NumberConverter.Convert(gold);
			unitLabel.text = "G";
			descLabel.text = string.Format(db.desc, NumberConverter.Convert(gold));
			// With charges left, the label shows how many remain; otherwise Update takes over the
			// label.
			if (ProgressGlobalData.instance.todayInfo.GetChargeCountGold() > 0)
			{
				updateTimeLabel = false;
				chargeLabel.text = string.Format(ProgressStringSet.instance.GetString(206), ProgressGlobalData.instance.todayInfo.GetChargeCountGold());
			}
			else
			{
				updateTimeLabel = true;
			}
			itemIcon.spriteName = "Img_UI_CashItem06";
			// Gold is paid for in cash, shown as the cash icon with count_cash as the price.
			resourceSprite.spriteName = ProgressManager.instance.GetResourceIconName((int)ProgressPrizeType.Cash);
			resourceLabel.text = $"{db.count_cash}";
			buttonLabel.text = ProgressStringSet.instance.GetString(205);
			saleMarkSprite.gameObject.SetActive(false);
			break;
		}
		case ShopItemType.crystal:
			labelBuy.text = ProgressStringSet.instance.GetString(65);
			descLabel.text = db.desc;
			// Index 2 hides the sale mark, and indices 3 to 6, 31 and 32 set a fixed sale
			// percentage. Any other index leaves saleLabel unchanged.
			if (thisIndex == 2)
			{
				saleMarkSprite.gameObject.SetActive(false);
			}
			else if (thisIndex == 3)
			{
				saleLabel.text = "3%";
			}
			else if (thisIndex == 4)
			{
				saleLabel.text = "5%";
			}
			else if (thisIndex == 5)
			{
				saleLabel.text = "10%";
			}
			else if (thisIndex == 6)
			{
				saleLabel.text = "15%";
			}
			else if (thisIndex == 31)
			{
				saleLabel.text = "17%";
			}
			else if (thisIndex == 32)
			{
				saleLabel.text = "20%";
			}
			nameLabel.text = ProgressStringSet.instance.GetString(54);
			// The shown amount includes the bonus crystals.
			countLabel.text = $"{db.count_cash + db.bonus_cash}";
			if (ProgressGlobalData.instance.lang == GameLanguege.kr || ProgressGlobalData.instance.lang == GameLanguege.jp)
			{
				unitLabel.text = ProgressStringSet.instance.GetString(158);
			}
			else
			{
				unitLabel.text = string.Empty;
			}
			// Below 31 the icon follows db.index, so db.index 4 gives "Img_UI_CashItem02"; indices
			// 31 and 32 reuse fixed icons.
			if (thisIndex < 31)
			{
				itemIcon.spriteName = $"Img_UI_CashItem{db.index - 2:00}";
			}
			else if (thisIndex == 31)
			{
				itemIcon.spriteName = "Img_UI_CashItem05";
			}
			else if (thisIndex == 32)
			{
				itemIcon.spriteName = "Img_UI_CashItem07";
			}
			// Crystals are priced in real money, so no resource icon is shown. The price is in yen
			// for Japanese, won for Korean and dollars otherwise.
			resourceSprite.gameObject.SetActive(false);
			if (ProgressGlobalData.instance.lang == GameLanguege.jp)
			{
				resourceLabel.text = $"¥{db.price_yen}";
			}
			else if (ProgressGlobalData.instance.lang == GameLanguege.kr)
			{
				resourceLabel.text = $"{db.price_won}";
			}
			else
			{
				resourceLabel.text = $"{db.price_dollar}";
			}
			// Moves the price label to x 0, since the icon beside it is hidden.
			resourceLabel.transform.localPosition = new Vector3(0f, -16f, 0f);
			break;
		case ShopItemType.pack:
			labelBuy.text = ProgressStringSet.instance.GetString(65);
			descLabel.text = db.desc;
			nameLabel.text = db.name;
			countLabel.text = string.Empty;
			unitLabel.text = string.Empty;
			if (thisIndex == 10)
			{
				itemIcon.spriteName = "Img_UI_CashItem_Summerpack01";
			}
			else if (thisIndex == 9)
			{
				itemIcon.spriteName = "Img_UI_CashItem_Partypack01";
			}
			else if (thisIndex == 21)
			{
				itemIcon.spriteName = "Img_UI_CashItem_HangawiPack01";
			}
			else if (thisIndex == 22)
			{
				itemIcon.spriteName = "Img_UI_CashItem_HangawiPack02";
			}
			else if (thisIndex == 23)
			{
				itemIcon.spriteName = "Img_UI_CashItem_Halloweenpack01";
			}
			else
			{
				itemIcon.spriteName = "Img_UI_Mainmenu_Gift02";
			}
			// Pack prices show next to resource icon 5, and unlike the crystal case the yen price
			// has no symbol.
			resourceSprite.spriteName = ProgressManager.instance.GetResourceIconName(5);
			if (ProgressGlobalData.instance.lang == GameLanguege.jp)
			{
				resourceLabel.text = $"{db.price_yen}";
			}
			else if (ProgressGlobalData.instance.lang == GameLanguege.kr)
			{
				resourceLabel.text = $"{db.price_won}";
			}
			else
			{
				resourceLabel.text = $"{db.price_dollar}";
			}
			break;
		}
		// Free aspect lets MakePixelPerfect apply the sprite's native size. Width-based aspect
		// then makes the 10 percent widening scale the height too, so a width of 40 becomes 44.
		itemIcon.MakePixelPerfect();
		resourceSprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
		resourceSprite.MakePixelPerfect();
		resourceSprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
		resourceSprite.width += (int)(resourceSprite.width * 0.1);
	}

	public override void OnClickThis()
	{
		if (itemType == ShopItemType.gold)
		{
			// With no charges left, only offline mode gets a popup; online, the click does
			// nothing.
			if (ProgressGlobalData.instance.todayInfo.GetChargeCountGold() <= 0)
			{
				if (ProgressGlobalData.instance.isOfflineMode)
				{
					ProgressPopupManager.instance.OpenPopup(ProgressStringSet.instance.GetString(444), ProgressStringSet.instance.GetString(505), null, ProgressStringSet.instance.GetString(148), null);
				}
			}
			else
			{
				// Opens the gold buy popup priced at count_cash.
				ProgressManager.instance.OpenBuyPopup(ProgressPrizeType.Gold, 0, db.count_cash);
			}
		}
		else if (itemType == ShopItemType.crystal)
		{
			string empty = string.Empty;
			// The title is the crystal name and base count, plus the unit word for Korean and
			// Japanese; for Japanese all spaces are then removed.
			empty = ((ProgressGlobalData.instance.lang != GameLanguege.kr && ProgressGlobalData.instance.lang != GameLanguege.jp) ? $"{ProgressStringSet.instance.GetString(54)} {db.count_cash}" : $"{ProgressStringSet.instance.GetString(54)} {db.count_cash} {ProgressStringSet.instance.GetString(158)}");
			if (ProgressGlobalData.instance.lang == GameLanguege.jp)
			{
				empty = empty.Replace(" ", string.Empty);
			}
			string desc = string.Format(ProgressStringSet.instance.GetString(178), empty);
			// The confirm button calls BuyCrystal on this box by name.
			ProgressPopupManager.instance.OpenPopup(empty, desc, this, ProgressStringSet.instance.GetString(235), "BuyCrystal", null, ProgressStringSet.instance.GetString(236));
		}
		else if (itemType == ShopItemType.nyanco)
		{
			string text = $"{ProgressStringSet.instance.GetString(55)} {db.count_nyanco}";
			string desc2 = string.Format(ProgressStringSet.instance.GetString(178), text);
			if (ProgressGlobalData.instance.lang == GameLanguege.jp)
			{
				// desc2 is already built at this point, so trimming changes only the popup title.
				text = text.Trim();
			}
			ProgressPopupManager.instance.OpenPopup(text, desc2, this, ProgressStringSet.instance.GetString(235), "BuyNaynco", null, ProgressStringSet.instance.GetString(236));
		}
		else if (itemType == ShopItemType.pack)
		{
			if (thisIndex == 10)
			{
				// Counts how many of heroes 0 to 3 hold costume prefab 4. Four or three owners get
				// a toast and no purchase, one or two get a warning popup, and none gets the usual
				// confirmation.
				int num = 0;
				for (int i = 0; i < 4; i++)
				{
					if (ProgressGlobalData.instance.FindHeroPacket(i).bHasCostumeByPrefabID(4))
					{
						num++;
					}
				}
				if (num >= 4)
				{
					ProgressManager.instance.ShowToastMessage(ProgressStringSet.instance.GetString(293));
				}
				else if (num >= 3)
				{
					ProgressManager.instance.ShowToastMessage(ProgressStringSet.instance.GetString(294));
				}
				else if (num > 0)
				{
					string desc3 = string.Format(ProgressStringSet.instance.GetString(295), db.name);
					ProgressPopupManager.instance.OpenPopup(db.name, desc3, this, ProgressStringSet.instance.GetString(235), "BuyPackage", null, ProgressStringSet.instance.GetString(236));
				}
				else
				{
					string desc4 = string.Format(ProgressStringSet.instance.GetString(178), db.name);
					ProgressPopupManager.instance.OpenPopup(db.name, desc4, this, ProgressStringSet.instance.GetString(235), "BuyPackage", null, ProgressStringSet.instance.GetString(236));
				}
			}
			else if (thisIndex == 9)
			{
				// Same check as for index 10, but with costume prefab 5 and fixed Korean text
				// instead of the string table.
				int num2 = 0;
				for (int j = 0; j < 4; j++)
				{
					if (ProgressGlobalData.instance.FindHeroPacket(j).bHasCostumeByPrefabID(5))
					{
						num2++;
					}
				}
				if (num2 >= 4)
				{
					ProgressManager.instance.ShowToastMessage("이미 전직원이 파티복을 구매했습니다.");
				}
				else if (num2 >= 3)
				{
					ProgressManager.instance.ShowToastMessage("이미 3명의 직원이 파티복을 구매했습니다.\n장비 - 코스춤 메뉴에서 구매하시길 바랍니다.");
				}
				else if (num2 > 0)
				{
					string desc5 = "이미 파티복을 구매한 직원이 있습니다.\n그래도 파티복 패키지를 구매하시겠습니까?\n(차액은 크리스탈로 환불됩니다)";
					ProgressPopupManager.instance.OpenPopup(db.name, desc5, this, ProgressStringSet.instance.GetString(235), "BuyPackage", null, ProgressStringSet.instance.GetString(236));
				}
				else
				{
					string desc6 = string.Format(ProgressStringSet.instance.GetString(178), db.name);
					ProgressPopupManager.instance.OpenPopup(db.name, desc6, this, ProgressStringSet.instance.GetString(235), "BuyPackage", null, ProgressStringSet.instance.GetString(236));
				}
			}
			else if (thisIndex == 23)
			{
				// Same check again, with costume prefab 7.
				int num3 = 0;
				for (int k = 0; k < 4; k++)
				{
					if (ProgressGlobalData.instance.FindHeroPacket(k).bHasCostumeByPrefabID(7))
					{
						num3++;
					}
				}
				if (num3 >= 4)
				{
					ProgressManager.instance.ShowToastMessage("이미 전직원이 가장무도회 코스츔을 구매했습니다.");
				}
				else if (num3 >= 3)
				{
					ProgressManager.instance.ShowToastMessage("이미 3명의 직원이 가장 무도회 코스츔을 구매했습니다.\n장비 - 코스춤 메뉴에서 구매하시길 바랍니다.");
				}
				else if (num3 > 0)
				{
					string desc7 = "이미 가장 무도회 코스츔을 구매한 직원이 있습니다.\n그래도 가장 무도회 코스츔 패키지를 구매하시겠습니까?\n(차액은 크리스탈로 환불됩니다)";
					ProgressPopupManager.instance.OpenPopup(db.name, desc7, this, ProgressStringSet.instance.GetString(235), "BuyPackage", null, ProgressStringSet.instance.GetString(236));
				}
				else
				{
					string desc8 = string.Format(ProgressStringSet.instance.GetString(178), db.name);
					ProgressPopupManager.instance.OpenPopup(db.name, desc8, this, ProgressStringSet.instance.GetString(235), "BuyPackage", null, ProgressStringSet.instance.GetString(236));
				}
			}
			else
			{
				// Any other package always gets the plain confirmation.
				string desc9 = string.Format(ProgressStringSet.instance.GetString(178), db.name);
				ProgressPopupManager.instance.OpenPopup(db.name, desc9, this, ProgressStringSet.instance.GetString(235), "BuyPackage", null, ProgressStringSet.instance.GetString(236));
			}
		}
	}

	/// <summary>
	/// Only gold does work here: it repeats SetType's gold setup and enables the button only while
	/// charges remain.
	/// </summary>
	public override void Refresh()
	{
		switch (itemType)
		{
		case ShopItemType.gold:
		{
			double gold = ProgressFomulaManager.calculateGainGoldDestroyMonster(ProgressGlobalData.instance.playInfo_CoreDungeon.curMainStage) * 500.0;
			nameLabel.text = ProgressStringSet.instance.GetString(53);
			countLabel.text = NumberConverter.Convert(gold);
			table.Reposition();
			descLabel.text = string.Format(db.desc, NumberConverter.Convert(gold));
			if (ProgressGlobalData.instance.todayInfo.GetChargeCountGold() > 0)
			{
				updateTimeLabel = false;
				chargeLabel.text = string.Format(ProgressStringSet.instance.GetString(206), ProgressGlobalData.instance.todayInfo.GetChargeCountGold());
			}
			else
			{
				updateTimeLabel = true;
			}
			itemIcon.spriteName = "Img_UI_CashItem06";
			resourceSprite.spriteName = ProgressManager.instance.GetResourceIconName((int)ProgressPrizeType.Cash);
			resourceLabel.text = $"{db.count_cash}";
			buttonLabel.text = ProgressStringSet.instance.GetString(205);
			button.isEnabled = ProgressGlobalData.instance.todayInfo.GetChargeCountGold() > 0;
			break;
		}
		case ShopItemType.crystal:
			break;
		}
	}

	private void BuyCrystal()
	{
		// Crystal purchases pass db.index, while BuyPackage passes thisIndex.
		ProgressBillingManager.instance.Purchase(db.index);
	}

	private void BuyNaynco()
	{
		ProgressBillingManager.instance.Purchase(db.index);
	}

	private void BuyPackage()
	{
		ProgressBillingManager.instance.Purchase(thisIndex);
	}
}
