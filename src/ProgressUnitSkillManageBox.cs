/*
 * One row in a skill list. Set stores the row type, hero and skill index; type 0 is a hero's
 * passive skill with a buy or upgrade button, and type 1 shows an active skill at the level read
 * from oopartsManager, with a wider layout and no button. Refresh reads the current level and
 * calls RefreshPassive or RefreshActive to fill icon, name, level and description. For passives it
 * also sets the cost and buttonType, then ButtonRefresh greys or enables the button from the
 * matching currency. OnClickReinforce acts on buttonType, opening a popup for Cash costs and
 * otherwise calling ProgressManager directly.
 */
using UnityEngine;

public class ProgressUnitSkillManageBox : MonoBehaviour 
{
    /// <summary>
    /// RefreshPassive chooses buy at level 0, upgrade from level 1 up to max_level - 1, and max at
    /// or above max_level.
    /// </summary>
    enum ButtonType
    {
        buy,
        upgrade,
        max,
    }

    /// <summary>
    /// Written only by RefreshPassive; ButtonRefresh and OnClickReinforce branch on it.
    /// </summary>
    ButtonType buttonType;

    public UISprite window;

    /// <summary>
    /// 0 is a passive skill row and 1 an active skill row; Refresh ignores other values.
    /// </summary>
    int skillType;

    public UISprite skillIcon;
    public UILabel nameLabel;
    public UILabel levelLabel;
    public UILabel descLabel;
    public UILabel buttonLabel;
    public UISprite costSprite;
    public UILabel costLabel;

    public GameObject reinforceButton;

    public UIButton button;
    public UISprite buttonBgSprite;

    /// <summary>
    /// Taken from the button background in Set, before any greying, so ButtonRefresh can restore
    /// it. Set must run before ButtonRefresh.
    /// </summary>
    Color originalColor;

    public UISprite levelSprite;
    public UISprite lineSprite;



	public int characterID{ get; set; }

    public int skillIndex { get; set; }
    
    /// <summary>
    /// Cached by Refresh. GetUpgradeCost reads it, so costs follow the level from the last Refresh.
    /// </summary>
    int skillLevel;

	void Start ()
    {

	}
	
	void Update ()
    {
	
	}

    public void Set(int type, int player, int index)
    {
        originalColor = buttonBgSprite.color;

        skillType = type;
        skillIndex = index;
        characterID = player;
        
        // Only passive rows show the reinforce button and get the OnClickReinforce listener.
        reinforceButton.SetActive(type == 0);
        if (type == 0)
        {
            UIController.instance.MakeEventDelegate(button.onClick, this, "OnClickReinforce");
        }

        if(type == 1)
        {
            // Active rows move the level label to 10 units inside the window's right edge: a
            // 600-wide window gives x 290.
            levelLabel.transform.localPosition = new Vector3(window.width / 2 - 10, 15);
            lineSprite.width = 480;
            descLabel.width = 480;
        }

        Refresh();
    }

    /// <summary>
    /// Adds another listener to the same onClick list; any earlier listeners stay.
    /// </summary>
    public void AddEvent(MonoBehaviour target, string methodName)
    {
        UIController.instance.MakeEventDelegate(button.onClick, target, methodName);
    }

    public void Refresh()
    {
        if (skillType == 0)
        {
            skillLevel = ProgressGlobalData.instance.FindHeroPacket(characterID).FindPassive(skillIndex).level;
            RefreshPassive(skillLevel);
        }
        else if (skillType == 1)
        {
            skillLevel = ProgressGlobalData.instance.oopartsManager.GetHerosSkillLevel();
            RefreshActive(skillLevel);
        }
    }

    /// <summary>
    /// Unparenting takes effect at once, while Destroy is deferred to the end of the frame, so the
    /// old parent stops listing this row right away.
    /// </summary>
    public void Remove()
    {
        transform.parent = null;
        Destroy(gameObject);
    }

