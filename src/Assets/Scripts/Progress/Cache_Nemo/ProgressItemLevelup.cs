/*
 * Shows one equipment-upgrade row for a hero in one of three modes, picked by boxType in Init:
 * regular enhancement paid in gold (1), premium enhancement paid in cash (2) and crafting (3).
 * Init sets the hero, equipment type and mode, turns on the matching frame, fills the fixed labels
 * and then calls Refresh. Refresh reads the hero's armor or weapon list and premium levels from
 * ProgressGlobalData, fills the stat labels and ends with RefreshButton, which sets prices and
 * button states. Refresh also stores thisIndex and thisLevel, which GetPrice, GetPriceMultiple and
 * OnClickLevelup read later, so Init must run before any of them. Clicks go to OnClickLevelup,
 * which sends a level-up to ProgressManager or opens a purchase, shop or crafting popup.
 */
using UnityEngine;
using System;

public class ProgressItemLevelup : MonoBehaviour {


    public GameObject premiumFrame;
    public GameObject produceFrame;
    public GameObject normalFrame;

    public UILabel nameLabel;       // 정예 이름
    public UILabel abillLabel;      // 강화 스텟
    public UILabel numberLabel;     // 퍼센트.
    public GameObject abillTable;

    public UISprite premiumIconSprite;

    public UILabel descLabel;       // 제작 대기 아이템

    public UIButton button;         // 강화 버튼
    public UISprite buttonBgSprite;
    public UILabel levelUpLabel;    // 강화 라벨
    public UISprite upgradeSprite;  // 골드 스프라이트
    public UILabel upgradeGoldLabel; // 골드 라벨
    public UILabel levelLabel;      // 레벨 1
    public UISprite makeIconPrite;

    /// <summary>
    /// In mode 1, Refresh sets these to the index and level of the last armor or weapon entry whose
    /// level is above 0. If no entry has a level above 0, they keep their earlier values, which
    /// start at 0. The price methods and OnClickLevelup read them.
    /// </summary>
    public int thisIndex;
    public int thisLevel;

    public UILabel levelUpMultiLabel;       // 10강
    public UIButton levelUpMultiButton;     // 10강 버튼
    public UISprite levelUpMultiBgSprite;
    public UILabel levelUpMultiGoldLabel;
    public UISprite levelUpMultiGoldSprite;

    /// <summary>
    /// 일반 프레임 ( 핵,각 )
    /// </summary>
    public UILabel baseStatLabel;
    public UILabel totalStatLabel;
    public UILabel baseLabel;
    public UILabel totalLabel;

    public UILabel normalDescLabel;

    public UISprite characterBgSprite;

    /// <summary>
    /// Background and outline colors for the single and ten-times buttons when the player can
    /// afford them. Unaffordable buttons use gray instead.
    /// </summary>
    public Color bgColor;
    public Color bgColor2;


