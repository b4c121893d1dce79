/*
 * Shows one of three monthly subscription packages and handles buying it or claiming its daily
 * reward. Init adds 28 to the package index 0 to 2 to get the shop item id, and fills the name,
 * icon, remaining-days text and reward totals from the shop table. It chooses the box type from
 * monthlyPackageManager, prints the price in won, yen or dollars according to the game language,
 * and arranges the labels for that type. OnClickBuy acts on the stored type. Buy starts a billing
 * purchase, receive claims the matching reward and reopens the popup, and the completed state does
 * nothing.
 */
using UnityEngine;

public class ProgressMonthPackageBox : MonoBehaviour {
	[SerializeField]
	public UISprite spriteIcon;
	[SerializeField]
	public UILabel	nameLabel;
	[SerializeField]
	public UILabel	ddayLabel;
	[SerializeField]
	public UILabel	descLabel;
	[SerializeField]
	public UILabel	descLabel2;
	[SerializeField]
	public UILabel buyLabel;
	[SerializeField]
	public UILabel priceLabel;
	[SerializeField]
	public UISprite bgSprite;
	[SerializeField]
	public UIButton button;
	[SerializeField]
	public UILabel priceMarkLabel;
	[SerializeField]
	public UILabel completeLabel; // 완료 표시 용 폰트

	/// <summary>
	/// Shop item id equal to the package index + 28, so 28, 29 or 30. OnClickBuy branches on these
	/// values.
	/// </summary>
	int thisIndex;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void Init(int index) // 월간 정기 패키지 0, 1, 2
	{
		thisIndex = index + 28;

		xmlProgressShopData db = ProgressGlobalData.instance.FindShopItem(index + 28);
		if (db != null)
		{
			// 상품 이름
			nameLabel.text = db.name;

			switch (index) // 각 정기권 별로 상이할 항목들 처리
			{
				case 0:
					ddayLabel.text = string.Format(ProgressStringSet.instance.GetString(461), ProgressGlobalData.instance.monthlyPackageManager.remainDateMonthlyCrystalPack); // D-{0}
					spriteIcon.spriteName = "Img_UI_MonthlyPackageItem01";
					spriteIcon.MakePixelPerfect();
					descLabel.text = string.Format(ProgressStringSet.instance.GetString(464), db.bonus_cash, db.count_cash); // {0}개 수정구 즉시 지급 / 매일 {0}개 수정구 지급
					// The total is 29 daily payouts plus the instant bonus. A bonus of 300 and 10
					// per day gives 10×29+300 = 590.
					descLabel2.text = string.Format(ProgressStringSet.instance.GetString(467), (db.count_cash * 29) + db.bonus_cash); // {0}개 수정구 획득
					// A pending reward takes priority over remaining days. With neither, the
					// package counts as not bought and the D-day text is hidden.
					if (ProgressGlobalData.instance.monthlyPackageManager.remainRewardMonthlyCrystal > 0) // 오늘자 보상이 있으면 받기를 표시, 없으면 과거 구매가 있는지 검사
					{
						type = BoxType.recive;
						ddayLabel.enabled = true;
					}
					else if (ProgressGlobalData.instance.monthlyPackageManager.remainDateMonthlyCrystalPack > 0)
					{
						type = BoxType.completeAndWaitNextDay;
						ddayLabel.enabled = true;
					}
					else
					{
						type = BoxType.buy;
						ddayLabel.enabled = false;
					}
				break;
				case 1:
					ddayLabel.text = string.Format(ProgressStringSet.instance.GetString(461), ProgressGlobalData.instance.monthlyPackageManager.remainDateMonthlyNyancoPack); // D-{0}
					spriteIcon.spriteName = "Img_UI_MonthlyPackageItem02";
					spriteIcon.MakePixelPerfect();
					descLabel.text = string.Format(ProgressStringSet.instance.GetString(465), db.bonus_cash, db.count_nyanco);
					// Same formula as the crystal pack, using the daily count_nyanco.
					descLabel2.text = string.Format(ProgressStringSet.instance.GetString(474), db.bonus_cash + (db.count_nyanco * 29));
					if (ProgressGlobalData.instance.monthlyPackageManager.remainRewardMonthlyNyanco > 0) // 오늘자 보상이 있으면 받기를 표시, 없으면 과거 구매가 있는지 검사
					{
						type = BoxType.recive;
						ddayLabel.enabled = true;
					}
					else if (ProgressGlobalData.instance.monthlyPackageManager.remainDateMonthlyNyancoPack > 0)
					{
						type = BoxType.completeAndWaitNextDay;
						ddayLabel.enabled = true;
					}
					else
					{
						type = BoxType.buy;
						ddayLabel.enabled = false;
					}
					break;
				case 2:
					ddayLabel.text = string.Format(ProgressStringSet.instance.GetString(461), ProgressGlobalData.instance.monthlyPackageManager.remainDateMonthlyTotalPack); // D-{0}
					spriteIcon.spriteName = "Img_UI_MonthlyPackageItem03";
					spriteIcon.MakePixelPerfect();
					// bonus_cash is passed for both the first and second placeholders, so both
					// instant amounts come from the same field.
					descLabel.text = string.Format(ProgressStringSet.instance.GetString(466), db.bonus_cash, db.bonus_cash, db.count_cash, db.count_nyanco); // 수정: {0}개, 냥코: {1}, 수정구 {2}개, 냥코 {3}개 매일 지급
					descLabel2.text = string.Format(ProgressStringSet.instance.GetString(468), db.bonus_cash + (db.count_cash * 29), db.bonus_cash + (db.count_nyanco * 29)); // {0}개(수정구)  {1}개(냥코) 획득
					// A pending reward in either currency is enough to offer claiming.
					if (ProgressGlobalData.instance.monthlyPackageManager.remainRewardMonthlyTotal_Nyanco > 0 ||
					    ProgressGlobalData.instance.monthlyPackageManager.remainRewardMonthlyTotal_Crystal > 0) // 오늘자 보상이 있으면 받기를 표시, 없으면 과거 구매가 있는지 검사
					{
						type = BoxType.recive;
						ddayLabel.enabled = true;
					}
					else if (ProgressGlobalData.instance.monthlyPackageManager.remainDateMonthlyTotalPack > 0)
					{
						type = BoxType.completeAndWaitNextDay;
						ddayLabel.enabled = true;
					}
					else
					{
						type = BoxType.buy;
						ddayLabel.enabled = false;
					}
					break;
			}

			// Korean shows price_won, Japanese shows price_yen, and every other language shows
			// price_dollar.
			if (ProgressGlobalData.instance.lang == GameLanguege.kr)
			{
				priceLabel.text = string.Format("{0}", db.price_won);
			}
			else if (ProgressGlobalData.instance.lang == GameLanguege.jp)
			{
				priceLabel.text = string.Format("{0}", db.price_yen);
			}
			else
			{
				priceLabel.text = string.Format("{0}", db.price_dollar);
			}
		}
	
		// When the shop item is missing, type is not reassigned and keeps its previous value,
		// which is buy on a fresh box.
		if (type == BoxType.buy)
		{
			buyLabel.text = ProgressStringSet.instance.GetString(65);
			completeLabel.enabled = false;
			// Centers price and currency mark as one group with a 5-unit gap. The widths are ints,
			// so halves round down: price 60 and mark 20 give 85/2 = 42, placing the price at -12
			// and the mark at 33.
			float width = (priceLabel.width + priceMarkLabel.width + 5) / 2;
			float posX = 0 - width;
			priceLabel.transform.localPosition = new Vector3(posX + (priceLabel.width / 2), priceLabel.transform.localPosition.y, 0);
			priceMarkLabel.transform.localPosition = new Vector3(posX + priceLabel.width + 5 + (priceMarkLabel.width / 2), priceMarkLabel.transform.localPosition.y, 0);
		}
		else if (type == BoxType.recive)
		{
			// Claimable and completed boxes hide the buy caption and the price, and reuse
			// completeLabel for the status text.
			buyLabel.enabled = false; //구매가 아닌 받기이므로
			priceLabel.enabled = false;
			priceMarkLabel.enabled = false;
			completeLabel.enabled = true;
			completeLabel.text = ProgressStringSet.instance.GetString(460); // 받기
		}
		else if (type == BoxType.completeAndWaitNextDay)
		{
			buyLabel.enabled = false; //구매가 아닌 받기이므로
			priceLabel.enabled = false;
			priceMarkLabel.enabled = false;
			completeLabel.enabled = true;
			completeLabel.text = ProgressStringSet.instance.GetString(469); // 받기 완료\n내일 다시 시도하세요
		}
	}

