/*
 * Offers two ways to reset all summoned ooparts. A free reset returns cube minus a 20% penalty; a
 * reset for 500 cash has no penalty. InitOopartsInfo must run first to compute the amounts, and
 * until then both are 0. Each button opens a yes/no popup whose yes handler does the reset, closes
 * all popups, rebuilds the oopart menu and shows a toast.
 */
using UnityEngine;

public class OopartsResetPopup : ProgressOneButtonPopup {

	public UILabel labelReturnAllCube;
	public UILabel labelReturnPenalty;
	public UILabel labelFinalReturnCube;
	private double returnValue;
	private double penaltyValue;

	void Start () {

	}

	void Update () {

	}

	public void ConfirmReset_Cash () {
	}

	public void onClickResetOoparts_Normal () {
		
		ProgressPopupManager.instance.OpenPopup (ProgressStringSet.instance.GetString (333), string.Format (ProgressStringSet.instance.GetString (347), NumberConverter.Convert (returnValue - penaltyValue), 
			NumberConverter.Convert (penaltyValue)), this, ProgressStringSet.instance.GetString (348), "OnConfirmResetNormal", this, ProgressStringSet.instance.GetString (149), "OnCancel");
	}

	public void OnConfirmResetNormal () {
		// 0.2 matches the penalty rate that InitOopartsInfo shows.
		ProgressGlobalData.instance.oopartsManager.ResetAllSummonedOOparts (0.2);
		ProgressPopupManager.instance.ClosePopupAll (true);

		FindObjectOfType<ProgressOopartsMenu>().RemoveAllAndReInit();
		ProgressManager.instance.ShowToastMessage (ProgressStringSet.instance.GetString (349));
	}

	public void onClickResetOoparts_Cash () {
		if (ProgressGlobalData.instance.curHasCash < 500) {
			ProgressManager.instance.ShowToastMessage (ProgressStringSet.instance.GetString (350), ProgressToastMessageType.Green);
			return;
		}

		ProgressPopupManager.instance.OpenPopup (ProgressStringSet.instance.GetString (333), string.Format (ProgressStringSet.instance.GetString (351), NumberConverter.Convert (returnValue)), this, ProgressStringSet.instance.GetString (348), "OnConfirmResetCash", this, ProgressStringSet.instance.GetString (149), "OnCancel");
	}

	public void OnConfirmResetCash () {
		// Cash is checked again at confirm time, not only on the first click.
		if (ProgressGlobalData.instance.curHasCash >= 500) {
			ProgressGlobalData.instance.oopartsManager.ResetAllSummonedOOparts (0);
			ProgressGlobalData.instance.ChangeCash (-500);
			ProgressPopupManager.instance.ClosePopupAll (true);

			FindObjectOfType<ProgressOopartsMenu> ().RemoveAllAndReInit ();
			ProgressManager.instance.ShowToastMessage (ProgressStringSet.instance.GetString (349));
		}
	}

	public void OnCancel () {
	}

	public void InitOopartsInfo () {
		returnValue = ProgressGlobalData.instance.oopartsManager.Calcaulate_AllCube (false);
		// Example: a total of 1,000 cube gives a penalty of 200 and a final return of 800.
		penaltyValue = returnValue * 0.2;
		labelReturnAllCube.text = NumberConverter.Convert (returnValue);
		labelReturnPenalty.text = NumberConverter.Convert (penaltyValue);
		labelFinalReturnCube.text = NumberConverter.Convert (returnValue - penaltyValue);
	}
}