    private ProgressEquipType equipmentType;        // 팔, 다리
    private int boxType;                            // 1 : 일반강화 , 2 : 정예강화 , 3 : 제작
    public int job { get; set; }
    public bool isOpened { get; set; }              // 개방
    /// <summary>
    /// Set only by Refresh in mode 1. It is false once the row reaches its cap, and RefreshButton
    /// then leaves the button enable states and colors as Refresh set them.
    /// </summary>
    bool mIsUpgrade;
    public bool isUpgrade { get { return mIsUpgrade; } set { mIsUpgrade = value; } }                   // 강화

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// Call this first. It stores the hero id, equipment type and mode that Refresh, RefreshButton
    /// and the price methods all branch on. Each branch turns on one frame and hides the others
    /// before calling Refresh. Values of _boxType other than 1, 2 and 3 leave the frames untouched
    /// and skip Refresh.
    /// </summary>
    public void Init(int playerID, ProgressEquipType type, int _boxType)
    {
        equipmentType = type;
        job = playerID;
        boxType = _boxType;

        if (_boxType == 1)
        {
            premiumFrame.SetActive(false);
            produceFrame.SetActive(false);
            normalFrame.SetActive(true);

            normalDescLabel.text = ProgressStringSet.instance.GetString(365);

            if (type == ProgressEquipType.Armor)
            {
                nameLabel.text = ProgressStringSet.instance.GetString(361);
                baseLabel.text = ProgressStringSet.instance.GetString(379);
                totalLabel.text = ProgressStringSet.instance.GetString(380);
            }
            else
            {
                nameLabel.text = ProgressStringSet.instance.GetString(360);       // 무기
                baseLabel.text = ProgressStringSet.instance.GetString(363);
                totalLabel.text = ProgressStringSet.instance.GetString(364);
            }
            levelUpLabel.text = ProgressStringSet.instance.GetString(362);        // 강화
            // The ten-times button reuses the single enhancement string with "X10" appended, so
            // both buttons follow the same localized word.
            levelUpMultiLabel.text = ProgressStringSet.instance.GetString(362) + "X10";

            SetCharacterBgSprite();
            // Fixed local positions for the regular layout, where the ability table is hidden.
            button.transform.localPosition = new Vector3(265f, 48f);
            nameLabel.transform.localPosition = new Vector3(-125f, 65f);
            abillTable.SetActive(false);

            Refresh();
        }

        else if (_boxType == 2)
        {
            premiumFrame.SetActive(true);
            produceFrame.SetActive(false);
            normalFrame.SetActive(false);

            // Premium upgrades cost cash, so the cost icon is swapped from the coin before the
            // first Refresh.
            upgradeSprite.spriteName = "Img_UI_Resource_Cash";
            upgradeSprite.MakePixelPerfect();


            Refresh();
        }
        else if (_boxType == 3)
        {
            premiumFrame.SetActive(false);
            produceFrame.SetActive(true);
            normalFrame.SetActive(false);

            nameLabel.text = ProgressStringSet.instance.GetString(366);
            descLabel.text = ProgressStringSet.instance.GetString(387);
            levelUpLabel.text = ProgressStringSet.instance.GetString(381);
            // Crafting hides the cost icon and amount, so the label is centered on the button.
            levelUpLabel.alignment = NGUIText.Alignment.Center;
            levelUpLabel.pivot = UIWidget.Pivot.Center;
            levelUpLabel.transform.localPosition = Vector3.zero;
            upgradeGoldLabel.gameObject.SetActive(false);
            upgradeSprite.gameObject.SetActive(false);
            abillTable.SetActive(false);


            Refresh();
        }
    }


