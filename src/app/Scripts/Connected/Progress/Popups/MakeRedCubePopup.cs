/*
 * Lets the player spend cash and cube, in the amounts set by needCashCost and needCubeCost, to
 * make a red cube. A click checks both balances and shows a toast for the first one that is short,
 * then opens a yes/no popup. Only its yes handler deducts the costs, after checking them again,
 * and then refreshes the whole UI.
 */
using UnityEngine;

public class MakeRedCubePopup : ProgressOneButtonPopup {

	public UISprite titleIcon;

	public double needCubeCost = 500000;
	public double needCashCost = 100;

	public UILabel labelNeedCube;
	public UILabel labelNeedCash;
	public UILabel labelFinalRedCube;

	public UILabel labelMakeCube;

	void Start () {

		labelMakeCube.text = ProgressStringSet.instance.GetString(381);
		// Centres the icon, a 5-pixel gap and the title as one row around x = 0, keeping each y.
		// Widths are integers, so the half rounds down. With an icon 40 wide and a title 100 wide,
		// posX is 72, so the icon sits at -52 and the title at 23.
		float posX = (titleIcon.width + titleLabel.width + 5) / 2;
		float stx = posX * -1;
		titleIcon.transform.localPosition = new Vector3 (stx + titleIcon.width / 2, titleIcon.transform.localPosition.y);
		titleLabel.transform.localPosition = new Vector3 (stx + titleIcon.width + titleLabel.width / 2 + 5, titleLabel.transform.localPosition.y);
	}

	void Update () {
	
	}

	public void ConfirmReset_Cash () {
	}

	public void onClickMakeRedCube () {

		if (ProgressGlobalData.instance.curHasCash < needCashCost) {
			ProgressManager.instance.ShowToastMessage (ProgressStringSet.instance.GetString (331));
			return;
		}

		if (ProgressGlobalData.instance.curHasCube < needCubeCost) {
			ProgressManager.instance.ShowToastMessage (ProgressStringSet.instance.GetString (332));
			return;
		}

		// The yes and cancel handlers are given by method name, so renaming onConfirmMakeRedCube
		// or OnCancel means changing these strings.
		ProgressPopupManager.instance.OpenPopup (ProgressStringSet.instance.GetString (333), string.Format (ProgressStringSet.instance.GetString (334), NumberConverter.Convert (needCashCost), 
			NumberConverter.Convert (needCubeCost)), this, ProgressStringSet.instance.GetString (335), "onConfirmMakeRedCube", this, ProgressStringSet.instance.GetString (149), "OnCancel");

	}

	public void onConfirmMakeRedCube () {
		if (ProgressGlobalData.instance.curHasCash >= needCashCost && ProgressGlobalData.instance.curHasCube >= needCubeCost) {
			ProgressGlobalData.instance.ChangeCube (-needCubeCost);
			ProgressGlobalData.instance.ChangeCash(-needCashCost);
			ProgressManager.instance.ShowToastMessage (ProgressStringSet.instance.GetString (336));
			ProgressManager.instance.uiManager.RefreshAll ();
		}
	}

	public void OnCancel () {
	}

	public void InitRedCubeInfo () {
	}
}
