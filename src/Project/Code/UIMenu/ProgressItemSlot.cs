/*
 * Shows one hero's equipment slot: an icon or a part name, plus, for weapon and armor slots, a
 * bonus label and a fill marker. Init stores the hero and type and calls Refresh(index), which
 * redraws the icon and then the bonus and fill. Update repeats the bonus and fill once per second,
 * so they follow gold and upgrades. The fill marker lights when current gold covers the next
 * upgrade. GetPrice prices that upgrade, or GetPriceNext prices the following item once the
 * current one is at max level. Clicks are filtered by tutorial state before the equipment UI
 * opens.
 */
using UnityEngine;

public class ProgressItemSlot : MonoBehaviour
{

    public int playerID;
    public ProgressEquipType type;

    public UILabel labelName;
    public UISprite windowSprite;
    public UISprite iconSprite;
    public UILabel abillLabel;
    public ProgressButtonChanger changer;
    public GameObject slotReady_Fill;

    /// <summary>
    /// Item id in the slot. A value of 0 or below counts as empty and shows the part name instead
    /// of an icon.
    /// </summary>
    int curIndex = 1;
    /// <summary>
    /// Seconds left until the next periodic refresh in Update.
    /// </summary>
    private float delay = 1.0f;
    private string iconName;

    void Start()
    {
        // 코스튬 아틀라스
        if (type == ProgressEquipType.Costume)
        {
            iconSprite.atlas = ProgressManager.instance.GetAtlas(AtlasType.ui_atlas);
        }
    }

    /// <summary>
    /// Uses unscaled time, so the once-per-second refresh keeps running even when Time.timeScale is
    /// 0.
    /// </summary>
    void Update()
    {
        delay -= Time.unscaledDeltaTime;
        if (delay <= 0)
        {
            delay = 1;
            SetFill();
            SetAbill();
        }
    }

    public void Init(int playerID, ProgressEquipType type, int index)
    {
        this.playerID = playerID;
        this.type = type;

        // Helmet, accessory and costume slots have no bonus, and SetFill and SetAbill also return
        // early for them.
        if (type == ProgressEquipType.Costume || type == ProgressEquipType.Acce || type == ProgressEquipType.Helmet)
        {
            abillLabel.gameObject.SetActive(false);
        }

        Refresh(index);
    }

    /// <summary>
    /// This overload redraws the bonus and fill for the same item; Refresh(index) also swaps the
    /// icon.
    /// </summary>
    public void Refresh()
    {
        SetAbill();
        SetFill();
    }

    public void Refresh(int index)
    {
        curIndex = index;

        SetChangeIcon();
        SetAbill();
        SetFill();
    }

    /// <summary>
    /// Each tutorial gate drops the click. Before main tutorial page 9, every click is dropped. On
    /// page 9, anything but Sword is dropped, and so is anything but Sword in the after-return
    /// tutorial at sub-page 204. Throughout the main tutorial, helmet, accessory and costume slots
    /// are dropped.
    /// </summary>
    public void onClickThis()
    {
        if (ProgressManager.instance.isTutorial)
        {
            if(ProgressManager.instance.tutorialPage < 9)
            {
                return;
            }
        }

        if (ProgressManager.instance.isTutorial == true && ProgressManager.instance.tutorialPage == 9)
        {
            if (type != ProgressEquipType.Sword)
            {
                return;
            }
        }

        if (ProgressManager.instance.tutorialManager.isAfterReturnTutorial == true)
        {
            if(ProgressManager.instance.tutorialManager.tutorialSubPage == 204)
            {
                if(type != ProgressEquipType.Sword)
                {
                    return;
                }
            }
        }

        if(ProgressManager.instance.isTutorial == true)
        {
            if (type == ProgressEquipType.Helmet || type == ProgressEquipType.Acce || type == ProgressEquipType.Costume)
            {
                return;
            }
        }
        
        ProgressManager.instance.OpenEquipUI(playerID, type);
    }