    /// <summary>
    /// Rebuilds the row from the current global data for the mode set in Init. In modes 1 and 2 it
    /// ends by calling RefreshButton.
    /// </summary>
    public void Refresh()
    {
        if (boxType == 1)
        {
            // 레벨 찾기
            int level = 0;
            if (equipmentType == ProgressEquipType.Armor)
            {
                // The displayed level is the sum over every entry, while thisIndex and thisLevel
                // track only the last entry with a level above 0. For example, entry levels 7, 7
                // and 3 show 17, and the third entry's index and level are stored.
                for (int i = 0; i < ProgressGlobalData.instance.packetHeroList[job].armorList.Count; ++i)
                {
                    if (ProgressGlobalData.instance.packetHeroList[job].armorList[i].level > 0)
                    {
                        thisIndex = ProgressGlobalData.instance.packetHeroList[job].armorList[i].index;
                        thisLevel = ProgressGlobalData.instance.packetHeroList[job].armorList[i].level;
                    }
                    
                    level += ProgressGlobalData.instance.packetHeroList[job].armorList[i].level;
                }
            }
            else
            {
                for (int i = 0; i < ProgressGlobalData.instance.packetHeroList[job].weaponList.Count; ++i)
                {
                    if (ProgressGlobalData.instance.packetHeroList[job].weaponList[i].level > 0)
                    {
                        thisIndex = ProgressGlobalData.instance.packetHeroList[job].weaponList[i].index;
                        thisLevel = ProgressGlobalData.instance.packetHeroList[job].weaponList[i].level;
                    }
                    
                    level += ProgressGlobalData.instance.packetHeroList[job].weaponList[i].level;
                }
            }

            levelLabel.text = level.ToString();

            int premiumLevel = ProgressGlobalData.instance.GetHero_PremiumEquipLv(job, equipmentType);
            // The premium power is a percentage, so a power of 15 gives a ratio of 1.15.
            double premiumRatio = 1 + (ProgressGlobalData.instance.GetHero_PremiumEquipPower(premiumLevel) * 0.01);

            xmlProgressEquipItems item = ProgressManager.instance.FindEquipItemInfo(equipmentType, thisIndex);

            // Same percentage-to-ratio conversion for the crafting bonus. A power of 0 gives 1,
            // which leaves the total unchanged.
            double makeEquipRatio = 1 + (ProgressGlobalData.instance.GetHero_PremiumMakeEquipPower(job, equipmentType) * 0.01);
            if (item != null)
            {
                if (equipmentType == ProgressEquipType.Armor)
                {
                    // 핵 능력치.
                    double _base = item.hp_ratio;

                    if (thisLevel > 1)
                    {
                        // Each level above 1 adds stepup once. For example, hp_ratio 10, stepup 2
                        // and level 4 give 10 + 2 × 3 = 16.
                        _base = item.hp_ratio + (item.stepup * (thisLevel - 1));
                    }

                    // The base label shows the value before the multipliers, and the total label
                    // shows it after. For example, 16 × 1.15 × 1.0 shows as 18.4%.
                    baseStatLabel.text = string.Format("{0}%", _base);
                    if (premiumLevel > 0)
                    {
                        _base *= premiumRatio;
                    }

                    if (makeEquipRatio > 0)
                    {
                        _base *= makeEquipRatio;
                    }
                    
                    totalStatLabel.text = string.Format("{0}%", _base);
                }
                else
                {
                    double _base = item.atk_ratio;

                    if (thisLevel > 1)
                    {
                        _base = item.atk_ratio + (item.stepup * (thisLevel - 1));
                    }
                    baseStatLabel.text = string.Format("{0}%", _base);
                    if (premiumLevel > 0)
                    {
                        _base *= premiumRatio;
                    }

                    if (makeEquipRatio > 0)
                    {
                        _base *= makeEquipRatio;
                    }
                    
                    totalStatLabel.text = string.Format("{0}%", _base);
                }
            }

            // 만랩일때, 취소하기.

            if (thisIndex == 20 && thisLevel >= 7)
            {
                // 강화하기가 사라지게.
                isUpgrade = false;
                // Item index 20 at level 7 or higher is the last step, because GetPrice would
                // otherwise move on to index 21. Both buttons switch to "Max", their cost icons
                // are hidden and both are disabled.
                levelUpLabel.text = "Max";
                levelUpLabel.pivot = UIWidget.Pivot.Center;
                levelUpLabel.transform.localPosition = Vector3.zero;

                levelUpMultiLabel.text = "Max";
                levelUpMultiLabel.pivot = UIWidget.Pivot.Center;
                levelUpMultiLabel.transform.localPosition = Vector3.zero;

                upgradeSprite.gameObject.SetActive(false);
                upgradeGoldLabel.gameObject.SetActive(false);

                levelUpMultiGoldSprite.gameObject.SetActive(false);
                levelUpMultiGoldLabel.gameObject.SetActive(false);

                button.isEnabled = false;
                levelUpMultiButton.isEnabled = false;
            }
            else
            {
                // Below the cap, RefreshButton decides whether each button is enabled, based on
                // the player's gold.
                isUpgrade = true;
            }

            RefreshButton();
        }
        else if (boxType == 2)
        {
            // 정예강화.
            xmlProgressPremiumLvUP_Equip equip = null;
            if (equipmentType == ProgressEquipType.Armor)
            {
                // Armor uses table entry 4 for every hero, while weapons use the entry keyed by
                // the hero id.
                equip = ProgressGlobalData.instance.dbPremiumLvUP_Equip[4];
            }
            else
            {
                equip = ProgressGlobalData.instance.dbPremiumLvUP_Equip[GetPlayer()];
            }

            int level = ProgressGlobalData.instance.GetHero_PremiumEquipLv(GetPlayer(), equipmentType);

            // Shows a " current/max" string, which the next line also appends to the hero's name.
            // The name comes from a string id offset by the hero id.
            levelLabel.text = string.Format(" {0}/{1}", level, equip.maxlevel);

            nameLabel.text = ProgressStringSet.instance.GetString(GetPlayer() + 27) + levelLabel.text; ;

            if (equipmentType == ProgressEquipType.Armor)
            {
                // Level 0 and higher levels use different description strings, for armor and for
                // weapons alike.
                if (level <= 0)
                {
                    abillLabel.text = ProgressStringSet.instance.GetString(271);
                }
                else
                {
                    abillLabel.text = ProgressStringSet.instance.GetString(33);
                }
            }
            else
            {
                if (level <= 0)
                {
                    abillLabel.text = ProgressStringSet.instance.GetString(270);
                }
                else
                {
                    abillLabel.text = ProgressStringSet.instance.GetString(32);
                }
                
            }

            premiumIconSprite.spriteName = equip.icon_name;

            // Mathf.Max keeps the level at least 1, so a hero at level 0 sees the bonus that the
            // first premium level would give.
            numberLabel.text = string.Format("+{0}%", ProgressGlobalData.instance.GetHero_PremiumEquipPower(Mathf.Max(1, level)));
            // 수치 채워넣기.

            RefreshButton();
        }
        else if (boxType == 3)
        {
            // Unlike Refresh's mode 1 branch, this value is the raw percentage, not 1 plus the
            // fraction. It is shown directly as "+N%".
            double makeEquipRatio = ProgressGlobalData.instance.GetHero_PremiumMakeEquipPower(job, equipmentType);
            // 제작하기
            if (equipmentType == ProgressEquipType.Armor)
            {
                xmlProgressEquipItems equip = ProgressManager.instance.FindEquipItemInfo(equipmentType, ProgressGlobalData.instance.packetHeroList[job].newEquipArmor);
                if (equip != null)
                {
                    // Builds the same "Img_UI_" name as GetEquipIconName, from the crafted item's
                    // prefab name.
                    makeIconPrite.spriteName = string.Format("Img_UI_{0}", equip.prefab_name);
                }


                // The ability table replaces the description only when the bonus is positive.
                // Nothing here switches it back, so a later Refresh with a 0 bonus leaves the
                // table showing.
                if (makeEquipRatio > 0d)
                {
                    if (descLabel.gameObject.activeSelf)
                    {
                        descLabel.gameObject.SetActive(false);
                    }

                    if (!abillTable.activeSelf)
                    {
                        abillTable.SetActive(true);
                    }

                    abillLabel.text = ProgressStringSet.instance.GetString(164);       //  Code : "신비의 갑옷 체력 증가"
                    numberLabel.text = string.Format("+{0}%", makeEquipRatio);
                }
            }
            else
            {
                xmlProgressEquipItems equip = ProgressManager.instance.FindEquipItemInfo(equipmentType, ProgressGlobalData.instance.packetHeroList[job].newEquipWeapon);
                if (equip != null)
                {
                    makeIconPrite.spriteName = string.Format("Img_UI_{0}", equip.prefab_name);
                }

                if (makeEquipRatio > 0d)
                {
                    if (descLabel.gameObject.activeSelf)
                    {
                        descLabel.gameObject.SetActive(false);
                    }

                    if (!abillTable.activeSelf)
                    {
                        abillTable.SetActive(true);
                    }

                    abillLabel.text = ProgressStringSet.instance.GetString(163);
                    numberLabel.text = string.Format("+{0}%", makeEquipRatio);
                }
            }
        }
    }

