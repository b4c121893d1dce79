/*
 * Builds and refreshes a scrolling list of boxes under one grid, switching between pages of
 * employee boxes, pet boxes and company skill boxes. ProgressPetMenu.OnPage destroys every box it
 * tracks, fills the grid for the chosen page, then repositions the grid and the scroll view;
 * asking for the same page twice in a row does nothing. Each ProgressPetBox looks up its pet
 * record once in Init, and Refresh lays out a buy, level-up or max state from a level, which the
 * menu reads from the shared packetPet list. Buy, level-up and summon clicks go to
 * ProgressManager, while icon clicks call back into the menu's OpenPetPopup by name.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ProgressPetBox : MonoBehaviour
{
    /// <summary>
    /// Button state chosen by Refresh: buy for a level of zero or less, levelUp for a level below
    /// the record's max_level, and max at or above it. OnClickThis and OnClickSummon branch on this
    /// value.
    /// </summary>
    public enum BoxType
    {
        buy,
        levelUp,
        max,
    }

    public BoxType boxType;
    public UILabel nameLabel;
    public UILabel petDescLabel;
    public UISprite levelTextSprite;
    public UILabel levelLabel;
    public UISprite iconPicSprite;
    public UIButton iconPicButton;
    public UILabel stageLabel;
    public UILabel levelUpButtonLabel;
    public UISprite resourceSprite;
    public UILabel resourceLabel;
    public UILabel summonLabel;
    public Color summonBgColor;
    public UISprite summonBgSprite;

    /// <summary>
    /// Pet index given to Init; RefreshPet matches boxes by it, and clicks pass it to
    /// ProgressManager.
    /// </summary>
    [HideInInspector()]
    public int thisIndex { get; set; }
    /// <summary>
    /// Last level passed to Refresh, kept unclamped even when the display is capped at max_level;
    /// OnClickThis multiplies the level-up price by it.
    /// </summary>
    [HideInInspector()]
    public int thisLevel { get; set; }

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Pet record looked up in Init; Refresh and OnClickThis read its fields directly, so Init must
    /// run before either of them.
    /// </summary>
    xmlProgressPetData db;
    public UISprite windowSprite;
    public GameObject groupSummon;
    public UISprite spriteCenterLine;
    public UILabel labelDetailView;
    public UILabel labelSummon;

    /// <summary>
    /// Sets up the box for one pet. The GameObject is named with the index padded to two digits (7
    /// becomes "07"), the record supplies the name and icon, and when a target is given the icon
    /// button calls methodName on it with the index. Refresh runs last, so the level-dependent
    /// parts are laid out at once.
    /// </summary>
    public void Init(int index, int level, MonoBehaviour target, string methodName)
    {
        name = string.Format("{0:00}", index);
        thisIndex = index;
        thisLevel = level;

        db = ProgressGlobalData.instance.FindPetData(index);

        if(db != null)
        {
            nameLabel.text = db.name;
            iconPicSprite.spriteName = db.icon_name;

            // Image size(Pixel)
            iconPicSprite.MakePixelPerfect();
            // MakePixelPerfect first resets the sprite to its atlas size, so the 0.8 scale always
            // starts from that size and does not compound; for example, 100x90 becomes 80x72.
            iconPicSprite.width = (int)(iconPicSprite.width * 0.8f);
            iconPicSprite.height = (int)(iconPicSprite.height * 0.8f);

            if(target != null)
            {
                UIController.instance.MakeEventDelegate(iconPicButton, target, methodName, thisIndex);
            }
        }

        labelDetailView.text = ProgressStringSet.instance.GetString(289);
        labelSummon.text = ProgressStringSet.instance.GetString(154);

        Refresh(level);
    }

    public void Refresh(int level)
    {
        thisLevel = level;

        // Unowned pets hide the level number and show the stage label, and the description gets
        // the wider 480 width; owned pets use 370 instead.
        if (level <= 0)
        {
            petDescLabel.width = 480;
                        
            levelTextSprite.gameObject.SetActive(false);
            levelLabel.gameObject.SetActive(false);
            stageLabel.gameObject.SetActive(true);
        }
        else
        {
            petDescLabel.width = 370;

            levelTextSprite.gameObject.SetActive(true);
            levelLabel.gameObject.SetActive(true);
            stageLabel.gameObject.SetActive(false);
        }

        // The level is clamped only for the label here; thisLevel keeps the value that was passed
        // in.
        if(level >= db.max_level)
        {
            level = db.max_level;
            levelLabel.text = level.ToString();

            boxType = BoxType.max;
            levelUpButtonLabel.text = "Max";
            levelUpButtonLabel.pivot = UIWidget.Pivot.Center;
            levelUpButtonLabel.alignment = NGUIText.Alignment.Center;
            levelUpButtonLabel.transform.localPosition = Vector3.zero;

            resourceLabel.text = "0";

            resourceSprite.gameObject.SetActive(false);
            resourceLabel.gameObject.SetActive(false);
        }
        else if(level > 0)
        {
            if(summonBgSprite.color == Color.gray)
            {
                summonBgSprite.color = summonBgColor;
            }

            resourceSprite.spriteName = ProgressManager.instance.GetResourceIconName(db.levelup_type);

            // Image size(Pixel)
            resourceSprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            resourceSprite.MakePixelPerfect();
            resourceSprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
            resourceSprite.width = (int)(resourceSprite.width * 0.8f);
            
            // The price grows linearly with level: levelup_price 50 at level 3 costs 150. Text
            // longer than four characters, such as 12000 or 150.5, goes through NumberConverter
            // instead of being shown raw.
            double resourcePrice = db.levelup_price * level;
            string resourceText = resourcePrice.ToString();
            if (resourceText.Length > 4)
            {
                resourceLabel.text = NumberConverter.Convert(resourcePrice);
            }
            else
            {
                resourceLabel.text = resourceText;
            }

            levelLabel.text = level.ToString();

            // Places the level caption sprite left of the level number, 2 units lower. With a
            // label x of 100, a label width of 30 and a sprite width of 40: 100 - (30 + 5) = 65,
            // and the sprite's center lands at 65 - 20 = 45.
            float levelTextWidth = levelLabel.width + 5;
            float levelTextPosX = levelLabel.transform.localPosition.x - levelTextWidth;
            levelTextSprite.transform.localPosition = new Vector3(levelTextPosX - levelTextSprite.width / 2, levelLabel.transform.localPosition.y - 2);

            boxType = BoxType.levelUp;
            levelUpButtonLabel.text = ProgressStringSet.instance.GetString(62);
        }
        else
        {
            resourceSprite.spriteName = ProgressManager.instance.GetResourceIconName(db.price_type);

            // Image size(Pixel)
            resourceSprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            resourceSprite.MakePixelPerfect();
            resourceSprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
            resourceSprite.width = (int)(resourceSprite.width * 0.8f);

            // The buy branch reads price_type and buy_price, while the level-up branch uses
            // levelup_type and levelup_price.
            resourceLabel.text = db.buy_price.ToString();

            boxType = BoxType.buy;
            levelUpButtonLabel.text = ProgressStringSet.instance.GetString(65);

            stageLabel.text = string.Format(ProgressStringSet.instance.GetString(288), db.take_stage);
        }

        // The pet that is currently summoned gets the alternate window frame and a gray summon
        // background; every other pet gets the default frame and the configured color.
        if(ProgressManager.instance.GetSummonCurrentPet(thisIndex) == true)
        {
            windowSprite.spriteName = "Img_UI_WindowFrame07";
            summonBgSprite.color = Color.gray;
        }
        else
        {
            windowSprite.spriteName = "Img_UI_WindowFrame03";
            summonBgSprite.color = summonBgColor;
        }
        
        // The skill value grows by value_curve_main for each level above 1: main_value 10 with a
        // curve of 2 at level 4 gives 10 + 3*2 = 16. Levels of 1 and below, including unowned
        // pets, show the plain main_value.
        int skillIndex = db.passive_type;

        xmlProgressPetSkillData dbPetSkillData = ProgressGlobalData.instance.FindPetSkill(skillIndex);

        double mainValue = dbPetSkillData.main_value;
        if (level > 1)
        {
            mainValue += (level - 1) * dbPetSkillData.value_curve_main;
        }

        // The skill's desc is a format string that takes activatedtime as {0} and the computed
        // value as {1}.
        petDescLabel.text = string.Format(ProgressGlobalData.instance.FindPetSkill(skillIndex).desc
                                            , dbPetSkillData.activatedtime
                                            , mainValue);

        // Matches the description widths set at the top: 480 with the summon group hidden for
        // unowned pets, and 370 with it shown otherwise.
        if(level <= 0)
        {
            spriteCenterLine.width = 480;
            groupSummon.SetActive(false);
        }
        else
        {
            spriteCenterLine.width = 370;
            groupSummon.SetActive(true);
        }
    }

    /// <summary>
    /// Destroy takes effect only at the end of the frame, so the box is unparented first; a grid
    /// Reposition later in the same frame then no longer counts it.
    /// </summary>
    public void Remove()
    {
        transform.parent = null;
        Destroy(gameObject);
    }

    /// <summary>
    /// Pets in the buy state cannot be summoned. Any other pet asks ProgressManager to switch to it
    /// at its stored level.
    /// </summary>
    public void OnClickSummon()
    {
        if (boxType == BoxType.buy)
            return;

        ProgressManager.instance.ChangePet(thisIndex, thisLevel, false);
    }

    /// <summary>
    /// Cash prices open a popup through OpenLevelUpPopup or OpenBuyPopup; any other currency type
    /// is spent directly through LevelUpItem or BuyItem. The level-up cost is levelup_price times
    /// thisLevel, the same figure Refresh shows. In the max state a click does nothing.
    /// </summary>
    public void OnClickThis()
    {
        if (boxType == BoxType.levelUp)
        {
            if(db.levelup_type == (int)ProgressPrizeType.Cash)
            {
                ProgressManager.instance.OpenLevelUpPopup(ProgressPrizeType.Pet, thisIndex, db.levelup_price * thisLevel);
            }
            else
            {
                ProgressManager.instance.LevelUpItem(ProgressPrizeType.Pet, thisIndex, db.levelup_type, db.levelup_price * thisLevel);
            }
        }
        else if (boxType == BoxType.buy)
        {
            if (db.price_type == (int)ProgressPrizeType.Cash)
            {
                ProgressManager.instance.OpenBuyPopup(ProgressPrizeType.Pet, thisIndex, db.buy_price);
            }
            else
            {
                ProgressManager.instance.BuyItem(ProgressPrizeType.Pet, thisIndex, db.price_type, db.buy_price);
            }
        }
    }
}

/// <summary>
/// Owns the boxes placed in petGrid for the current page and tracks them in three lists, so
/// RemoveAll can destroy them all on a page switch.
/// </summary>
public class ProgressPetMenu : MonoBehaviour {

    public UIScrollView petScrollView;
    public UIGrid petGrid;
    public GameObject petBoxPrefab;
    public GameObject skillPrefab;
    public GameObject petPopupPrefab;
    public GameObject employeeBoxPrefab;

    /// <summary>
    /// Owned pet entries with their levels, read from the global data on every access so that
    /// refreshes see the current levels.
    /// </summary>
    private List<ProgressPetPacket> packetPet { get { return ProgressGlobalData.instance.packetPet; } }

    private List<ProgressBestEmployeeBox> emplayeeList = new List<ProgressBestEmployeeBox>();

    private List<ProgressPetBox> petList = new List<ProgressPetBox>();
    private List<ProgressCompaySkill> skillList = new List<ProgressCompaySkill>();
    private bool isInited = false;
    /// <summary>
    /// Starts at -1, so the first OnPage call builds the grid for any page number. After that,
    /// asking for the current page again neither rebuilds nor refreshes it.
    /// </summary>
    private int oldPage = -1;

    void Start()
    {
        Init();
    }

    void Update()
    {
    }

    private void Init()
    {
    }

    /// <summary>
    /// Pages 0, 1 and 2 build employees, pets and skills. Any other number leaves the grid empty
    /// but is still remembered in oldPage.
    /// </summary>
    public void OnPage(int page)
    {
        if (oldPage == page)
            return;

        oldPage = page;

        RemoveAll();

        switch (page)
        {
            case 0:
                OpenBestEmployee();
                break;
            case 1:
                OpenPet();
                break;
            case 2:
                OpenSkill();
                break;
        }

        // Runs after the new children are added, so the grid lays them out and the scroll view
        // returns to the start.
        ResetPosition();
    }

    public void ResetPosition()
    {
        petGrid.Reposition();
        petScrollView.ResetPosition();
    }

    void RemoveAll()
    {
        for (int i = 0; i < petList.Count; i++)
        {
            petList[i].Remove();
        }
        petList.Clear();

        for (int i = 0; i < skillList.Count; i++)
        {
            skillList[i].Remove();
        }
        skillList.Clear();

        for (int i = 0; i < emplayeeList.Count; i++)
        {
            emplayeeList[i].Remove();
        }
        emplayeeList.Clear();
    }

    void OpenBestEmployee()
    {
        // Always builds four employee boxes, with indices 0 to 3, and gives them an empty method
        // name.
        for (int i = 0; i < 4; ++i)
        {
            ProgressBestEmployeeBox box = NGUITools.AddChild(petGrid.gameObject, employeeBoxPrefab).GetComponent<ProgressBestEmployeeBox>();

            box.Init(i, this, string.Empty);
            emplayeeList.Add(box);
        }
    }

    void OpenPet()
    {
        for(int i=0; i<packetPet.Count; ++i)
        {
            ProgressPetBox box = NGUITools.AddChild(petGrid.gameObject, petBoxPrefab).GetComponent<ProgressPetBox>();
            // MakeEventDelegate in the box's Init makes an icon click call OpenPetPopup on this
            // menu with the pet's index.
            box.Init(packetPet[i].index, packetPet[i].level, this, "OpenPetPopup");
            petList.Add(box);
        }
    }

    void OpenSkill()
    {
        for (int i = 0; i < ProgressGlobalData.instance.dbGlobalSkillList.Count; ++i)
        {
            ProgressCompaySkill skill = NGUITools.AddChild(petGrid.gameObject, skillPrefab).GetComponent<ProgressCompaySkill>();
            // Skill levels are read by list position i here, while RefreshCompanySkill reads them
            // at thisIndex - 1. The two agree only while the dbGlobalSkillList index values run 1,
            // 2, 3 and so on in order.
            skill.Set(ProgressGlobalData.instance.dbGlobalSkillList[i].index, ProgressGlobalData.instance.levelGlobalSkills[i]);
            skillList.Add(skill);
        }
    }

    #region Public

    public void Open(int openPage = 0)
    {
        OnPage(openPage);
    }

    /// <summary>
    /// Touches only employee boxes, so the loop does nothing unless page 0 is the page that was
    /// built.
    /// </summary>
    public void RefreshBadge()
    {
        for (int i = 0; i < emplayeeList.Count; ++i)
        {
            emplayeeList[i].Refresh();
        }
    }

    /// <summary>
    /// An index of -1 refreshes every shown pet box from its packet's level; any other value
    /// refreshes only the box with that pet index. Boxes without a matching packet, and indexes
    /// with no box (for example, when another page is shown), are left as they are.
    /// </summary>
    public void RefreshPet(int index)
    {
        // All
        if (index == -1)
        {
            for (int i = 0; i < petList.Count; ++i)
            {
                ProgressPetPacket data = packetPet.Find(
                    delegate (ProgressPetPacket packet)
                    {
                        return packet.index == petList[i].thisIndex;
                    });
                if(data != null)
                    petList[i].Refresh(data.level);
            }
        }
        // Only one
        else
        {
            ProgressPetBox petBox = petList.Find(
                delegate (ProgressPetBox pet)
                {
                    return pet.thisIndex == index;
                });

            ProgressPetPacket data = packetPet.Find(
                    delegate (ProgressPetPacket packet)
                    {
                        return packet.index == index;
                    });

            if(petBox != null && data != null)
                petBox.Refresh(data.level);
        }
    }

    /// <summary>
    /// An index of -1 refreshes every shown skill box; any other value refreshes only the box whose
    /// thisIndex matches. Levels are stored by position, with skill index 1 at position 0, hence
    /// the minus one.
    /// </summary>
    public void RefreshCompanySkill(int index)
    {
        // All
        if (index == -1)
        {
            for (int i = 0; i < skillList.Count; ++i)
            {
                int levelIndex = skillList[i].thisIndex - 1;
                skillList[i].Refresh(ProgressGlobalData.instance.levelGlobalSkills[levelIndex]);
            }
        }
        // Only one
        else
        {
            ProgressCompaySkill skill = skillList.Find(
                delegate (ProgressCompaySkill companySkill)
                {
                    return companySkill.thisIndex == index;
                });

            if (skill != null)
            {
                skill.Refresh(ProgressGlobalData.instance.levelGlobalSkills[(index - 1)]);
            }
        }
    }

    /// <summary>
    /// Called by name from pet icon clicks. It opens the pet popup, then finds the pet's level in
    /// packetPet. A pet with no packet defaults to level 1, and when the index appears more than
    /// once, the last match wins.
    /// </summary>
    void OpenPetPopup(int index)
    {
        ProgressNonButtonPopup popup = ProgressPopupManager.instance.OpenPopup(petPopupPrefab, "", "", null, ProgressStringSet.instance.GetString(150), "", true);

        int level = 1;
        for (int i = 0; i < packetPet.Count; i++)
        {
            if (packetPet[i].index == index)
            {
                level = packetPet[i].level;
            }
        }

        popup.GetComponent<PetPopup>().SetPet(index, level);
    }

    #endregion
}
