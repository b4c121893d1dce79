/*
 * Shows one hero's stats together with a rotatable model and a helmet visibility toggle. Init
 * opens the hero's model and fills the title, class icon, and the attack, HP and critical
 * breakdowns from global hero data. Start then binds dragging to that model and registers a close
 * callback that closes the player character. OnClickCheck flips the helmet flag and pushes the new
 * value to both the in-game character and the preview model.
 */
using UnityEngine;

public class ProgressPlayerPopup : ProgressOneButtonPopup {
    public UISprite checkSprite;
    public UILabel showHelmetLabel;

    public UISprite spriteJobIcon;
    public UILabel attackLabel;
    public UILabel healthLabel;

    public UIScrollView srcollView;

    public UIButton shareButton;
    public UILabel shareLabel;

    public ProgressDragging dragging;


    /// <summary>
    /// Row positions in the label arrays; each array needs at least six entries, eBase through
    /// eBadge.
    /// </summary>
    public enum IndexStatus
    {
        eBase = 0,
        eEquip,
        eCostume,
        eOoparts,
        ePassive,
        eBadge,
    }

    public UILabel[] label_textAttacks;
    public UILabel[] label_textHPs;

    public UILabel[] label_numberAttacks;
    public UILabel[] label_numberHPs;

    public UILabel label_textCriticalRate;
    public UILabel label_textCriticalPower;
    public UILabel label_numberCriticalRate;
    public UILabel label_numberCriticalPower;

    /// <summary>
    /// Whether the helmet is shown; Init loads it from saved data and OnClickCheck flips it.
    /// </summary>
    private bool isChecked;
    private int thisIndex;
	// Use this for initialization
	void Start () {
        checkSprite.gameObject.SetActive(isChecked);

        // thisIndex is set by Init, so Init must run before Start for the right model to be
        // dragged.
        dragging.Set(ProgressPlayerModelInfoManager.instance.GetModelObject(thisIndex).transform, 10, 1);

        label_textCriticalRate.text = ProgressStringSet.instance.GetString(384);
        label_textCriticalPower.text = ProgressStringSet.instance.GetString(385);

        showHelmetLabel.text = ProgressStringSet.instance.GetString(386);

        SetClose();
    }

    private void SetClose() {
        this.onClosedCallback += this.CloseThisPopup;
    }

    private void CloseThisPopup() {
        ProgressPlayerModelInfoManager.instance.ClosePlayerCharacter();
    }

    // Update is called once per frame
    void Update () {
    }