    /// <summary>
    /// Picks the portrait label sprite for the four listed heroes. Any other job value leaves the
    /// sprite as it is.
    /// </summary>
    private void SetCharacterBgSprite()
    {
        if (job == (int)ProgressPlayerList.NEMO)
        {
            characterBgSprite.spriteName = "Img_UI_MasteryFaceLabel_Nemo";
        }
        else if (job == (int)ProgressPlayerList.TUCKER)
        {
            characterBgSprite.spriteName = "Img_UI_MasteryFaceLabel_Tucker";
        }
        else if (job == (int)ProgressPlayerList.NURI)
        {
            characterBgSprite.spriteName = "Img_UI_MasteryFaceLabel_Nuri";
        }
        else if (job == (int)ProgressPlayerList.ADA)
        {
            characterBgSprite.spriteName = "Img_UI_MasteryFaceLabel_Ada";
        }

    }

    /// <summary>
    /// Destroy only takes effect at the end of the frame, so the row is unparented first and its
    /// old parent stops listing it right away.
    /// </summary>
    public void Remove()
    {
        transform.parent = null;
        Destroy(gameObject);
    }

    /// <summary>
    /// Applies cost text and affordability to the buttons for modes 1 and 2. Mode 3 has nothing to
    /// update here.
    /// </summary>
    public void RefreshButton()
    {
        if (boxType == 1)
        {
            double _price = GetPrice();
            // A price of 0 or below returns early and leaves the labels, buttons and icon size
            // unchanged. This happens when the item is not in the table or the cost factor is
            // exactly 0.
            if (_price <= 0)
            {
                return;
            }

            // During the tutorial before page 10, hero 0 is shown a cost of 0. Its single button
            // is forced on below, and its ten-times button is forced off.
            if (ProgressManager.instance.isTutorial && ProgressManager.instance.tutorialPage < 10 && GetPlayer() == 0)
            {
                upgradeGoldLabel.text = "0";
            }
            else
            {
                upgradeGoldLabel.text = NumberConverter.Convert(_price);
            }

            if (isUpgrade)
            {
                bool _enableLevelup = (ProgressGlobalData.instance.curHasGold >= _price) ? true : false;

                if (ProgressManager.instance.isTutorial && ProgressManager.instance.tutorialPage < 10 && GetPlayer() == 0)
                {
                    _enableLevelup = true;
                }

                button.isEnabled = _enableLevelup;
                buttonBgSprite.color = (_enableLevelup == true) ? bgColor : Color.gray;
                upgradeSprite.spriteName = (_enableLevelup == true) ? "Img_UI_Resource_Coin" : "Img_UI_Resource_Coin_gray";
                levelUpLabel.effectColor = (_enableLevelup == true) ? bgColor : UIController.instance.MakeColor(112, 115, 116, 255);
            

                // 10강이면
                // 가격, 완료가능여부, 


                double _priceMulti = GetPriceMultiple();
                // The ten-times cost is the sum of ten simulated single steps and is checked
                // against gold on its own.
                levelUpMultiGoldLabel.text = NumberConverter.Convert(_priceMulti);

                _enableLevelup = (ProgressGlobalData.instance.curHasGold >= _priceMulti) ? true : false;

                if (ProgressManager.instance.isTutorial && ProgressManager.instance.tutorialPage < 10 && GetPlayer() == 0)
                {
                    _enableLevelup = false;
                }

                levelUpMultiButton.isEnabled = _enableLevelup;
                levelUpMultiBgSprite.color = (_enableLevelup == true) ? bgColor2 : Color.gray;
                levelUpMultiGoldSprite.spriteName = (_enableLevelup == true) ? "Img_UI_Resource_Coin" : "Img_UI_Resource_Coin_gray";
                levelUpMultiLabel.effectColor = (_enableLevelup == true) ? bgColor2 : UIController.instance.MakeColor(129, 155, 160, 255);
            }

            // Sizing the sprite to its native size needs a free aspect ratio. Width-based aspect
            // is then restored so that the 10% wider width also scales the height; for example, a
            // 40-pixel width becomes 44.
            upgradeSprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            upgradeSprite.MakePixelPerfect();
            upgradeSprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
            upgradeSprite.width = (int)(upgradeSprite.width * 1.1f);
        }
        else if (boxType == 2)
        {
            // Premium level 11 or above counts as maxed. Below that, the cash price depends on the
            // current level.
            int level = ProgressGlobalData.instance.GetHero_PremiumEquipLv(GetPlayer(), equipmentType);
            int price = ProgressGlobalData.instance.GetHero_PremiumEquipUpgradePrice(level);

            if (level >= 11)
            {
                levelUpLabel.text = "Max";
                levelUpLabel.pivot = UIWidget.Pivot.Center;
                levelUpLabel.transform.localPosition = Vector3.zero;

                upgradeSprite.gameObject.SetActive(false);
                upgradeGoldLabel.gameObject.SetActive(false);

                button.isEnabled = false;
            }
            else
            {
                upgradeGoldLabel.text = price.ToString();

                button.isEnabled = true;
                // The first premium purchase uses a different button string from later ones.
                if (level == 0)
                {
                    levelUpLabel.text = ProgressStringSet.instance.GetString(272);
                }
                else
                {
                    levelUpLabel.text = ProgressStringSet.instance.GetString(273);
                }
            }

 
        }
    }