    /// <summary>
    /// Costume slots use a different frame sprite. Costume icons use the costume's prefab name
    /// unchanged and the ui_atlas. Other types get "Img_UI_" prepended to the prefab name, e.g.
    /// "Foo" becomes "Img_UI_Foo".
    /// </summary>
    void SetChangeIcon()
    {
        if (type == ProgressEquipType.Costume)
        {
            windowSprite.spriteName = "Img_UI_WindowFrame_Item02";
        }
        else
        {
            windowSprite.spriteName = "Img_UI_WindowFrame_Item01";
        }

        if (curIndex <= 0)
        {
            iconSprite.gameObject.SetActive(false);
            labelName.gameObject.SetActive(true);
            labelName.text = GetPartName();
        }
        else
        {
            iconSprite.gameObject.SetActive(true);
            if (type == ProgressEquipType.Costume)
            {
                iconSprite.atlas = ProgressManager.instance.GetAtlas(AtlasType.ui_atlas);
            }

            if (type == ProgressEquipType.Costume)
            {
                changer.Change(ProgressGlobalData.instance.FindCostume(curIndex).prefab_name, true);
            }
            else
            {
                changer.Change(getEquipIconName(ProgressManager.instance.FindEquipItemInfo(type, curIndex).prefab_name), true);
            }

            labelName.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The current item is the last list entry with a level above 0, so a later owned entry wins
    /// over an earlier one. When no entry qualifies, index 0 is looked up, and a null result leaves
    /// the marker as it was.
    /// </summary>
    public void SetFill()
    {
        if (type == ProgressEquipType.Costume || type == ProgressEquipType.Acce || type == ProgressEquipType.Helmet)
        {
            return;
        }
        var index = 0;
        var level = 0;

        if (type == ProgressEquipType.Armor)
        {
            for (int i = 0; i < ProgressGlobalData.instance.packetHeroList[playerID].armorList.Count; i++)
            {
                if (ProgressGlobalData.instance.packetHeroList[playerID].armorList[i].level > 0)
                {
                    index = ProgressGlobalData.instance.packetHeroList[playerID].armorList[i].index;
                    level = ProgressGlobalData.instance.packetHeroList[playerID].armorList[i].level;
                }
            }
        }
        else
        {
            for (int i = 0; i < ProgressGlobalData.instance.packetHeroList[playerID].weaponList.Count; i++)
            {
                if (ProgressGlobalData.instance.packetHeroList[playerID].weaponList[i].level > 0)
                {
                    index = ProgressGlobalData.instance.packetHeroList[playerID].weaponList[i].index;
                    level = ProgressGlobalData.instance.packetHeroList[playerID].weaponList[i].level;
                }
            }
        }

        var nowinfo = ProgressManager.instance.FindEquipItemInfo(type, index);
        if (nowinfo == null)
        {
            return;
        }

        // At or above maxlevel, the next item (index + 1) is priced instead. If there is no next
        // item, the marker is turned off.
        if (level >= nowinfo.maxlevel)
        {
            var next = ProgressManager.instance.FindEquipItemInfo(type, index + 1);
            if (next != null)
            {
                var nextprice = GetPriceNext(next);

                if (ProgressGlobalData.instance.curHasGold >= nextprice)
                {
                    slotReady_Fill.SetActive(true);
                }
                else
                {
                    slotReady_Fill.SetActive(false);
                }
            }
            else
            {
                slotReady_Fill.SetActive(false);
            }
        }
        else
        {
            var price = GetPrice(nowinfo);

            if (ProgressGlobalData.instance.curHasGold >= price)
            {
                slotReady_Fill.SetActive(true);
            }
            else
            {
                slotReady_Fill.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Price of the next item's first purchase. The hero's enchant discount fraction comes off the
    /// base price. The result is then multiplied by the decrease factor only when that factor is
    /// below 1 and not 0. A factor of exactly 0 makes the item free, and a factor of 1 or more
    /// leaves the price unchanged.
    /// </summary>
    double GetPriceNext(xmlProgressEquipItems next)
    {
        var price = next.price_value;
        var discount = 0f;
        if (type == ProgressEquipType.Armor)
        {
            discount = ProgressGlobalData.instance.GetHeroInfo(playerID).GetEquipEnchant_DiscountArmorUPCost();
        }
        else
        {
            discount = ProgressGlobalData.instance.GetHeroInfo(playerID).GetEquipEnchant_DiscountWeaponUPCost();
        }
        price -= price * discount;

        if (ProgressGlobalData.instance.oopartsManager.GetDecreaseEquipCost() < 1.0 &&
            ProgressGlobalData.instance.oopartsManager.GetDecreaseEquipCost() != 0.0)
        {
            price *= ProgressGlobalData.instance.oopartsManager.GetDecreaseEquipCost();
        }
        if (ProgressGlobalData.instance.oopartsManager.GetDecreaseEquipCost() == 0.0)
        {
            price = 0.0;
        }

        return price;
    }

    /// <summary>
    /// Upgrade cost of the current item. An item owned at level L above 0 costs price_value × (L +
    /// 1); otherwise it costs price_value. The same discount and decrease rules as GetPriceNext
    /// then apply. Example: price_value 100 at level 3 gives 400, a 0.1 discount gives 360, and a
    /// decrease factor of 0.5 gives 180.
    /// </summary>
    double GetPrice(xmlProgressEquipItems db)
    {
        var price = db.price_value;
        int level = 0;

        if (type == ProgressEquipType.Armor)
        {
            level = ProgressGlobalData.instance.FindHeroArmorPacket(playerID, db.index).level;
        }
        else
        {
            level = ProgressGlobalData.instance.FindHeroWeaponPacket(playerID, db.index).level;
        }
        if (level > 0)
        {
            price = db.price_value * (level + 1);
        }

        var discount = 0f;
        if (type == ProgressEquipType.Armor)
        {
            discount = ProgressGlobalData.instance.GetHeroInfo(playerID).GetEquipEnchant_DiscountArmorUPCost();
        }
        else
        {
            discount = ProgressGlobalData.instance.GetHeroInfo(playerID).GetEquipEnchant_DiscountWeaponUPCost();
        }

        price -= price * discount;
        if (ProgressGlobalData.instance.oopartsManager.GetDecreaseEquipCost() < 1.0 &&
            ProgressGlobalData.instance.oopartsManager.GetDecreaseEquipCost() != 0.0)
        {
            price *= ProgressGlobalData.instance.oopartsManager.GetDecreaseEquipCost();
        }
        if (ProgressGlobalData.instance.oopartsManager.GetDecreaseEquipCost() == 0.0)
        {
            price = 0.0;
        }

        return price;
    }

    /// <summary>
    /// The bonus is the base ratio plus stepup for each level past 1. It is scaled by the premium
    /// level rate when the premium level is above 0, and by the premium make rate. Example:
    /// atk_ratio 10, stepup 2 and level 4 give 16. A premium power of 50 multiplies that by 1.5 to
    /// give 24, and a make power of 0 multiplies by 1.0, leaving the value at 24.
    /// </summary>
    public void SetAbill()
    {
        if (type == ProgressEquipType.Costume || type == ProgressEquipType.Acce || type == ProgressEquipType.Helmet)
        {
            return;
        }
        var index = 0;
        var level = 0;
        
        var premium_Lv = ProgressGlobalData.instance.GetHero_PremiumEquipLv(playerID, type);
        var premium_Rate = (1.0 + ((ProgressGlobalData.instance.GetHero_PremiumEquipPower(premium_Lv)) * 0.01));
        
        var premium_make = 1.0 + (ProgressGlobalData.instance.GetHero_PremiumMakeEquipPower(playerID, type) * 0.01);

        if (type == ProgressEquipType.Armor)
        {
            for (int i = 0; i < ProgressGlobalData.instance.packetHeroList[playerID].armorList.Count; i++)
            {
                if (ProgressGlobalData.instance.packetHeroList[playerID].armorList[i].level > 0)
                {
                    index = ProgressGlobalData.instance.packetHeroList[playerID].armorList[i].index;
                    level = ProgressGlobalData.instance.packetHeroList[playerID].armorList[i].level;
                }
            }
        }
        else
        {
            for (int i = 0; i < ProgressGlobalData.instance.packetHeroList[playerID].weaponList.Count; i++)
            {
                if (ProgressGlobalData.instance.packetHeroList[playerID].weaponList[i].level > 0)
                {
                    index = ProgressGlobalData.instance.packetHeroList[playerID].weaponList[i].index;
                    level = ProgressGlobalData.instance.packetHeroList[playerID].weaponList[i].level;
                }
            }
        }

        var nowinfo = ProgressManager.instance.FindEquipItemInfo(type, index);

        if (nowinfo != null)
        {
            string abill = string.Empty;

            if (type == ProgressEquipType.Armor)
            {
                double value = nowinfo.hp_ratio;
                if(level > 1)
                {
                    value = nowinfo.hp_ratio + (nowinfo.stepup * (level - 1));
                }

                if (premium_Lv > 0)
                {
                    value = value * premium_Rate;
                }

                if(premium_make > 0.0)
                {
                    value = value * premium_make;
                }
                abill = NumberConverter.Convert(value);
            }
            else
            {
                double value = nowinfo.atk_ratio;

                if (level > 1)
                {
                    value = nowinfo.atk_ratio + (nowinfo.stepup * (level - 1));
                }

                if (premium_Lv > 0)
                {
                    value = value * premium_Rate;
                }

                if (premium_make > 0.0)
                {
                    value = value * premium_make;
                }
                abill = NumberConverter.Convert(value);
            }


            // Converted strings of four or more characters get no percent sign. Shorter strings
            // get a coloured % added through NGUI color markup.
            if (abill.Length >= 4)
            {
                abillLabel.text = string.Format("+{0}", abill);
            }
            else
            {
                abillLabel.text = string.Format("+{0}[ACACAC]%[-]", abill);
            }
        }
    }

    /// <summary>
    /// Label text for an empty slot. All four weapon types share one string, and any type not
    /// listed, such as Costume, gets the costume string.
    /// </summary>
    string GetPartName()
    {
        string partName = string.Empty;
        if (type == ProgressEquipType.Armor)
        {
            partName = ProgressStringSet.instance.GetString(16);
        }
        else if (type == ProgressEquipType.Acce)
        {
            partName = ProgressStringSet.instance.GetString(18);
        }
        else if (type == ProgressEquipType.Helmet)
        {
            partName = ProgressStringSet.instance.GetString(17);
        }
        else if ((type == ProgressEquipType.Sword || type == ProgressEquipType.Spear ||
            type == ProgressEquipType.Bow || type == ProgressEquipType.Wands))
        {
            partName = ProgressStringSet.instance.GetString(15);
        }
        else
        {
            partName = ProgressStringSet.instance.GetString(19);
        }
        return partName;
    }

    string getEquipIconName(string _prefabName)
    {
        return "Img_UI_" + _prefabName;
    }
}
