/*
 * Sets up and confirms one elite-level upgrade of one hero's weapon or armor, paid in crystals.
 * initPopup reads the current level and price and fills every label, and it must run before
 * OnClickYes, which relies on the player, type, level and price saved there.
 */
using UnityEngine;

/// <summary>
/// 정예 강화 팝업 ("Progress Buy Premium Levelup"): 무기/방어구의 정예 레벨을 크리스탈로 올린다 (최대 11).
/// </summary>
public class ProgressPremiumLevelupPopup : ProgressTwoButtonPopup
{
    public const int maxLevel = 11;

    public UISprite iconSprite;
    public UILabel levelLabel;
    public UILabel powerLabel;
    public UILabel priceLabel;
    public UILabel percentLabel;

    int player;
    ProgressEquipType equipType;
    int level;
    int price;

    public void initPopup(int player, ProgressEquipType type, double currentPercent)
    {
        this.player = player;
        equipType = type;

        ProgressGlobalData data = ProgressGlobalData.instance;
        level = data.GetHero_PremiumEquipLv(player, type);
        price = data.GetHero_PremiumEquipUpgradePrice(level);
        // The table row is 4 for any hero's armor, and otherwise the hero index: player 2 with a
        // weapon reads row 2, and player 2 with armor reads row 4.
        xmlProgressPremiumLvUP_Equip equip = data.dbPremiumLvUP_Equip[(type == ProgressEquipType.Armor) ? 4 : player];

        iconSprite.spriteName = equip.icon_name;
        // The title string id is offset from the hero index, so player 0 shows string 27 and
        // player 3 shows string 30.
        titleLabel.text = ProgressStringSet.instance.GetString(player + 27);
        // At level 0 the equipment has not been summoned yet, so the summon text is used. The
        // value filled in is the power the next level gives.
        descLabel.text = string.Format((level == 0) ? equip.desc_summon : equip.desc_levelup, data.GetHero_PremiumEquipPower(level + 1));
        levelLabel.text = string.Format("Lv.{0} → Lv.{1}", level, level + 1);
        powerLabel.text = string.Format("+{0}% → +{1}%", data.GetHero_PremiumEquipPower(level), data.GetHero_PremiumEquipPower(level + 1));
        priceLabel.text = price.ToString();
        percentLabel.text = string.Format("+{0}%", currentPercent.ToString("0.##"));
        yesLabel.text = ProgressStringSet.instance.GetString((level == 0) ? 272 : 273);
    }

    // 예: 크리스탈을 내고 정예 레벨을 올린다
    public override void OnClickYes()
    {
        ProgressGlobalData data = ProgressGlobalData.instance;
        // Nothing is charged once level reaches 11 or when the crystals fall short, but the popup
        // still finishes through base.OnClickYes.
        if (level < maxLevel && data.curHasCash >= price)
        {
            // The cash is deducted before the level is stored, and the hero's live stats, the
            // elite bonuses and the tap attack are then recomputed from the new level.
            data.ChangeCash(-price);
            data.SetHero_PremiumEquipLv(player, equipType, level + 1);
            data.GetHeroInfo(player).RefreshRealtime();
            ProgressManager.instance.RefreshEquipPremium();
            foreach (ProgressItemLevelup box in FindObjectsOfType<ProgressItemLevelup>()) box.Refresh();   // the elite box comes after the crafting box
            ProgressManager.instance.CalculateTapAttack();
        }

        base.OnClickYes();
    }
}