    /// <summary>
    /// Works out the gold cost of one regular enhancement from thisIndex and thisLevel. It returns
    /// 0 in modes 2 and 3, and when the item is not in the table.
    /// </summary>
    double GetPrice()
    {
        if (boxType == 2 || boxType == 3)
        {
            return 0.0;
        }

        int thisItemID = thisIndex;
        int thisItemLevel = thisLevel;
        // At level 7 or above, the next step is level 0 of the next item index, which matches the
        // id OnClickLevelup sends.
        if (thisLevel >= 7)
        {
            thisItemID += 1;
            thisItemLevel = 0;
        }

        xmlProgressEquipItems equip = ProgressManager.instance.FindEquipItemInfo(equipmentType, thisItemID);
        double _price = 0.0;
        if (equip != null)
        {
            _price = equip.price_value;
            if (thisItemLevel > 0)
            {
                // The cost grows with the level: a price_value of 100 costs 100 at level 0, 200 at
                // level 1 and 400 at level 3.
                _price = equip.price_value * (thisItemLevel + 1);
            }

            float decrease = 0f;
            if (equipmentType == ProgressEquipType.Armor)
            {
                decrease = ProgressGlobalData.instance.GetHeroInfo(GetPlayer()).GetEquipEnchant_DiscountArmorUPCost();
            }
            else
            {
                decrease = ProgressGlobalData.instance.GetHeroInfo(GetPlayer()).GetEquipEnchant_DiscountWeaponUPCost();
            }

            // The discount is a fraction. For example, 0.2 turns 400 into 320.
            _price = _price - (_price * decrease);


            // The cost factor applies only when it is below 1 and not 0; a factor of 0.9 turns 320
            // into 288. A factor of 1 or more is ignored, and a factor of exactly 0 makes the step
            // free.
            if (ProgressGlobalData.instance.oopartsManager.GetDecreaseEquipCost() < 1.0 && ProgressGlobalData.instance.oopartsManager.GetDecreaseEquipCost() != 0.0)
            {
                _price = _price * ProgressGlobalData.instance.oopartsManager.GetDecreaseEquipCost();
            }
            if (ProgressGlobalData.instance.oopartsManager.GetDecreaseEquipCost() == 0)
            {
                _price = 0.0;
            }
        }

        return _price;
    }