    void RefreshPassive(int level)
    {
        xmlProgressHeroPassiveSkills skill = ProgressGlobalData.instance.FindPassiveSKill(skillIndex);

        skillIcon.spriteName = skill.icon_name;
        nameLabel.text = skill.name;
        levelLabel.text = level.ToString();

        // Puts levelSprite left of the level label with a 5-unit gap: label x 200 and width 20,
        // with a 24-wide sprite, gives x 163.
        levelSprite.transform.localPosition = new Vector3(levelLabel.transform.localPosition.x - (levelLabel.width + 5) - (levelSprite.width / 2), levelLabel.transform.localPosition.y - 2);

        costSprite.spriteName = ProgressManager.instance.GetResourceIconName(skill.buy_cost_type);
        // Free aspect lets MakePixelPerfect restore the native size. BasedOnWidth then scales the
        // height with the fixed 30 width.
        costSprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        costSprite.MakePixelPerfect();
        costSprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
        costSprite.width = 30;

        if (level > 0)
        {
            if (level >= skill.max_level)
            {
                buttonType = ButtonType.max;
                
                costSprite.gameObject.SetActive(false);
                costLabel.gameObject.SetActive(false);

                buttonLabel.text = "Max";
                buttonLabel.transform.localPosition = Vector3.zero;
                // Clamps the level used for the description, so level 12 with max_level 10 shows
                // the level-10 value.
                level = skill.max_level;
            }
            else
            {
                buttonType = ButtonType.upgrade;

                buttonLabel.text = ProgressStringSet.instance.GetString(273);
                string tempStr = GetUpgradeCost(skill.upgrade_cost, skill.upgrade_cost_fumula).ToString();

                // Short costs are shown as-is and longer ones go through NumberConverter: 9999
                // stays "9999", while 12345 is converted.
                if (tempStr.Length > 4)
                {
                    costLabel.text = NumberConverter.Convert(GetUpgradeCost(skill.upgrade_cost, skill.upgrade_cost_fumula));
                }
                else
                {
                    costLabel.text = tempStr;
                }
            }

            // A linear growth rule: first_value 5, upgrade_value 2 and level 3 give 5 + 2 × 2 = 9.
            double value = skill.first_value + (skill.upgrade_value * (level - 1));
            descLabel.text = string.Format(skill.desc, value);
        }
        else
        {
            buttonType = ButtonType.buy;

            buttonLabel.text = ProgressStringSet.instance.GetString(65);

            string tempStr = skill.buy_cost.ToString();
            if (tempStr.Length > 4)
            {
                costLabel.text = NumberConverter.Convert(skill.buy_cost);
            }
            else
            {
                costLabel.text = tempStr;
            }

            // An unbought skill shows its level-1 value inside the text of string 174.
            descLabel.text = string.Format(ProgressStringSet.instance.GetString(174), string.Format(skill.desc, skill.first_value));
        }

        ButtonRefresh();
    }

    /// <summary>
    /// Only passive rows in the buy or upgrade state with a non-Cash cost are restyled here. Cost
    /// types other than Gold, Cube or Nyanco leave isActive true.
    /// </summary>
    public void ButtonRefresh()
    {
        if (skillType == 0)
        {
            if (buttonType == ButtonType.upgrade)
            {
                xmlProgressHeroPassiveSkills skill = ProgressGlobalData.instance.FindPassiveSKill(skillIndex);

                if (skill.buy_cost_type != (int)ProgressPrizeType.Cash)
                {
                    bool isActive = true;

                    if (skill.buy_cost_type == (int)ProgressPrizeType.Gold)
                    {
                        isActive = ProgressGlobalData.instance.curHasGold >= GetUpgradeCost(skill.upgrade_cost, skill.upgrade_cost_fumula);
                    }
                    else if (skill.buy_cost_type == (int)ProgressPrizeType.Cube)
                    {
                        isActive = ProgressGlobalData.instance.curHasCube >= GetUpgradeCost(skill.upgrade_cost, skill.upgrade_cost_fumula);
                    }
                    else if (skill.buy_cost_type == (int)ProgressPrizeType.Nyanco)
                    {
                        isActive = ProgressGlobalData.instance.curHasNyanco >= GetUpgradeCost(skill.upgrade_cost, skill.upgrade_cost_fumula);
                    }

                    // Strips or appends the "_gray" suffix on the sprite name that RefreshPassive
                    // set from the cost type.
                    costSprite.spriteName = (isActive == true ? costSprite.spriteName.Replace("_gray", string.Empty) : string.Format("{0}_gray", costSprite.spriteName));
                    button.isEnabled = isActive;

                    buttonLabel.effectColor = (isActive == true ? originalColor : Color.gray);
                    buttonBgSprite.color = (isActive == true ? originalColor : Color.gray);
                }
            }
            else if (buttonType == ButtonType.buy)
            {
                xmlProgressHeroPassiveSkills skill = ProgressGlobalData.instance.FindPassiveSKill(skillIndex);

                if (skill.buy_cost_type != (int)ProgressPrizeType.Cash)
                {
                    bool isActive = true;

                    if (skill.buy_cost_type == (int)ProgressPrizeType.Gold)
                    {
                        isActive = ProgressGlobalData.instance.curHasGold >= skill.buy_cost;
                    }
                    else if (skill.buy_cost_type == (int)ProgressPrizeType.Cube)
                    {
                        isActive = ProgressGlobalData.instance.curHasCube >= skill.buy_cost;
                    }
                    else if (skill.buy_cost_type == (int)ProgressPrizeType.Nyanco)
                    {
                        isActive = ProgressGlobalData.instance.curHasNyanco >= skill.buy_cost;
                    }

                    // The buy branch rebuilds the sprite name from the cost type instead of
                    // editing the current one.
                    costSprite.spriteName = (isActive == true ? ProgressManager.instance.GetResourceIconName(skill.buy_cost_type) : string.Format("{0}_gray", ProgressManager.instance.GetResourceIconName(skill.buy_cost_type)));
                    button.isEnabled = isActive;

                    buttonLabel.effectColor = (isActive == true ? originalColor : Color.gray);
                    buttonBgSprite.color = (isActive == true ? originalColor : Color.gray);
                }
            }
        }
    }