    public void Init(int index) {
        ProgressPlayerModelInfoManager.instance.OpenPlayerCharacter(index, 0);

        xmlProgressHeroData data = ProgressGlobalData.instance.FindHeroInfo(index);
        thisIndex = index;

        isChecked = ProgressGlobalData.instance.playerHelmetShow[index];
        checkSprite.gameObject.SetActive(isChecked);

        // The hero index also serves as the string id for the title.
        titleLabel.text = ProgressStringSet.instance.GetString(index);
        descLabel.text = data.desc;

        // Indices that match none of the four classes leave the icon sprite unchanged.
        switch (index) {
            case (int)ProgressHeroPacket.HeroType.eSwordMan:
                spriteJobIcon.spriteName = "Img_UI_Class_SwordmanClass01";
                break;
            case (int)ProgressHeroPacket.HeroType.eSpearMan:
                spriteJobIcon.spriteName = "Img_UI_Class_SpearmanClass01";
                break;
            case (int)ProgressHeroPacket.HeroType.eArcher:
                spriteJobIcon.spriteName = "Img_UI_Class_ArcherClass01";
                break;
            case (int)ProgressHeroPacket.HeroType.eMagician:
                spriteJobIcon.spriteName = "Img_UI_Class_MagicianClass01";
                break;
            default:
                break;
        }

        label_textAttacks[(int)IndexStatus.eBase].text = ProgressStringSet.instance.GetString(363);
        label_textHPs[(int)IndexStatus.eBase].text = ProgressStringSet.instance.GetString(379);

        // The Costume, Ooparts, Passive and Badge rows reuse the same strings for attack and HP;
        // only the Equip row differs, using 15 for attack and 16 for HP.
        label_textAttacks[(int)IndexStatus.eEquip].text = ProgressStringSet.instance.GetString(15);
        label_textAttacks[(int)IndexStatus.eCostume].text = ProgressStringSet.instance.GetString(19);
        label_textAttacks[(int)IndexStatus.eOoparts].text = ProgressStringSet.instance.GetString(7);
        label_textAttacks[(int)IndexStatus.ePassive].text = ProgressStringSet.instance.GetString(157);
        label_textAttacks[(int)IndexStatus.eBadge].text = ProgressStringSet.instance.GetString(160);

        label_textHPs[(int)IndexStatus.eEquip].text = ProgressStringSet.instance.GetString(16);
        label_textHPs[(int)IndexStatus.eCostume].text = ProgressStringSet.instance.GetString(19);
        label_textHPs[(int)IndexStatus.eOoparts].text = ProgressStringSet.instance.GetString(7);
        label_textHPs[(int)IndexStatus.ePassive].text = ProgressStringSet.instance.GetString(157);
        label_textHPs[(int)IndexStatus.eBadge].text = ProgressStringSet.instance.GetString(160);
        

        var hero = ProgressGlobalData.instance.GetHeroInfo(index);
        label_numberAttacks[(int)IndexStatus.eBase].text = NumberConverter.Convert(hero.baseAttackPower);
        label_numberHPs[(int)IndexStatus.eBase].text = NumberConverter.Convert(hero.baseHP);

        // Equipment totals are stored as plain fractions, so 0.25 shows +25%. The "0.##" format
        // keeps at most two decimals, so 12.5 shows 12.5 and 12 shows 12.
        label_numberAttacks[(int)IndexStatus.eEquip].text = string.Format("+{0}%", (hero.makeWeaponTotalAttack * 100).ToString("0.##"));
        // Costume, ooparts, passive and badge values are multipliers, so 100 is subtracted: 1.25 *
        // 100 - 100 shows +25%, and 1.0 shows +0%.
        label_numberAttacks[(int)IndexStatus.eCostume].text = string.Format("+{0}%", ((hero.costumeMyAttack * 100) - 100).ToString("0.##"));
        label_numberAttacks[(int)IndexStatus.eOoparts].text = string.Format("+{0}%", ((ProgressGlobalData.instance.oopartsManager.GetPlayerPowerUP_Ratio() * 100) - 100).ToString("0.##"));
        label_numberAttacks[(int)IndexStatus.ePassive].text = string.Format("+{0}%", ((hero.ProcessPassive_MyAttackIncrease() * 100) - 100).ToString("0.##"));
        label_numberAttacks[(int)IndexStatus.eBadge].text = string.Format("+{0}%", ((hero.badgePowerAttack * 100) - 100).ToString("0.##"));

        label_numberHPs[(int)IndexStatus.eEquip].text = string.Format("+{0}%", (hero.makeArmorTotalHP * 100).ToString("0.##"));
        label_numberHPs[(int)IndexStatus.eCostume].text = string.Format("+{0}%", ((hero.costumeMyHP * 100) - 100).ToString("0.##"));
        label_numberHPs[(int)IndexStatus.eOoparts].text = string.Format("+{0}%", ((ProgressGlobalData.instance.oopartsManager.GetPlayerHPUP_Ratio() * 100) - 100).ToString("0.##"));
        label_numberHPs[(int)IndexStatus.ePassive].text = string.Format("+{0}%", ((hero.ProcessPassive_MyHPIncrease() * 100) - 100).ToString("0.##"));
        label_numberHPs[(int)IndexStatus.eBadge].text = string.Format("+{0}%", ((hero.badgePowerHP * 100) - 100).ToString("0.##"));

        ProgressManager.instance.playerCharacters[index].CheckCritical(false);

        // Critical rate and power are shown as plain fractions times 100, like the equipment rows.
        label_numberCriticalRate.text = string.Format("+{0}%", (ProgressManager.instance.playerCharacters[index].criticalRatio * 100).ToString("0.##"));
        label_numberCriticalPower.text = string.Format("+{0}%", (ProgressManager.instance.playerCharacters[index].criticalPower * 100).ToString("0.##"));

        // The final totals use NumberConverter, like the base values, rather than the percent
        // format.
        attackLabel.text = NumberConverter.Convert(ProgressGlobalData.instance.GetHeroInfo(index).finalAttackPower);
        healthLabel.text = NumberConverter.Convert(ProgressGlobalData.instance.GetHeroInfo(index).finalHP);
    }

    public void OnClickCheck() {
        // This flips only the popup's own flag; the two refresh calls pass the new value to the
        // game character and the preview model.
        isChecked = !isChecked;
        checkSprite.gameObject.SetActive(isChecked);

        ProgressManager.instance.RefreshPlayerHelmet(thisIndex, isChecked);
        ProgressPlayerModelInfoManager.instance.RefreshPlayerHelmet(isChecked);
    }

    public void OnClickShare() {
        ProgressManager.instance.ShareScreenShot(false);
    }
}
