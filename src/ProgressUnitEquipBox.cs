/*
 * Builds the equipment panel for one hero. Init fills the name, level and portrait, then creates
 * five slots from the prefab under the grid in a fixed order: weapon, armor, helmet, accessory,
 * costume. It keeps them in slotList so Refresh and RefreshSlots can reach each slot by that
 * position. Refresh maps an equip type back to its position, and all four weapon types share
 * position 0. Init must run before Refresh or RefreshSlots, because both index slotList directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProgressUnitEquipBox : MonoBehaviour 
{
    public UILabel nameLabel;
    public UILabel levelLabel;

	public GameObject pqItemSlotPrefab;

    public UISprite spriteUnitPic;
    
    public UIGrid grid;

    /// <summary>
    /// Kept for GetSpriteName after Init returns; inside Init it also picks which weapon type slot
    /// 0 receives.
    /// </summary>
    int playerID;

    /// <summary>
    /// Entries follow creation order in Init (0 weapon, 1 armor, 2 helmet, 3 accessory, 4 costume),
    /// and Refresh and RefreshSlots depend on that order.
    /// </summary>
    List<ProgressItemSlot> slotList = new List<ProgressItemSlot>();
    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// The weapon, armor, helmet, acc and costume values go unchanged to each slot's Init. Each
    /// call adds five children to the grid and five entries to slotList.
    /// </summary>
    public void Init(int playerID, int level, int weapon, int armor, int helmet, int acc, int costume)
    {
        this.playerID = playerID;

        nameLabel.text = ProgressStringSet.instance.GetString(playerID);
        levelLabel.text = level.ToString();

        spriteUnitPic.spriteName = GetSpriteName();
        spriteUnitPic.MakePixelPerfect();

        ProgressItemSlot slot;
        for (int i = 0; i < 5; i++)
        {
            slot = NGUITools.AddChild(grid.gameObject, pqItemSlotPrefab).GetComponent<ProgressItemSlot>();

            // The format pads to two digits, so i = 3 gives "slot_03".
            slot.name = string.Format("slot_{0:00}", i);

            if (i == 0)
            {
                // The weapon type follows the hero id: 0 Sword, 1 Spear, 2 Bow, 3 Wands.
                if (playerID == 0)
                    slot.Init(playerID, ProgressEquipType.Sword, weapon);
                else if (playerID == 1)
                    slot.Init(playerID, ProgressEquipType.Spear, weapon);
                else if (playerID == 2)
                    slot.Init(playerID, ProgressEquipType.Bow, weapon);
                else if (playerID == 3)
                    slot.Init(playerID, ProgressEquipType.Wands, weapon);
            }
            else if (i == 1)
            {
                slot.Init(playerID, ProgressEquipType.Armor, armor);
            }
            else if (i == 2)
            {
                slot.Init(playerID, ProgressEquipType.Helmet, helmet);
            }
            else if (i == 3)
            {
                slot.Init(playerID, ProgressEquipType.Acce, acc);
            }
            else if (i == 4)
            {
                slot.Init(playerID, ProgressEquipType.Costume, costume);
            }

            slotList.Add(slot);
        }

        // Lays out the grid once, after all five children exist.
        grid.Reposition();
    }

    /// <summary>
    /// Updates the level label, then passes index to the slot that matches type. Only the weapon
    /// and armor slots also get SetAbill.
    /// </summary>
    public void Refresh(ProgressEquipType type, int index, int playerLevel)
    {
        levelLabel.text = playerLevel.ToString();

        switch (type)
        {
            case ProgressEquipType.Sword:
            case ProgressEquipType.Bow:
            case ProgressEquipType.Spear:
            case ProgressEquipType.Wands:
                slotList[0].Refresh(index);
                slotList[0].SetAbill();
                break;
            case ProgressEquipType.Armor:
                slotList[1].Refresh(index);
                slotList[1].SetAbill();
                break;
            case ProgressEquipType.Helmet:
                slotList[2].Refresh(index);
                break;
            case ProgressEquipType.Acce:
                slotList[3].Refresh(index);
                break;
            case ProgressEquipType.Costume:
                slotList[4].Refresh(index);
                break;
        }
    }

    /// <summary>
    /// Only the weapon and armor slots (positions 0 and 1) get SetFill.
    /// </summary>
    public void RefreshSlots()
    {
        slotList[0].SetFill();
        slotList[1].SetFill();
    }

    string GetSpriteName()
    {
        // The sprite number is one-based and zero-padded, so playerID 0 gives "Img_UI_MainChar01".
        return string.Format("Img_UI_MainChar{0:00}", playerID + 1);
    }
}
