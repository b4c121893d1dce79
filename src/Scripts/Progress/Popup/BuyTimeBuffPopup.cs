/*
 * Sells two time buffs for cash. Start fills names, descriptions and prices and greys out the
 * button of any buff already bought. A buy click goes through Buy, which stores the choice in
 * selectIndex and opens a popup. That popup is either a confirm given this popup and the method
 * name BuyTime, or a shop prompt given GoShop. BuyTime checks cash again, adds the buff time and
 * refreshes the buttons.
 */
using UnityEngine;

public class BuyTimeBuffPopup : ProgressOneButtonPopup
{
	public UISprite titleIcon;

	public UILabel[] nameLabels;
	public UILabel[] descLabels;
	public UILabel[] buttonLabels;
	public UILabel[] priceLabels;
	public UISprite[] buttonBgSprite;
	public UIButton[] buttons;
	public UISprite[] cashIcons;
	private int selectIndex;

	void Start()
	{
		int totalWidth = (titleIcon.width + titleLabel.width + 5) / 2;
		float origin = -totalWidth;

		titleIcon.transform.localPosition = new Vector3(origin + titleIcon.width / 2, titleIcon.transform.localPosition.y);
		titleLabel.transform.localPosition = new Vector3(origin + titleIcon.width + titleLabel.width / 2 + 5, titleLabel.transform.localPosition.y);

		nameLabels[0].text = string.Format(ProgressStringSet.instance.GetString(551), 30); //"{0}분 누적"
		nameLabels[1].text = string.Format(ProgressStringSet.instance.GetString(551), 900); //"{0}분 누적"

		descLabels[0].text = string.Format(ProgressStringSet.instance.GetString(552), 50); //"{0}의 추가 수익을 얻습니다."
		descLabels[1].text = string.Format(ProgressStringSet.instance.GetString(552), 50); //"{0}의 추가 수익을 얻습니다."

		buttonLabels[0].text = ProgressStringSet.instance.GetString(65);
		buttonLabels[1].text = ProgressStringSet.instance.GetString(65);

		priceLabels[0].text = "350";
		priceLabels[1].text = "2400";

		// A bought buff disables its button and turns its label outline and background grey;
		// otherwise both take the active colour. BuyTime repeats this after a purchase.
		buttons[0].isEnabled = !ProgressGlobalData.instance.buyTimeBuff_1;
		buttons[1].isEnabled = !ProgressGlobalData.instance.buyTimeBuff_2;

		buttonLabels[0].effectColor = ProgressGlobalData.instance.buyTimeBuff_1 ? Color.gray : UIController.instance.MakeColor(198, 13, 65, 255);
		buttonLabels[1].effectColor = ProgressGlobalData.instance.buyTimeBuff_2 ? Color.gray : UIController.instance.MakeColor(198, 13, 65, 255);

		buttonBgSprite[0].color = ProgressGlobalData.instance.buyTimeBuff_1 ? Color.gray : UIController.instance.MakeColor(198, 13, 65, 255);
		buttonBgSprite[1].color = ProgressGlobalData.instance.buyTimeBuff_2 ? Color.gray : UIController.instance.MakeColor(198, 13, 65, 255);
	}

	void Update()
	{

	}

	public void OnClickBuy1Hour()
	{
		Buy(1, 1);
	}

	public void OnClicBuy15Hour()
	{
		Buy(2, 15);
	}

	/// <summary>
	/// Index 1 costs 350 and index 2 costs 2400, the same figures Start shows. Any other index
	/// leaves price at 0. hour only feeds the confirm text.
	/// </summary>
	private void Buy(int index, int hour)
	{
		double price = 0;

		if (index == 1)
		{
			price = 350f;
		}
		else if (index == 2)
		{
			price = 2400f;
		}

		// Cash is only compared here, not spent. The confirm popup leads to BuyTime, which reads
		// selectIndex, so that field must keep the choice until then.
		if (ProgressGlobalData.instance.curHasCash >= price)
		{
			selectIndex = index;
			string desc = string.Format(ProgressStringSet.instance.GetString(556), price, hour);
			// The buff text is wrapped in a second template, then a blank line and the cash-use
			// line with price are appended.
			desc = string.Format(ProgressStringSet.instance.GetString(178), desc);
			desc = string.Format("{0}\n\n{1}", desc, string.Format(ProgressStringSet.instance.GetString(173), price));//"구매 시 다이아{0}개가 사용됩니다.";
			ProgressPopupManager.instance.OpenPopup(string.Empty, desc, this, ProgressStringSet.instance.GetString(235), "BuyTime", null, ProgressStringSet.instance.GetString(236), string.Empty, true);
		}
		else
		{
			ProgressPopupManager.instance.OpenPopup(ProgressStringSet.instance.GetString(175), ProgressStringSet.instance.GetString(176), this, ProgressStringSet.instance.GetString(235), "GoShop", null, ProgressStringSet.instance.GetString(236), string.Empty, true);
		}
	}

	private void BuyTime()
	{
		double price = 0;

		if (selectIndex == 1)
		{
			price = 350f;
		}
		else if (selectIndex == 2)
		{
			price = 2400f;
		}

		// Cash is checked again because it can change while the confirm popup is open. price is
		// passed to AddBuffTime together with the duration.
		if (ProgressGlobalData.instance.curHasCash >= price)
		{
			if (selectIndex == 1)
			{
				// 30 * 60 = 1800 and 900 * 60 = 54000, matching the 30 and 900 figures shown in
				// Start.
				ProgressManager.instance.timeScaleBuff.AddBuffTime(price, 30 * 60f, true);
			}
			else if (selectIndex == 2)
			{
				ProgressManager.instance.timeScaleBuff.AddBuffTime(price, 900 * 60f, true);
			}

			buttons[0].isEnabled = !ProgressGlobalData.instance.buyTimeBuff_1;
			buttons[1].isEnabled = !ProgressGlobalData.instance.buyTimeBuff_2;

			buttonLabels[0].effectColor = ProgressGlobalData.instance.buyTimeBuff_1 ? Color.gray : UIController.instance.MakeColor(198, 13, 65, 255);
			buttonLabels[1].effectColor = ProgressGlobalData.instance.buyTimeBuff_2 ? Color.gray : UIController.instance.MakeColor(198, 13, 65, 255);

			buttonBgSprite[0].color = ProgressGlobalData.instance.buyTimeBuff_1 ? Color.gray : UIController.instance.MakeColor(198, 13, 65, 255);
			buttonBgSprite[1].color = ProgressGlobalData.instance.buyTimeBuff_2 ? Color.gray : UIController.instance.MakeColor(198, 13, 65, 255);
		}
	}

	public void GoShop()
	{
		ProgressManager.instance.uiManager.OpenShop();
	}
}
