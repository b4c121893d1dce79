/*
 * Shows one hero's badge count with the attack and HP bonus percentages it gives, and runs a "give
 * me" trade. OnClickGiveMe picks a random other hero who has badges and asks for confirmation.
 * onOkGiveMe then moves one badge from that hero to this one for 30 cash, and onCancelGiveMe drops
 * the choice. targetCharacter carries the chosen hero between the popup and its callbacks, and -1
 * means none is chosen.
 */
using System.Collections.Generic;
using MadCommons;

using UnityEngine;
using UnityEngine.UI;


public class ProgressBestEmployeeBox : MonoBehaviour
{
	public UILabel labelCount;
	public UILabel labelIncreasePowerRatio;
	public UILabel labelIncreaseHPRatio;

	public UILabel labelName;
	public UISprite spritePortrait;

	public UILabel labelTextAttack;		
	public UILabel labelTextHP;		
	public UILabel labelTextTakeIT;
	public UILabel labelText_CountTag;

	public int thisIndex;
	public int thisCount;
	public int targetCharacter = -1;

	public List<int> tempList = new List<int>();

	public void Init (int index, MonoBehaviour target, string methodName)
	{
		thisIndex = index;
		// The hero index itself is used as the string id for the hero's name.
		labelName.text = ProgressStringSet.instance.GetString(index);
		labelName.color = Color.white;

		spritePortrait.spriteName = GetSpriteName(index);

		labelTextAttack.text = ProgressStringSet.instance.GetString(163);
		labelTextHP.text = ProgressStringSet.instance.GetString(164);
		labelTextTakeIT.text = ProgressStringSet.instance.GetString(165);
		labelText_CountTag.text = ProgressStringSet.instance.GetString(158);

		Refresh ();
	}

	string GetSpriteName (int _index)
	{
		// Portraits are numbered from 1, so index 0 gives "Img_UI_MainChar01".
		return string.Format("Img_UI_MainChar{0:00}", _index+1);
	}
	
	public void Remove ()
	{
		transform.parent = null;
		Destroy (this.gameObject);
	}
	
	public void Refresh ()
	{
		thisCount = ProgressGlobalData.instance.FindHeroPacket (thisIndex).getCountBadge();
		labelCount.text = thisCount.ToString();
		// One extra count is added for every 10 badges by integer division, so 25 badges give 25 +
		// 2 = 27 before the per-badge ratio is applied.
		thisCount += thisCount/10;
		labelIncreasePowerRatio.text = string.Format("+{0}%", thisCount*ProgressGlobalData.instance.getRatioPerBadge(true));
		labelIncreaseHPRatio.text = string.Format("+{0}%", thisCount*ProgressGlobalData.instance.getRatioPerBadge(false));
	}

	void Start ()
	{
	}

	void Update () 
	{
	}

	public void onOkGiveMe ()
	{
	  // Target, badges and cash are checked again at confirmation time, because the popup can stay
	  // open while they change.
	  if (targetCharacter == -1)
			return;

	  if (ProgressGlobalData.instance.FindHeroPacket (targetCharacter).hasCountBadge <= 0)
			return;

	  if (ProgressGlobalData.instance.curHasCash < 30)
			return;

	  // The badge is moved and saved before the 30 cash is deducted.
	  ProgressGlobalData.instance.FindHeroPacket (thisIndex).hasCountBadge++;
	  ProgressGlobalData.instance.FindHeroPacket (targetCharacter).hasCountBadge--;
	  ProgressGlobalData.instance.SaveHero ();

	  ProgressGlobalData.instance.ChangeCash (-30);

	  string toast = string.Empty;

	  // Toast string ids 255–266 cover the twelve ordered giver/receiver pairs among the four
	  // heroes.
	  switch (targetCharacter) {
		case 0:
			if (thisIndex == 1) {
				toast = ProgressStringSet.instance.GetString (255);
			} else if (thisIndex == 2) {
				toast = ProgressStringSet.instance.GetString (256);
			} else if (thisIndex == 3) {
				toast = ProgressStringSet.instance.GetString (257);
			}
			break;
		case 1:
			if (thisIndex == 0) {
				toast = ProgressStringSet.instance.GetString (258);
			} else if (thisIndex == 2) {
				toast = ProgressStringSet.instance.GetString (259);
			} else if (thisIndex == 3) {
				toast = ProgressStringSet.instance.GetString (260);
			}
			break;
		case 2:
			if (thisIndex == 0) {
				toast = ProgressStringSet.instance.GetString (261);
			} else if (thisIndex == 1) {
				toast = ProgressStringSet.instance.GetString (262);
			} else if (thisIndex == 3) {
				toast = ProgressStringSet.instance.GetString (263);
			}
			break;
		case 3:
			if (thisIndex == 0) {
				toast = ProgressStringSet.instance.GetString (264);
			} else if (thisIndex == 1) {
				toast = ProgressStringSet.instance.GetString (265);
			} else if (thisIndex == 2) {
				toast = ProgressStringSet.instance.GetString (266);
			}
			break;
	  }

	  ProgressManager.instance.ShowToastMessage (toast);
	  ProgressManager.instance.uiManager.RefreshBadge();

	  // Clearing the target means a later OK without a new selection does nothing.
	  targetCharacter = -1;
	}

	public void onCancelGiveMe ()
	{
		targetCharacter = -1;
	}
	
	public void OnClickGiveMe ()
	{
		tempList.Clear ();
		
		int totalCount = 0;
		
		// Candidates are heroes 0–3 other than this one with a positive badge count. Negative
		// counts add nothing to the total.
		for (int i=0; i<4; i++) {
				if (i != thisIndex) {
					 int count = ProgressGlobalData.instance.FindHeroPacket (i).getCountBadge();
						if (count > 0) {
								tempList.Add (i);
						}
						if (count < 0) {
								count = 0;
						}
						
						totalCount += count;
				}
		}

		if (totalCount == 0) {
					ProgressManager.instance.ShowToastMessage (ProgressStringSet.instance.GetString (267));
					return;
		}
		
		// 캐쉬가 30 미만인 경우
	  if( ProgressGlobalData.instance.curHasCash < 30)
		{
				// When cash is short, the popup offers the shop through GoShop.
				ProgressPopupManager.instance.OpenPopup(ProgressStringSet.instance.GetString(175),ProgressStringSet.instance.GetString(176), this, ProgressStringSet.instance.GetString(235), "GoShop", null, ProgressStringSet.instance.GetString(236));
			return;
		}
		
			// A totalCount above 0 means at least one count was positive, so tempList is not
			// empty. Random.Range with int bounds never returns Count, so any candidate can be
			// picked.
			int index = Random.Range(0, tempList.Count);
			targetCharacter = tempList[index];

			string newCharacter = ProgressStringSet.instance.GetString(thisIndex);

			// The popup calls onOkGiveMe or onCancelGiveMe on this object by method name.
			ProgressPopupManager.instance.OpenPopup(ProgressStringSet.instance.GetString(165), string.Format(ProgressStringSet.instance.GetString(268), newCharacter), this, ProgressStringSet.instance.GetString(235), "onOkGiveMe", this, ProgressStringSet.instance.GetString(236), "onCancelGiveMe");
	}
	
	public void GoShop ()
	{
		ProgressManager.instance.GoShop();
	}
}
