/*
 * Detail popup for one monster. It shows flying or ground type, attack style, the one-time cash
 * reward for finding the monster, and a 3D model the player can drag. Init fills everything and
 * opens the model. Start, which Unity runs after the Init call made right after the popup is
 * created, attaches dragging to that model and registers closing it when the popup closes. The yes
 * button claims the reward once and then shows the same finished look that Init uses for an
 * already-claimed monster.
 */
using UnityEngine;

public class MonsterInfoPopup : ProgressTwoButtonPopup {

	public UILabel typeLabel;
	public UILabel typeDescLabel;
	public UILabel attackTypeLabel;
	public UILabel attackDescLabel;

	public UISprite resourceSprite;
	public UILabel resourceLabel;

	public ProgressDragging dragging;

	private int thisIndex;

	void Start () {

		dragging.Set (ProgressMonsterModelInfoManager.instance.GetMonsterModel ().transform, 10, 1);

		SetClose ();
	}

	void SetClose () {
		onClosedCallback += CloseThisPopup;
	}

	void CloseThisPopup () {
		ProgressMonsterModelInfoManager.instance.CloseMonster ();
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void Init (int index, MonoBehaviour target, string methodName) {
		thisIndex = index;
		// The yes button is also bound to the caller's method with this monster's index, which is
		// how the monster book learns which slot to refresh.
		UIController.instance.MakeEventDelegate (yesButton, target, methodName, thisIndex);

		xmlProgressMonsters monster = ProgressGlobalData.instance.FindMonsterInfo (index);

		typeLabel.text = ProgressStringSet.instance.GetString(496);
		attackTypeLabel.text = ProgressStringSet.instance.GetString(497);

		if (monster.isFlying == 1) {
			typeDescLabel.text = ProgressStringSet.instance.GetString(338);
		} else {
			typeDescLabel.text = ProgressStringSet.instance.GetString(339);
		}

		string attackType = string.Empty;
		string attackAttributeType = string.Empty;

		if (monster.atkAttribute_Converted == ProgressAttackAttribute.Magic) {
			attackAttributeType = ProgressStringSet.instance.GetString(340);
		} else {
			attackAttributeType = ProgressStringSet.instance.GetString(341);
		}

		// Attack text is range then attribute. Far kinds give one string, Near kinds another and
		// anything else a third; Magic picks one attribute string and every other attribute the
		// other.
		if (monster.atkType_Converted == ProgressAttackType.FarAll || monster.atkType_Converted == ProgressAttackType.FarOne) {
			attackType = ProgressStringSet.instance.GetString (342);
		} else if (monster.atkType_Converted == ProgressAttackType.NearAll || monster.atkType_Converted == ProgressAttackType.NearOne) {
			attackType = ProgressStringSet.instance.GetString (343);
		} else {
			attackType = ProgressStringSet.instance.GetString (344);
		}

		attackDescLabel.text = string.Format ("{0} {1}", attackType, attackAttributeType);

		resourceLabel.text = monster.found_reward.ToString ();



		// The model's vertical offset is 1.78 minus the monster's height_reposition, so a monster
		// with 0.3 sits at 1.48.
		ProgressMonsterModelInfoManager.instance.OpenMonster (monster.prefab_name, monster.scale_popup, 0.4f, 1.78f - monster.height_reposition);

		int state = ProgressGlobalData.instance.destroyMonsterManager.GetMonsterDestroyState (index);

		// State 3 gets the already-rewarded look: the reward icon and amount are hidden, the label
		// is centred and the button is disabled.
		if (state != 3) {
			yesLabel.text = ProgressStringSet.instance.GetString(345);
			yesButton.isEnabled = true;
		} else {
			yesLabel.text = ProgressStringSet.instance.GetString(346);
			yesLabel.alignment = NGUIText.Alignment.Center;
			yesLabel.pivot = UIWidget.Pivot.Center;

			yesLabel.transform.localPosition = Vector3.zero;

			resourceSprite.gameObject.SetActive (false);
			resourceLabel.gameObject.SetActive (false);

			yesButton.isEnabled = false;
		}
	}

	public override void OnClickYes () {
		xmlProgressMonsters monster = ProgressGlobalData.instance.FindMonsterInfo (thisIndex);

		// An unknown index does nothing. Otherwise the cash is added and the monster is marked
		// rewarded before the button switches to the done look.
		if (monster != null) {
			
			ProgressGlobalData.instance.ChangeCash (monster.found_reward);
			ProgressGlobalData.instance.destroyMonsterManager.SetRewardMonster (thisIndex);


			yesButton.isEnabled = false;
			yesLabel.text = ProgressStringSet.instance.GetString(346);
			yesLabel.alignment = NGUIText.Alignment.Center;
			yesLabel.pivot = UIWidget.Pivot.Center;

			yesLabel.transform.localPosition = Vector3.zero;

			resourceSprite.gameObject.SetActive (false);
			resourceLabel.gameObject.SetActive (false);

			ProgressManager.instance.ShowToastMessage (string.Format (ProgressStringSet.instance.GetString (316), monster.found_reward));
		}
	}

	public void OnClickShare () {
		ProgressManager.instance.ShareScreenShot (false);
	}
}
