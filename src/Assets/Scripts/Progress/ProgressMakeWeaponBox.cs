/*
 * Shows one craftable equipment entry for a player and lets the player select it or equip it. Init
 * stores the player, equipment kind and index, fills the icon, name and bonus text from the
 * crafting table, and then calls Refresh. Refresh asks the global data whether this player already
 * has the crafted item and switches the box between an owned look and a grayed-out unowned look.
 * SetSelectEvent reads the isMaked flag that Refresh sets, so wire events after Init. Equipping
 * passes the index plus one to the manager.
 */
using UnityEngine;

public class ProgressMakeWeaponBox : MonoBehaviour {

	[SerializeField]
	public UISprite iconSprite;
	[SerializeField]
	public UILabel nameLabel;
	[SerializeField]
	public UILabel abillLabel;
	[SerializeField]
	public UILabel numberLabel;
	[SerializeField]
	public UIButton button;
	[SerializeField]
	public UISprite buttonBgSprite;
	[SerializeField]
	public UILabel buttonLabel;
	[SerializeField]
	public UIButton selectButton;
	[SerializeField]
	public GameObject equipmentObject;
	[SerializeField]
	public UISprite lineSprite;

	/// <summary>
	/// Set only by Refresh: true when a crafted record exists for this player, kind and index, and
	/// false before the first Refresh.
	/// </summary>
	public bool isMaked = false;

	int player;
	public int thisIndex;
	ProgressEquipType equipmentType;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Write-only: swaps the selection button's frame sprite between the highlighted frame and the
	/// plain frame.
	/// </summary>
	public bool isSelected
	{
		set
		{
			if (value)
			{
				selectButton.normalSprite = "Img_UI_WindowFrame07";
			}
			else
			{
				selectButton.normalSprite = "Img_UI_WindowFrame03";
			}
		}
	}

	/// <summary>
	/// Write-only: chooses between two localized captions for the equip button.
	/// </summary>
	public bool isEquipment
	{
		set
		{
			if (value)
			{
				buttonLabel.text = ProgressStringSet.instance.GetString(489);
			}
			else
			{
				buttonLabel.text = ProgressStringSet.instance.GetString(66);
			}
		}
	}

	public void Init(int playerID, ProgressEquipType type, int index)
	{
		player = playerID;
		equipmentType = type;
		thisIndex = index;

		xmlProgressMakeEquipItems equipItem = ProgressGlobalData.instance.FindMakeEquipItems(type, index);
		if (equipItem != null)
		{
			// The icon sprite name is built from the table entry, so icon_name "Sword01" selects
			// sprite "Img_UI_Sword01".
			iconSprite.spriteName = string.Format("Img_UI_{0}", equipItem.icon_name);
			nameLabel.text = equipItem.name;
			if (type == ProgressEquipType.Armor)
			{
				abillLabel.text = ProgressStringSet.instance.GetString(164); // 체력증가
			}
			else
			{
				abillLabel.text = ProgressStringSet.instance.GetString(163); // 공격증가
			}
			// A powerup_ratio of 15 is shown as "+ 15%".
			numberLabel.text = string.Format("+ {0}%", equipItem.powerup_ratio);
		}

		// The box starts unselected, and Refresh then works out the owned state and the button
		// styling.
		isSelected = false;
		Refresh();
	}

	public void SetSelectEvent(MonoBehaviour target, string methodName)
	{
		// Owned entries get no select handler. This check sees the default false if Refresh has
		// not run yet.
		if (isMaked)
		{
			return;
		}

		// thisIndex is handed to the delegate builder together with the target and the method
		// name.
		UIController.instance.MakeEventDelegate(selectButton, target, methodName, thisIndex);
	}

	public void SetEquipEvent(MonoBehaviour target, string methodName)
	{
		UIController.instance.MakeEventDelegate(button, target, methodName);
	}

	public void Refresh()
	{
		ProgressMakeItemPacket makeItemPacket = ProgressGlobalData.instance.FindMakeEquipmentPack(player, equipmentType, thisIndex);
		if (makeItemPacket != null)
		{
			isMaked = true;
			// Owned state: line width 300, the equipment marker shown, selection disabled, a
			// full-color icon and an enabled equip button tinted crimson. The else branch is the
			// gray mirror with line width 400.
			lineSprite.width = 300;
			equipmentObject.SetActive(true);
			selectButton.isEnabled = false;

			iconSprite.color = Color.white;
			buttonBgSprite.color = UIController.instance.MakeColor(198, 13, 65, 255);
			buttonLabel.effectColor = UIController.instance.MakeColor(198, 13, 65, 255);
			button.enabled = true;
		}
		else
		{
			isMaked = false;
			lineSprite.width = 400;
			equipmentObject.SetActive(false);
			selectButton.isEnabled = true;

			iconSprite.color = Color.gray;
			buttonBgSprite.color = Color.gray;
			buttonLabel.effectColor = Color.gray;
			button.enabled = false;
		}
	}

	public void OnClickSelectBox()
	{
	}

	public void OnClickEquip()
	{
		// Sends thisIndex + 1, so box index 0 asks the manager for equipment number 1.
		ProgressManager.instance.ChangePlayerEquip(player, equipmentType, thisIndex + 1);
	}
}