    /// <summary>
    /// Adds up the costs of ten steps in a row, using the same per-step rules as GetPrice and
    /// rolling over to the next item index after level 7. For example, starting at index 5, level
    /// 5: two steps on index 5 (levels 5 and 6), seven on index 6 (levels 0 to 6) and one on index
    /// 7 (level 0). An index with no table entry adds 0, and the loop does not stop at the index 20
    /// cap.
    /// </summary>
    double GetPriceMultiple()
    {
        if (boxType == 2 || boxType == 3)
        {
            return 0.0;
        }

        int thisItemID = thisIndex;
        int thisItemLevel = thisLevel;

        double totalPrice = 0.0;
        for (int i = 0; i < 10; ++i)
        {
            if (thisItemLevel >= 7)
            {
                thisItemID += 1;
                thisItemLevel = 0;
            }

            xmlProgressEquipItems equip = ProgressManager.instance.FindEquipItemInfo(equipmentType, thisItemID);
            double _price = 0.0;
            if (equip != null)
            {
                _price = equip.price_value;
                if (thisItemLevel > 0)
                {
                    _price = equip.price_value * (thisItemLevel + 1);
                }

                float decrease = 0f;
                if (equipmentType == ProgressEquipType.Armor)
                {
                    decrease = ProgressGlobalData.instance.GetHeroInfo(GetPlayer()).GetEquipEnchant_DiscountArmorUPCost();
                }
                else
                {
                    decrease = ProgressGlobalData.instance.GetHeroInfo(GetPlayer()).GetEquipEnchant_DiscountWeaponUPCost();
                }

                _price = _price - (_price * decrease);

                if (ProgressGlobalData.instance.oopartsManager.GetDecreaseEquipCost() < 1.0 && ProgressGlobalData.instance.oopartsManager.GetDecreaseEquipCost() != 0.0)
                {
                    _price = _price * ProgressGlobalData.instance.oopartsManager.GetDecreaseEquipCost();
                }
                if (ProgressGlobalData.instance.oopartsManager.GetDecreaseEquipCost() == 0)
                {
                    _price = 0.0;
                }
            }

            totalPrice += _price;
            // Advances the simulated level as if the step had been bought. The rollover check at
            // the top of the loop runs before the next step is priced.
            ++thisItemLevel; // 강화 1번 한 것처럼.
        }
        return totalPrice;
    }


    /// <summary>
    /// Adds the same "Img_UI_" prefix that Refresh builds inline for item icons.
    /// </summary>
    string GetEquipIconName(string _prefabName)
    {
        return "Img_UI_" + _prefabName;
    }

