/*
 * Initialises every month-package box found under the grid with its position index. On close it
 * unregisters its handler and has the monthly icon controller recheck its tween.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonthPackagePopup : ProgressOneButtonPopup {

	public UIGrid grid;
	public List<ProgressMonthPackageBox> packageboxList;

	void Start () {
		packageboxList = new List<ProgressMonthPackageBox> (grid.GetComponentsInChildren<ProgressMonthPackageBox> ());

		for (int i = 0; i < packageboxList.Count; i++) {
			packageboxList [i].Init (i);
		}

		onClosedCallback += CloseThisPopup;
	}

	void Update () {
	}

	public void CloseThisPopup () {
		onClosedCallback -= CloseThisPopup;
		ProgressManager.instance.uiManager.monthlyIconController.CheckIconTween ();
	}

	public void RefreshButtons () {

	}
}
