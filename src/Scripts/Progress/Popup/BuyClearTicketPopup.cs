/*
 * Centres the title icon beside its label, then sets up the three ticket boxes in the grid. It
 * names them 0 to 2, passes 1, 5 and 10 to their Init and then repositions the grid.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class BuyClearTicketPopup : ProgressOneButtonPopup
{
	public UIGrid grid;
	private List<ProgressBuyClearTicketBox> boxList;
	public UISprite titleIcon;

	void Start()
	{
		int totalWidth = (titleIcon.width + titleLabel.width + 5) / 2;
		float origin = -totalWidth;

		titleIcon.transform.localPosition = new Vector3(origin + titleIcon.width / 2, titleIcon.transform.localPosition.y, 0);
		titleLabel.transform.localPosition = new Vector3(origin + titleIcon.width + 5 + titleLabel.width / 2, titleLabel.transform.localPosition.y, 0);

		Init();
	}
	
	void Update()
	{
	}

	public void Init()
	{
		// Needs at least three boxes under the grid; with fewer, the indexing below throws.
		boxList = new List<ProgressBuyClearTicketBox>(grid.GetComponentsInChildren<ProgressBuyClearTicketBox>());
		boxList[0].name = "0";
		boxList[1].name = "1";
		boxList[2].name = "2";

		boxList[0].Init(1);
		boxList[1].Init(5);
		boxList[2].Init(10);

		grid.Reposition();
	}
}
