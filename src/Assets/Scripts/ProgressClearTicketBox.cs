/*
 * Shows the player's clear-ticket count and a countdown to the ticket reset, which it refreshes
 * about once a second. The enter button opens the ticket purchase popup by prefab name.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

using MadCommons;
using MadCommons.MadString;

public class ProgressClearTicketBox : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel resetLabel;
	public UILabel countDescLabel;
	public UILabel countLabel;
	public UIButton buyButton;
	public UILabel buyLabel;

	float updateDelay = 0.0f;

	// Use this for initialization
	void Start ()
	{
		buyLabel.text = ProgressStringSet.instance.GetString(65);

		RefreshCount();
	}

	void Update ()
	{
		// The first Update refreshes at once, because the delay starts at 0; after that it
		// refreshes once per second.
		updateDelay -= Time.deltaTime;

		if (updateDelay <= 0.0f) {
			updateDelay = 1.0f;

			if (resetLabel.enabled == true) {
				// Three formats: zero or less shows a fixed string, an hour or more shows minutes
				// with a unit string, and anything shorter shows mm:ss, so 125 gives 02:05.
				if (ProgressGlobalData.instance.updateTimeSec <= 0) {
					resetLabel.text = ProgressStringSet.instance.GetString(296);
				}
				else if (ProgressGlobalData.instance.updateTimeSec >= 3600) {
					resetLabel.text = string.Format("{0} [FF9F00FF]{1}[-]{2}", ProgressStringSet.instance.GetString(441), ProgressGlobalData.instance.updateTimeSec/60, ProgressStringSet.instance.GetString(74));
				}
				else {
					resetLabel.text = string.Format("{0} [FF9F00FF]{1:00}:{2:00}[-]", ProgressStringSet.instance.GetString(441), ProgressGlobalData.instance.updateTimeSec/60, ProgressGlobalData.instance.updateTimeSec%60);
				}
			}
		}
	}

	public void OnClickEnter ()
	{
				ProgressPopupManager.instance.OpenPopup("Progress Buy Clear Ticket Popup", ProgressStringSet.instance.GetString(442), "", null, ProgressStringSet.instance.GetString(150));
	}

	public void RefreshCount ()
	{
		// Only Start calls this here, so other code must call it again after the count changes.
		countLabel.text = string.Format("X {0}", ProgressGlobalData.instance.curClearTicket);
	}
}
