/*
 * Fills the popup's grid with one achievement box per achievement entry, looking the entries up by
 * display order starting at 1. It resets the main tab's selected page when the popup closes or is
 * clicked, and both paths lead to the same reset.
 */
using UnityEngine;

public class AcheivementPopup : ProgressOneButtonPopup {

	public GameObject acheivementBoxPrefab;

	public UIScrollView scrollView;
	public UIGrid grid;

	// Use this for initialization
	void Start () {
		int order = 1;
		for(int i=0; i<ProgressGlobalData.instance.dbAchievements.Count; i++)
		{
			NGUITools.AddChild(grid.gameObject, acheivementBoxPrefab).GetComponent<ProgressAchivementsBox>().SetData(ProgressGlobalData.instance.FindAchievementsDB_order(order).index);
			order++;
		}
		grid.Reposition();
		SetClose();
	}

	void SetClose()
	{
		onClosedCallback += CloseThisPopup;
	}

	void CloseThisPopup()
	{
		ProgressManager.instance.uiManager.mainMenu.mainTab.selectPage = -1;
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void OnFinish()
	{
	}

	public override void OnClickThis()
	{
		base.OnClickThis();
		CloseThisPopup();
	}
}