	public void OnClickBuy()
	{
		if (type == BoxType.buy)
		{
			// Sends the shop id (28 to 30), not the 0 to 2 index.
			ProgressBillingManager.instance.Purchase(thisIndex); // type별 패키지 구매
		}
		else if (type == BoxType.recive)
		{
			// 수정구는 28, 냥코는 29, 토탈은 30
			if (thisIndex == 28)
			{
				ProgressGlobalData.instance.monthlyPackageManager.TakeReward_Crystal();
			}
			else if (thisIndex == 29)
			{
				ProgressGlobalData.instance.monthlyPackageManager.TakeReward_Nyanco();
			}
			else // 30
			{
				// Any id other than 28 or 29 takes the total-package reward.
				ProgressGlobalData.instance.monthlyPackageManager.TakeReward_Total();
			}
			// After claiming, all popups are closed and the monthly popup is reopened, so the
			// boxes are rebuilt with fresh state rather than updated in place.
			ProgressPopupManager.instance.ClosePopupAll(true);
			ProgressManager.instance.uiManager.OpenMonthPackagePopup();
		}
		else if (type == BoxType.completeAndWaitNextDay)
		{
			return;
		}
	}

	/// <summary>
	/// Set by Init from the reward and remaining-day counters and read by OnClickBuy.
	/// </summary>
	[HideInInspector]
	public BoxType type = BoxType.buy;
	public enum BoxType
	{
		buy = 0,
		recive,
		completeAndWaitNextDay, // 이미 받음 + 구매도 한 경우
	}
}
