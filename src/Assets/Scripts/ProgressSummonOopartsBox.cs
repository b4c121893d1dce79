/*
 * Panel for summoning ooparts with cubes. Start fills the localized labels and then calls Refresh.
 * Refresh shows the cubes held, the cost of the next summon and whether reset is offered. The
 * summon button opens the buy popup, and the reset button hands off to the totem menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ProgressSummonOopartsBox : MonoBehaviour
{
	public UILabel descLabel;
	public UILabel hasCubeCountLabel;
	public UILabel summonLabel;
	public UILabel usedCubeCountLabel;
	public UILabel resetLabel;
	public GameObject resetButton;
	public UISprite lineSprite;
	/// <summary>
	/// Reads the shared oopart list from global data on every access, so Refresh always sees the
	/// current count.
	/// </summary>
	private List<ProgressOpartsPacket> oparts
	{
		get
		{
			return ProgressGlobalData.instance.oopartsManager.oopartsList;
		}
	}
	private void Start()
	{
		this.summonLabel.text = ProgressStringSet.instance.GetString(48);
		this.resetLabel.text = ProgressStringSet.instance.GetString(395);
		this.descLabel.text = ProgressStringSet.instance.GetString(477);
		this.Refresh();
	}
	private void Update()
	{
	}
	public void Refresh()
	{
		this.hasCubeCountLabel.text = NumberConverter.Convert(ProgressGlobalData.instance.curHasCube);
		int countSummon_Ooparts = ProgressGlobalData.instance.oopartsManager.GetCountSummon_Ooparts();
		// The formula manager derives the cost from how many summons have been done so far.
		this.usedCubeCountLabel.text = NumberConverter.Convert(ProgressFomulaManager.calculateCostSummonOoparts(countSummon_Ooparts));
		// With more than three ooparts the reset button shows and the divider narrows from 520 to
		// 420. With three or fewer the button is hidden and the divider is 520 wide.
		if (this.oparts.Count > 3)
		{
			this.resetButton.SetActive(true);
			this.lineSprite.width = 420;
		}
		else
		{
			this.resetButton.SetActive(false);
			this.lineSprite.width = 520;
		}
	}
	public void OnClickSummonOoparts()
	{
		ProgressPopupManager.instance.OpenPopup("Progress Buy Ooparts Popup", ProgressStringSet.instance.GetString(48), string.Empty, null, ProgressStringSet.instance.GetString(272), string.Empty, null, ProgressStringSet.instance.GetString(149), string.Empty, true);
	}
	public void OnClickResetOoparts()
	{
		ProgressManager.instance.uiManager.mainMenu.totemMenu.OnClickResetOoparts();
	}
}
