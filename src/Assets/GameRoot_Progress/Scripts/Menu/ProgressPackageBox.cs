/*
 * Fills one package-box shop entry from its shop data: name, buff time, counts and a price in the
 * currency chosen by language, with the price and currency labels centred together. The buy button
 * turns grey when the package was already bought today. A click re-checks that before handing the
 * stored shop index to the billing manager, so Init must run before OnClickBuy.
 */
using UnityEngine;

public class ProgressPackageBox : MonoBehaviour
{
    protected int thisIndex;

    public UISprite buttonBgSprite;
    public UILabel nameLabel;
    public UILabel buffLabel;
    public UILabel itemCountLabel;
    public UILabel crystalCountLabel;
    public UILabel nyancoCountLabel;
    public UILabel buyLabel;
    public UILabel priceLabel;
    public UILabel yenLabel;


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Init(int index)
    {
        thisIndex = index;

        xmlProgressShopData packData = ProgressGlobalData.instance.FindShopItem(index);
        // Daily purchase state is looked up by index - 23. OnClickBuy uses the same offset, so
        // shop index 25, for example, checks slot 2 in both places.
        bool isToday = ProgressGlobalData.instance.IsTodayBuyPackageBox(index - 23);

        if (packData != null)
        {
            nameLabel.text = packData.name;
            buffLabel.text = string.Format("{0} {1}", packData.bonus_buff_time, ProgressStringSet.instance.GetString(74));
            itemCountLabel.text = string.Format(ProgressStringSet.instance.GetString(458), packData.count_item_1);
            // The crystal count shows base cash and bonus cash combined.
            crystalCountLabel.text = string.Format("{0}", packData.count_cash + packData.bonus_cash);
            nyancoCountLabel.text = string.Format("{0}", packData.count_nyanco);
            if (ProgressGlobalData.instance.lang == GameLanguege.kr)
            {
                priceLabel.text = string.Format("{0}", packData.price_won);
            }
            else if (ProgressGlobalData.instance.lang == GameLanguege.jp)
            {
                priceLabel.text = string.Format("{0}", packData.price_yen);
            }
            else
            {
                priceLabel.text = string.Format("{0}", packData.price_dollar);
            }

            // This centres the price, a 5-unit gap and the currency label around x = 0. With
            // widths 60 and 20, offsetX is 42.5, the price centre is -12.5 and the currency centre
            // is 32.5, so the pair spans -42.5 to 42.5.
            float offsetX = (priceLabel.width + yenLabel.width + 5) / 2;
            float originX = -offsetX;

            yenLabel.text = ProgressStringSet.instance.GetString(473);

            priceLabel.transform.localPosition = new Vector3(originX + priceLabel.width / 2, priceLabel.transform.localPosition.y, 0);
            yenLabel.transform.localPosition = new Vector3(originX + priceLabel.width + 5 + yenLabel.width / 2, yenLabel.transform.localPosition.y, 0);

            if (isToday)
            {
                buyLabel.text = ProgressStringSet.instance.GetString(490);       //오늘구매완료
                buyLabel.effectColor = UIController.instance.MakeColor(88, 88, 88, 255);    // shadow
                buttonBgSprite.color = UIController.instance.MakeColor(88, 88, 88, 255);    // button bg
            }
            else
            {
                buyLabel.text = ProgressStringSet.instance.GetString(65);       //구입
                buyLabel.effectColor = UIController.instance.MakeColor(182, 17, 114, 255);  // shadow
                buttonBgSprite.color = UIController.instance.MakeColor(198, 13, 65, 255);   // button bg
            }
        }
        else
        {
            // Without matching shop data the box removes itself from the scene.
            DestroyObject(gameObject);
        }
    }

    public void OnClickBuy()
    {
        // The check is repeated at click time because the grey look set in Init may be out of
        // date.
        if(ProgressGlobalData.instance.IsTodayBuyPackageBox(thisIndex - 23))
        {
            ProgressManager.instance.ShowToastMessage(ProgressStringSet.instance.GetString(487), 0);   //오늘 구매 한계 갯수에 도달한 상자입니다.
            return;
        }
        
        Purchase();
    }

    private void Purchase()
    {
        ProgressBillingManager.instance.Purchase(thisIndex);
    }
}
