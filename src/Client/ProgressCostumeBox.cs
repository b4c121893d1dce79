/*
 * Drives one costume row. Init caches the costume's table row, fills the static text, icon and
 * price, and then calls Refresh. Refresh searches the owned list of that costume's job hero to
 * choose buy, equip or unequip. RefreshButton then restyles the button and window for that state.
 * OnClickThis buys, equips or unequips through the manager. The packet and player properties look
 * up the hero again on every read.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProgressCostumeBox : MonoBehaviour {

	public enum BoxType {buy, equip, unequip};

	public BoxType boxType = BoxType.buy;

	public UILabel nameLabel = null;
	public UILabel descLabel = null;
	public UILabel abillNameLabel = null;
	public UILabel abillLabel = null;
	public UISprite iconSprite = null;	
	public UILabel buyLabel = null;
	public UISprite resourceSprite = null;
	public UILabel resourceLabel = null;

	public int thisIndex{ get; set; }
	/// <summary>
	/// This property and the two lookups below read db. They need Init to have run with a non-null
	/// row first.
	/// </summary>
	public int prefabIndex => db.prefab_index;

	public UISprite window = null;
	public UISprite buttonBgSprite = null;
	public Color unequipColor;
	public Color normalColor;

	xmlProgressCostumeItems db = null;

	public UIButton button;

	private List<ProgressCostumePacket> packet => ProgressGlobalData.instance.GetHeroInfo(db.job_type).hasCostumeList;
	private	ProgressHeroPacket player => ProgressGlobalData.instance.GetHeroInfo(db.job_type);

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Init(xmlProgressCostumeItems db)
	{
		this.db = db;

		if (db != null)
		{
			// The GameObject is renamed to the index with two digits, so index 7 gives "07".
			name = string.Format ("{0:00}", db.index);
		
			thisIndex = db.index;
			nameLabel.text = db.name;
			descLabel.text = db.desc;
			abillNameLabel.text = string.Format (db.desc_option, db.option1_value);
			iconSprite.spriteName = db.prefab_name;
			iconSprite.MakePixelPerfect ();
			resourceSprite.spriteName = ProgressManager.instance.GetResourceIconName(db.price_type);					
			resourceSprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
			resourceSprite.MakePixelPerfect();
			resourceSprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
			// After MakePixelPerfect, the width grows by a truncated 10%, so 40 becomes 44. The
			// height follows through the width lock.
			resourceSprite.width = resourceSprite.width + (int) (resourceSprite.width * 0.1f);
			resourceLabel.text = db.price.ToString ();		
			abillLabel.text = db.option1_type.ToString();
		}

		Refresh ();
	}

	public void Refresh()
	{
		// When no owned entry matches thisIndex, boxType keeps its previous value (buy at first)
		// and the price text stays as Init set it.
		ProgressCostumePacket p = packet.Find (costume => costume.index == thisIndex);
		if (p != null)
		{
			if (p.hasCostume == true)
			{
				// The equipped costume offers unequip; any other owned costume offers equip.
				if (player.equipedCostumeID == p.index)
				{
					boxType = BoxType.unequip;
				}
				else
				{
					boxType = BoxType.equip;
				}
			}
			else
			{
				boxType = BoxType.buy;
				string priceString = this.db.price.ToString ();
				// Prices longer than four characters are abbreviated by NumberConverter, so 12000
				// is abbreviated while 9999 stays as it is.
				if (priceString.Length > 4)
				{
					resourceLabel.text = NumberConverter.Convert (this.db.price);				
				}
				else
				{
					resourceLabel.text = priceString;
				}
			}
		}

		RefreshButton ();
	}

	public void RefreshButton()
	{
		button.isEnabled = true;	// a bought costume's box may have been grayed while it still showed its price
		if (boxType == BoxType.equip)
		{
			buyLabel.text = ProgressStringSet.instance.GetString(269);
			buyLabel.alignment = NGUIText.Alignment.Center;
			buyLabel.pivot = UIWidget.Pivot.Center;
			buyLabel.transform.localPosition = Vector3.zero;
			resourceLabel.gameObject.SetActive(false);
			resourceSprite.gameObject.SetActive(false);

			buyLabel.effectColor = normalColor;
			buttonBgSprite.color = normalColor;

			window.spriteName = "Img_UI_WindowFrame03";
		}
		else if (boxType == BoxType.unequip)
		{
			buyLabel.text = ProgressStringSet.instance.GetString(67);
			buyLabel.alignment = NGUIText.Alignment.Center;
			buyLabel.pivot = UIWidget.Pivot.Center;
			buyLabel.transform.localPosition = Vector3.zero;
			resourceLabel.gameObject.SetActive(false);
			resourceSprite.gameObject.SetActive(false);

			buyLabel.effectColor = unequipColor;
			buttonBgSprite.color = unequipColor;

			window.spriteName = "Img_UI_WindowFrame07";
		}
		else if (boxType == BoxType.buy)
		{
			if (db.is_possible_buy == 0)	// 구매 비허용 코스튬
			{
				// No branch of RefreshButton shows the price sprite and label again after this
				// hides them.
				button.isEnabled = false;

				buyLabel.text = ProgressStringSet.instance.GetString(393);
				buyLabel.alignment = NGUIText.Alignment.Center;
				buyLabel.pivot = UIWidget.Pivot.Center;
				buyLabel.transform.localPosition = Vector3.zero;
				buyLabel.width = 140;
				resourceLabel.gameObject.SetActive(false);
				resourceSprite.gameObject.SetActive(false);

				buyLabel.effectColor = Color.gray;
				buttonBgSprite.color = Color.gray;

				window.spriteName = "Img_UI_WindowFrame03";
			}
			else 	// 구매 가능 코스튬
			{
				buyLabel.text = ProgressStringSet.instance.GetString(65);

				// Only Nyanco prices are checked against the amount held. Other currencies keep
				// the button enabled from the top of the method and leave the colours unchanged.
				if (db.price_type == (int)ProgressPrizeType.Nyanco)
				{
					if (ProgressGlobalData.instance.curHasNyanco >= db.price)
					{
						button.isEnabled = true;
						buyLabel.effectColor = normalColor;
						buttonBgSprite.color = normalColor;
					}
					else
					{
						button.isEnabled = false;
						buyLabel.effectColor = UIController.instance.MakeColor (112, 115, 116, 255);
						buttonBgSprite.color = Color.gray;	
					}
				}
			}

			window.spriteName = "Img_UI_WindowFrame03";

		}
	}

	public void Remove()
	{
		gameObject.transform.parent = null;
		Destroy(gameObject);
	}

	public void OnClickThis()
	{
		if (boxType == BoxType.buy)
		{
			// A negative price shows a toast and returns before any purchase call.
			if (db.price < 0)	// 니코 등 못사는 템. 
			{
				ProgressManager.instance.ShowToastMessage ("구매불가능. 업적등을 통해 획득 가능합니다", 0);
				return;
			}
			
			// Cash purchases open a popup first; other currencies call BuyItem directly with
			// db.price.
			if (db.price_type == (int)ProgressPrizeType.Cash)
				ProgressManager.instance.OpenBuyPopup(ProgressPrizeType.Costume, thisIndex, db.price);
			else
				ProgressManager.instance.BuyItem(ProgressPrizeType.Costume, thisIndex, db.price_type, db.price);
		}
		else if (boxType == BoxType.equip)
		{
			ProgressManager.instance.ChangePlayerCostume (db.job_type, thisIndex, db.prefab_index);
		}
		else if (boxType == BoxType.unequip)
		{
			// Unequip passes -1 for both the costume id and the prefab id in place of this
			// costume's ids.
			ProgressManager.instance.ChangePlayerCostume (db.job_type, -1, -1);
		}
	}
}
