/*
 * Builds a list of four material-box shop offers, numbered 1 to 4, and gives each one this popup's
 * object. It also shows how many material boxes the player holds; RefreshAll re-reads that count
 * so the label can be rewritten later.
 */
using System.Collections.Generic;
using UnityEngine;

public class MaterialBuyPopup : ProgressOneButtonPopup {

	public UILabel labelCurrentRemainBox;
	public GameObject prefabMaterialBox;
	public UIGrid Grid_BuyBox;
    public UIScrollView Scroll_BuyBox;
	public UITable tableBoxInfo;

	private List<ProgressMaterialShopBox> listBoxShop = new List<ProgressMaterialShopBox> ();

	void Start () {
		Init ();
	}

	void Update () {

	}

	public void RefreshAll () {
		labelCurrentRemainBox.text = string.Format ("{0}", ProgressGlobalData.instance.GetCountMaterialBox ());
	}

	private void Init () {

		for (int i = 0; i < 4; i++) {
			ProgressMaterialShopBox box = NGUITools.AddChild (Grid_BuyBox.gameObject, prefabMaterialBox).GetComponent<ProgressMaterialShopBox> ();
			box.Init (i + 1, this.gameObject);
		}

		Grid_BuyBox.Reposition ();
		Scroll_BuyBox.ResetPosition ();


		labelCurrentRemainBox.text = string.Format ("{0}", ProgressGlobalData.instance.GetCountMaterialBox ());

	}
}
