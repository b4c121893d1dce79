/*
 * Fills one item slot of the party info popup from ProgressGlobalData. By slot type, Setting picks
 * the icon name, whether the item is owned and, for ooparts, pets and global skills, a level. It
 * then paints the sprite white when owned or gray when not, and shows "Lv.N" only for a level
 * above 0. Equipment and costume ownership is checked for the given hero, which the two-argument
 * Setting fixes to hero 0.
 */
using UnityEngine;

/// <summary>
/// 파티 정보 팝업의 아이템 칸: 아이콘과 레벨을 보여 주고, 갖고 있지 않은 것은 회색으로 그린다.
/// </summary>
public class ProgressSlot : MonoBehaviour
{
    public UISprite iconSprite;
    public UILabel levelLabel;

    public SlotType slotType;
    public int index;
    public bool bHas;

    public void Setting(SlotType type, int index)
    {
        Setting(type, index, 0);
    }

    // hero: 제작 장비와 코스튬의 주인 (0~3)
    public void Setting(SlotType type, int index, int hero)
    {
        slotType = type;
        this.index = index;

        ProgressGlobalData data = ProgressGlobalData.instance;
        string iconName = string.Empty;
        // Stays 0 for equipment, costume, helmet and accessory slots, so their level label is
        // empty.
        int level = 0;

        switch (type)
        {
            case SlotType.Sword:
            case SlotType.Spear:
            case SlotType.Bow:
            case SlotType.Wand:
            case SlotType.Armor:
                {
                    // The five weapon and armor slot types share one lookup: an equipment pack
                    // made for this hero, type and index means owned.
                    ProgressEquipType equipType = GetEquipType(type);
                    iconName = data.FindMakeEquipItems(equipType, index).icon_name;
                    bHas = data.FindMakeEquipmentPack(hero, equipType, index) != null;
                }
                break;
            case SlotType.Costume:
                {
                    iconName = data.FindCostume(index).prefab_name;
                    // A costume counts as owned only if the hero's list has an entry for this
                    // index with hasCostume set.
                    ProgressCostumePacket costume = data.GetHeroInfo(hero).hasCostumeList.Find((ProgressCostumePacket p) => p.index == index);
                    bHas = costume != null && costume.hasCostume;
                }
                break;
            case SlotType.Helmet:
                {
                    // Helmets and accessories come from the shared inventory, not per hero: owned
                    // means a count above 0, and the icon is the prefab name with Img_UI_ in
                    // front.
                    iconName = "Img_UI_" + data.FindEquipItemInfo_Helmet(index).prefab_name;
                    ProgressInvItemPacket item = data.packetInventoryHelmet.Find((ProgressInvItemPacket p) => p.index == index);
                    bHas = item != null && item.count > 0;
                }
                break;
            case SlotType.Acce:
                {
                    iconName = "Img_UI_" + data.FindEquipItemInfo_Acce(index).prefab_name;
                    ProgressInvItemPacket item = data.packetInventoryAcc.Find((ProgressInvItemPacket p) => p.index == index);
                    bHas = item != null && item.count > 0;
                }
                break;
            case SlotType.Ooparts:
                iconName = data.oopartsManager.FindOpartsDB(index).icon_name;
                level = data.oopartsManager.GetLevel_Ooparts(index);
                bHas = level > 0;
                break;
            case SlotType.Pet:
                iconName = data.FindPetData(index).icon_name;
                level = data.FindPetLevel(index);
                bHas = level > 0;
                break;
            case SlotType.GlobalSkill:
                iconName = data.FindGlobalSkills(index).icon_name;
                // Global skill indices start at 1, so index 1 reads levelGlobalSkills[0].
                level = data.levelGlobalSkills[index - 1];
                bHas = level > 0;
                break;
        }

        iconSprite.spriteName = iconName;
        iconSprite.color = bHas ? Color.white : Color.gray;
        levelLabel.text = (level > 0) ? string.Format("Lv.{0}", level) : string.Empty;
    }

    /// <summary>
    /// Sword and any type that is not Spear, Bow, Wand or Armor map to ProgressEquipType.Sword.
    /// </summary>
    ProgressEquipType GetEquipType(SlotType type)
    {
        switch (type)
        {
            case SlotType.Spear:
                return ProgressEquipType.Spear;
            case SlotType.Bow:
                return ProgressEquipType.Bow;
            case SlotType.Wand:
                return ProgressEquipType.Wands;
            case SlotType.Armor:
                return ProgressEquipType.Armor;
            default:
                return ProgressEquipType.Sword;
        }
    }
}
