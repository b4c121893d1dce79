/*
 * Sells a pack of clear tickets. Init sets the pack size and a fixed cash price: 1 ticket costs
 * 30, 5 cost 120 and 10 cost 200. OnClickBuy opens a confirmation popup that calls BuyTicket by
 * name, and BuyTicket checks cash again before deducting it and adding the tickets. Whenever cash
 * is short, both steps instead offer the shop through GoShop.
 */
using UnityEngine;
using UnityEngine.UI;

using MadCommons;
using MadCommons.MadString;

public class ProgressBuyClearTicketBox : MonoBehaviour
{
	public int count;

	public UILabel nameLabel;
	public UILabel descLabel;
	public UIButton buyButton;
	public UILabel buyLabel;

	public UILabel priceLabel;

	double price;

	void Start ()
	{
		buyLabel.text = ProgressStringSet.instance.GetString(65);
	}

	void Update ()
	{
	
	}

	public void Init (int ticketCount)
	{
		nameLabel.text = string.Format(ProgressStringSet.instance.GetString(454), ticketCount);

		count = ticketCount;

		// Only 1, 5 and 10 set a price; any other count keeps the price it already had.
		if (count == 1) {
			price = 30;
		}
		else if (count == 5) {
			price = 120;
		}
		else if (count == 10) {
			price = 200;
		}

		priceLabel.text = NumberConverter.Convert(price);
	}



		public void OnClickBuy()
		{
				// This check only chooses which popup to show; BuyTicket checks again because cash
				// can change while the popup is open.
				if( ProgressGlobalData.instance.curHasCash >= price)
				{
						string title = string.Empty;
						string desc = string.Format(ProgressStringSet.instance.GetString(455), count, price);
						ProgressPopupManager.instance.OpenPopup(
								title,desc,
								this,
								ProgressStringSet.instance.GetString(235),
								"BuyTicket",
								null,
								ProgressStringSet.instance.GetString(236)
						);
				}
				else
				{
						ProgressPopupManager.instance.OpenPopup(ProgressStringSet.instance.GetString(175),ProgressStringSet.instance.GetString(176), this, ProgressStringSet.instance.GetString(235), "GoShop", null, ProgressStringSet.instance.GetString(236));
				}
		}

		public void BuyTicket()
		{
				if( ProgressGlobalData.instance.curHasCash >= price)
				{
						// Cash is deducted before the tickets are added.
						ProgressGlobalData.instance.ChangeCash(-price);
						ProgressGlobalData.instance.ChangeClearTicket(count);
				}
				else
				{
						ProgressPopupManager.instance.OpenPopup(ProgressStringSet.instance.GetString(175),ProgressStringSet.instance.GetString(176), this, ProgressStringSet.instance.GetString(235), "GoShop", null, ProgressStringSet.instance.GetString(236));
				}
		}
		
		public void GoShop()
		{
				ProgressManager.instance.uiManager.OpenShop();
		}
}