    public void OnClickIcon()
    {

    }


    /// <summary>
    /// Private, and passed by name to the popup that OnClickLevelup opens when the player lacks
    /// cash.
    /// </summary>
    void GoShop()
    {
        ProgressManager.instance.GoShop();
    }


    /// <summary>
    /// Before tutorial page 10, and also at page 10 itself, this does nothing. Otherwise it runs
    /// ten silent single level-ups and plays sound 4 once at the end.
    /// </summary>
    public void OnClickLevelUpMultiple()
    {
        if (ProgressManager.instance.isTutorial && ProgressManager.instance.tutorialPage <= 10)
        {
            return;
        }

        for (int i = 0; i < 10; ++i)
        {
            OnClickLevelup(false);
        }

        ProgressManager.instance.PlaySound(4);

    }



    /// <summary>
    /// Handles the main button for every mode. Before tutorial page 10, only hero 0 may act.
    /// </summary>
    public void OnClickLevelup(bool _bPlaySound = true)
    {
        if (ProgressManager.instance.tutorialManager.isTutorial && ProgressManager.instance.tutorialManager.tutorialPage < 10 && GetPlayer() != 0)    // nemo 아니면
        {
            return;
        }
        // 일반 강화
        if (boxType == 1)
        {
            double _price = GetPrice();
            int thisItemID = thisIndex;
            // This matches the rollover in GetPrice, so the id sent is the item being priced.
            if (thisLevel >= 7)
            {
                thisItemID += 1;
            }
            ProgressManager.instance.EquipmentLevelUp(GetPlayer(), equipmentType, thisItemID, _price, _bPlaySound);
            
        }
        // 레벨팝업 뜨게 하기.
        else if (boxType == 2)
        {
            int level = ProgressGlobalData.instance.GetHero_PremiumEquipLv(GetPlayer(), equipmentType);
            if (level >= 11)
            {
                // At premium level 11 or above, a toast message is shown and nothing else happens.
                ProgressManager.instance.ShowToastMessage(ProgressStringSet.instance.GetString(274), 0);
                return;
            }
            int price = ProgressGlobalData.instance.GetHero_PremiumEquipUpgradePrice(level);

            if (ProgressGlobalData.instance.curHasCash < price)
            {
                // If the player lacks cash, a popup opens with this component and the name of
                // GoShop, the method that leads to the shop.
                ProgressPopupManager.instance.OpenPopup(ProgressStringSet.instance.GetString(175),
                    ProgressStringSet.instance.GetString(176),
                    this, ProgressStringSet.instance.GetString(235), "GoShop", null,
                    ProgressStringSet.instance.GetString(236), string.Empty, true);
            }
            else
            {
               ProgressNonButtonPopup popup = ProgressPopupManager.instance.OpenPopup("Progress Buy Premium Levelup", "title", "desc",
                                                                                       null, "button name", "method name", null, ProgressStringSet.instance.GetString(149), string.Empty, true);
                double percent = 0d;
                if (equipmentType == ProgressEquipType.Armor)
                {
                    // The equipped ratio is turned into a percentage for the popup. For example,
                    // 1.35 becomes 35.
                    percent = (ProgressGlobalData.instance.FindHeroPacket(GetPlayer()).Calculate_Equiped_HPRatio() - 1d) * 100d;
                }
                else
                {
                    percent = (ProgressGlobalData.instance.FindHeroPacket(GetPlayer()).Calculate_Equiped_AtkRatio() - 1d) * 100d;
                }

                popup.GetComponent<ProgressPremiumLevelupPopup>().initPopup(GetPlayer(), equipmentType, percent);
            }
        }
        else if (boxType == 3)
        {
            // UI 팝업을 띄워준다. 만들기 버튼만 있는.
            MakeEquipmentPopup popup = ProgressPopupManager.instance.OpenPopup("Progress Make Equipment Popup",
                                                                               ProgressStringSet.instance.GetString(366),
                                                                               string.Empty, null, ProgressStringSet.instance.GetString(150), string.Empty, true).GetComponent<MakeEquipmentPopup>();

            // The crafting popup gets the hero and equipment type and handles the crafting itself.
            popup.Init(GetPlayer(), equipmentType);
        }
    }

    /// <summary>
    /// Returns job, the hero id that the lookups, tutorial checks and popups all key on.
    /// </summary>
    int GetPlayer()
    {
        return job;
    }

}
