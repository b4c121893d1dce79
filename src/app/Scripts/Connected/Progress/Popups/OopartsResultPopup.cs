/*
 * Shows the oopart just summoned and lets the player reroll it for cash at a rising price. A
 * reroll click checks cash and the remaining ooparts, then opens a yes/no popup. Its yes handler
 * charges the price, swaps the summoned oopart, shows the new one, raises the price and replays
 * the tween. Tapping the popup confirms the oopart through the oopart menu, which Update looks up
 * until it is found.
 */
using UnityEngine;

public class OopartsResultPopup : ProgressOneButtonPopup {

	public UISprite titleIcon;
	public UISprite oopartsSprite;
	public UILabel oopartsNameLabel;
	public UILabel oopartsDescLabel;
	public UILabel labelPriceReroll;
	public UILabel labelReroll;
	public int priceReroll = 100;
	public int countReRoll = 0;

	private ProgressOopartsMenu oopartsMenu;
	
	// Use this for initialization
	void Start () {
		labelPriceReroll.text = priceReroll.ToString ();
		labelReroll.text = ProgressStringSet.instance.GetString (357);

		float posX = (titleIcon.width + titleLabel.width + 5) / 2;
		float stx = posX * -1;
		titleIcon.transform.localPosition = new Vector3 (stx + titleIcon.width / 2, titleIcon.transform.localPosition.y);
		titleLabel.transform.localPosition = new Vector3 (stx + titleIcon.width + titleLabel.width / 2 + 5, titleLabel.transform.localPosition.y);
	}
	
	// Update is called once per frame
	void Update () {
		// The menu is searched for each frame until found, so OnClickThis has a menu to confirm
		// with.
		if (oopartsMenu == null)
			oopartsMenu = FindObjectOfType<ProgressOopartsMenu> ();
	}

	public void ConfirmUseCashAtReset () {

		// Cash is taken before the swap; with too little cash nothing changes.
		if (ProgressGlobalData.instance.curHasCash >= priceReroll) {
			ProgressGlobalData.instance.ChangeCash (-priceReroll);
		} else {
			ProgressManager.instance.ShowToastMessage (ProgressStringSet.instance.GetString (352));
			return;
		}

		int oopartsIndex = ProgressGlobalData.instance.oopartsManager.Change_SummonedOoparts ();
		SetOoparts (oopartsIndex);

		countReRoll++;

		// Price sequence: 100 before any reroll, 200 after the first, and 400 after the second and
		// every later one.
		if (countReRoll == 0) {
			priceReroll = 100;
		} else if (countReRoll == 1) {
			priceReroll = 200;
		} else if (countReRoll > 1) {
			priceReroll = 400;
		}

		labelPriceReroll.text = priceReroll.ToString();

		tweener.ResetToBeginning ();
		tweener.PlayForward ();
	}

	public void onClickChangeOoparts () {

		if (ProgressGlobalData.instance.curHasCash < priceReroll) {
			ProgressManager.instance.ShowToastMessage (ProgressStringSet.instance.GetString(350));
			return;
		}

		// With no ooparts left to swap in, the reroll is refused before any cash is asked for.
		if (ProgressGlobalData.instance.oopartsManager.GetRemainOoparts () == 0) {
			ProgressManager.instance.ShowToastMessage (ProgressStringSet.instance.GetString(278));
			return;
		}

		ProgressPopupManager.instance.OpenPopup (ProgressStringSet.instance.GetString (357), string.Format (ProgressStringSet.instance.GetString (353), priceReroll, ProgressGlobalData.instance.oopartsManager.GetRemainOoparts ()), this, ProgressStringSet.instance.GetString (357), "ConfirmUseCashAtReset", null, ProgressStringSet.instance.GetString (149), string.Empty);
	}

	public void SetOoparts (int index) {

		xmlProgressOpartsData ooparts = ProgressGlobalData.instance.oopartsManager.FindOpartsDB (index);

		if (ooparts != null) {
			oopartsSprite.spriteName = ooparts.icon_name;
			oopartsSprite.MakePixelPerfect ();
			oopartsNameLabel.text = ooparts.name;
			// The description is the summon template filled with first_value; an unknown index
			// leaves the display unchanged.
			oopartsDescLabel.text = string.Format(ooparts.summon, ooparts.first_value);
		} else {
			return;
		}
	}

	public override void OnClickThis () {

		// Without a menu the tap is ignored, including the base close.
		if (oopartsMenu != null) {
			oopartsMenu.OnConfimOOparts ();
		} else {
			return;
		}

		base.OnClickThis ();
	}
}
