/*
 * Fills one limited-package shop entry from shop data and blocks buying it once it has been
 * bought. Init looks up the shop item by index, writes its labels, picks the price for the current
 * language, centers the price and currency labels as a pair, and greys out the buy button if the
 * purchase flag for slot array + 5 is set. With no shop data the whole object is destroyed.
 * OnClickBuy checks the same flag again before handing the index to the billing manager, so Init
 * must run first to set both stored fields.
 */
using UnityEngine;

public class ProgressLimitPackageBox : ProgressPackageBox {
    public UILabel medalLabel;

    /// <summary>
    /// Slot number passed to Init. The purchase flag is read at thisArray + 5, so slot 2 reads flag
    /// 7, and the name string ID is 544 + slot.
    /// </summary>
    private int thisArray;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Init(int index, int array)
    {
        thisIndex = index;
        thisArray = array;

        xmlProgressShopData data = ProgressGlobalData.instance.FindShopItem(index);
        // Read once here and reused by the button styling further down.
        bool bBuyPackage = ProgressGlobalData.instance.IsBuyLimitPackage(thisArray + 5);

        if (data != null)
        {
            nameLabel.text = ProgressStringSet.instance.GetString(544 + array);
            buffLabel.text = string.Format("{0} {1}", data.bonus_buff_time, ProgressStringSet.instance.GetString(74));
            itemCountLabel.text = string.Format(ProgressStringSet.instance.GetString(458), data.count_item_1);
            crystalCountLabel.text = string.Format("{0}", data.count_box);
            nyancoCountLabel.text = string.Format("{0}", data.count_nyanco);
           
			// kr uses the won price and jp the yen price; any other language falls back to the
			// dollar price.
			if (ProgressGlobalData.instance.lang == GameLanguege.kr)
				priceLabel.text = string.Format("{0}", data.price_won);
            else if(ProgressGlobalData.instance.lang == GameLanguege.jp)
                priceLabel.text = string.Format("{0}", data.price_yen);
			else
				priceLabel.text = string.Format("{0}", data.price_dollar);

            // Half the combined width of both labels plus a 5-unit gap, so the pair is centered on
            // x = 0. With a price width of 60 and a currency width of 20 this gives 42.5, which
            // puts the price center at -12.5 and the currency center at 32.5.
            float totalPriceWidth = (priceLabel.width + yenLabel.width + 5) / 2;
            float startPricePos = -totalPriceWidth;
            priceLabel.transform.localPosition = new Vector3(startPricePos+priceLabel.width/2, priceLabel.transform.localPosition.y, 0);
            yenLabel.transform.localPosition = new Vector3(startPricePos + priceLabel.width + 5 + yenLabel.width/2, yenLabel.transform.localPosition.y, 0);

            if (bBuyPackage)
            {
                // Only the first UIButton found among the children is disabled.
                UIButton button = GetComponentInChildren<UIButton>();
                if (button != null)
                {
                    button.isEnabled = false;
                }

                buyLabel.text = ProgressStringSet.instance.GetString(490);
                buyLabel.effectColor = UIController.instance.MakeColor(88, 88, 88, 255);
                buttonBgSprite.color = UIController.instance.MakeColor(88, 88, 88, 255);
            }
            else
            {
                buyLabel.text = ProgressStringSet.instance.GetString(65);
                buyLabel.effectColor = UIController.instance.MakeColor(182, 17, 114, 255);
                buttonBgSprite.color = UIController.instance.MakeColor(198, 13, 65, 255);
            }

            medalLabel.text = string.Format("{0} {1}",data.count_time, ProgressStringSet.instance.GetString(74));
        }
        else
        {
            // Without shop data the box removes its game object instead of showing empty labels.
            GameObject.DestroyObject(this.gameObject);
        }
    }


    public void OnClickBuy()
    {
        // The flag is read again at click time, so a purchase recorded after Init stops Purchase
        // from being called.
        if (ProgressGlobalData.instance.IsBuyLimitPackage(thisArray + 5))
            return;
        Purchase();
    }

    private void Purchase()
    {
        ProgressBillingManager.instance.Purchase(thisIndex);
    }

}