    void RefreshActive(int level)
    {
        xmlProgressHeroSkills skill = ProgressGlobalData.instance.FindHeroSkill(skillIndex);

        skillIcon.spriteName = skill.icon_name;
        nameLabel.text = skill.name;
        levelLabel.text = level.ToString();

        levelSprite.transform.localPosition = new Vector3(levelLabel.transform.localPosition.x - (levelLabel.width + 5) - (levelSprite.width / 2), levelLabel.transform.localPosition.y - 2);

        // Both values grow linearly from level 1: main_value 100, curve 10 and level 4 give 130.
        double main_value = skill.main_value + (skill.value_curve_main * (level - 1));
        double sub_value = skill.sub_value + (skill.value_curve_sub * (level - 1));

        descLabel.text = string.Format(skill.desc, main_value);

        // The second line appears only when sub_value is positive and uses at most two decimals:
        // 1.5 prints "1.5" and 2 prints "2".
        if (sub_value > 0)
        {
            descLabel.text += System.Environment.NewLine + string.Format(skill.sub_desc, sub_value.ToString("0.##"));
        }
    }

    /// <summary>
    /// Cash costs go through a confirm popup; every other currency is spent directly, with cost
    /// type and amount.
    /// </summary>
    public void OnClickReinforce()
    {
        if (buttonType == ButtonType.buy)
        {
            xmlProgressHeroPassiveSkills skill = ProgressGlobalData.instance.FindPassiveSKill(skillIndex);

            if (skill.buy_cost_type == (int)ProgressPrizeType.Cash)
            {
                ProgressManager.instance.OpenBuyPopup(ProgressPrizeType.PassiveSkill, skillIndex, skill.buy_cost);
            }
            else
            {
                ProgressManager.instance.BuyItem(ProgressPrizeType.PassiveSkill, skillIndex, skill.buy_cost_type, skill.buy_cost);
            }
        }
        else if (buttonType == ButtonType.upgrade)
        {
            xmlProgressHeroPassiveSkills skill = ProgressGlobalData.instance.FindPassiveSKill(skillIndex);

            if (skill.buy_cost_type == (int)ProgressPrizeType.Cash)
            {
                ProgressManager.instance.OpenLevelUpPopup(ProgressPrizeType.PassiveSkill, skillIndex, GetUpgradeCost(skill.upgrade_cost, skill.upgrade_cost_fumula));
            }
            else
            {
                ProgressManager.instance.LevelUpItem(ProgressPrizeType.PassiveSkill, skillIndex, skill.buy_cost_type, GetUpgradeCost(skill.upgrade_cost, skill.upgrade_cost_fumula));
            }
        }
    }

    /// <summary>
    /// Passes the base cost, formula id, cached skillLevel and the fixed factor 2.5 to
    /// ProgressFomulaManager.
    /// </summary>
    double GetUpgradeCost(double upgrade_cost, int fumula)
    {
        return ProgressFomulaManager.calculateFomulaValue(upgrade_cost, fumula, skillLevel, 2.5f);
    }
}
