/*
 * Drives one hero's row in the level-up list. InitData sets the portrait, class icon and fixed
 * labels, then calls Refresh and RefreshButton. Refresh shows HP, attack, level and level-up cost,
 * and RefreshButton enables the level-up button from gold, tutorial page and hero id. Both read
 * the hero packet's curHP and set isDead, which swaps the row between the level-up group and the
 * revival group. Update repeats RefreshButton every half second and applies a layout while
 * isUpdated is false. Revival goes through a popup whose buttons call Rivival or GoShop by method
 * name.
 */
using UnityEngine;

public class ProgressUnitLevelUpBox : MonoBehaviour 
{
    /// <summary>
    /// Set by InitData. The values 0 to 3 choose the portrait, class icon, name string and hero
    /// packet.
    /// </summary>
    public int CharacterID;

    public GameObject groupLevelUP;
    public GameObject groupRivival;
    public GameObject ripSprite;
    public UILabel labelRivivalName;
    public UILabel labelRivivalCost;
    public UIButton buttonLevelUp;
    public UILabel labelLevelUp;
    public UILabel labelLevelUpGold;
    public UILabel labelCurrentHp;
    public UILabel labelCurrentAtk;
    public UISprite lvSprite;
    public UILabel labelCurrentLevel;
    public UISprite spriteUnitPic;
    public UILabel labelName;
    public UISprite spriteClassIcon;
    public UIButton iconButton;
    public Color bgColor;

    public UISprite buttonBgSprite;
    public UISprite resourceIconSprite;
    public UISprite crystalIconSprite;

    public UILabel labelDetailView;
    public UILabel labelSkillManager;
    public UILabel labelRivival;

    public UISprite lineSprite;
    public GameObject skillUpButtonObj;
    public GameObject levelObj;
    public GameObject atkObj;
    public GameObject hpObj;


    /// <summary>
    /// The cost compared against current gold in RefreshButton. Refresh forces it to 0 for hero 0
    /// before tutorial page 4.
    /// </summary>
    double mNeedLvGold;

    /// <summary>
    /// Once true, Update stops applying a layout. Only SetTutorial sets it, so the non-tutorial
    /// layout is applied again on every frame while it stays false.
    /// </summary>
    public bool isUpdated;

    /// <summary>
    /// The setter runs its side effects on every assignment, even when the value is unchanged. True
    /// shows the revival group, greys the icon button and wraps the name in a format string. False
    /// restores the level-up group, white icon and plain name.
    /// </summary>
    public bool isDead
    {
        get
        {
            return mIsDead;
        }
        set
        {
            mIsDead = value;
            if (value)
            {
                groupRivival.SetActive(true);
                groupLevelUP.SetActive(false);
                iconButton.defaultColor = UIController.instance.MakeColor(88, 88, 88, 255);

                // Hero 2 uses format string 234; every other hero uses 233.
                if (CharacterID == 2)
                {
                    labelName.text = string.Format(ProgressStringSet.instance.GetString(234), ProgressStringSet.instance.GetString(CharacterID));
                }
                else
                {
                    labelName.text = string.Format(ProgressStringSet.instance.GetString(233), ProgressStringSet.instance.GetString(CharacterID));
                }
                labelName.color = UIController.instance.MakeColor(216, 252, 255, 255);                
            }
            else
            {
                groupRivival.SetActive(false);
                groupLevelUP.SetActive(true);
                iconButton.defaultColor = Color.white;

                labelName.text = ProgressStringSet.instance.GetString(CharacterID);
                labelName.color = Color.white;
            }


            // The grave marker follows the dead state in both branches.
            ripSprite.SetActive(value);
        }
    }
    bool mIsDead;

    /// <summary>
    /// Seconds left until the next RefreshButton poll.
    /// </summary>
    float goldUpdateDelay = 0.5f;

    void Start()
    {
            
    }

    void Update()
    {
        // Unscaled time keeps the poll running even when Time.timeScale is 0.
        goldUpdateDelay -= Time.unscaledDeltaTime;

        if (goldUpdateDelay <= 0)
        {
            RefreshButton();
            // Resets to 0.5 instead of adding, so any overshoot is dropped: a frame that ends at
            // -0.03 still starts the next wait at 0.5.
            goldUpdateDelay = 0.5f;
        }

        if (false == isUpdated)
        {
            if(ProgressManager.instance.isTutorial)
            {
                SetTutorial();
            }
            else
            {
                lineSprite.width = 370;
                skillUpButtonObj.SetActive(true);

                levelObj.transform.localPosition = new Vector3(0, -2, 0);
                atkObj.transform.localPosition = new Vector3(-215, -20, 0);
                hpObj.transform.localPosition = new Vector3(-30, -20, 0);
            }
        }
    }

    /// <summary>
    /// The tutorial layout widens the line to 440, hides the skill-up button and shifts the level
    /// and HP blocks. Setting isUpdated makes Update apply it only once.
    /// </summary>
    void SetTutorial()
    {
        lineSprite.width = 440;
        skillUpButtonObj.SetActive(false);

        levelObj.transform.localPosition = new Vector3(75, -2, 0);
        atkObj.transform.localPosition = new Vector3(-215, -20, 0);
        hpObj.transform.localPosition = new Vector3(20, -20, 0);

        isUpdated = true;
    }

    public void OnClickLvUp()
    {
        // On tutorial page 4, clicks from any hero other than 0 are ignored.
        if (true == ProgressManager.instance.isTutorial && ProgressManager.instance.tutorialPage == 4)
        {
            if(CharacterID != 0)
            {
                return;
            }
        }

        ProgressManager.instance.ClickLevelUP(CharacterID, true);
    }

    public void OnClickRivival()
    {
        // While ProgressManager reports a resurrection in progress, the click does nothing.
        if(ProgressManager.instance.isResurrection == true)
        {
            return;
        }


        OpenRivivalPopup();
    }

    void OpenRivivalPopup()
    {
        // Before any ascension, in dungeon 0, revival is refused with a toast up to stage 10:
        // stage 10 is blocked and stage 11 opens the popup.
        if (ProgressGlobalData.instance.playingInfomation.countAcending == 0 && ProgressGlobalData.instance.playInfo_CoreDungeon.currentDungeonIndex == 0 && ProgressGlobalData.instance.playInfo_CoreDungeon.currentDungeonStage <= 10)
        {
            ProgressManager.instance.ShowToastMessage("復活は10ステージ以後できます。", ProgressToastMessageType.Green);
            return;
        }

        // With enough cash, a confirm popup shows the hero name and rivivalCash and calls
        // "Rivival". Otherwise a shortage popup calls "GoShop".
        if (ProgressGlobalData.instance.curHasCash >= ProgressGlobalData.instance.rivivalCash)
        {
            ProgressPopupManager.instance.OpenPopup(ProgressStringSet.instance.GetString(238), 
                string.Format(ProgressStringSet.instance.GetString(237), ProgressStringSet.instance.GetString(CharacterID), ProgressGlobalData.instance.rivivalCash),
                this, ProgressStringSet.instance.GetString(235), "Rivival", null, ProgressStringSet.instance.GetString(236), string.Empty, true);
        }
        else
        {
            ProgressPopupManager.instance.OpenPopup(ProgressStringSet.instance.GetString(175), ProgressStringSet.instance.GetString(176),
                this, ProgressStringSet.instance.GetString(235), "GoShop", null, ProgressStringSet.instance.GetString(236), string.Empty, true);
        }
    }

    /// <summary>
    /// Called by name from the confirm popup. Cash is deducted only after ClickRevival returns
    /// true; a false result shows toast 239 and changes nothing.
    /// </summary>
    void Rivival()
    {
        if (ProgressManager.instance.ClickRevival(CharacterID))
        {
            isDead = false;
            ProgressGlobalData.instance.ChangeCash(-ProgressGlobalData.instance.rivivalCash);
            RefreshButton();
        }
        else
        {
            ProgressManager.instance.ShowToastMessage(ProgressStringSet.instance.GetString(239), ProgressToastMessageType.Green);
        }
    }

    void GoShop()
    {
        ProgressManager.instance.GoShop();
    }

    /// <summary>
    /// CharacterID is assigned first because GetSpriteName and GetSpriteClassName both read it.
    /// </summary>
    public void InitData(int id, double currentHp, double currentAtk, double currentLevel, double needLvGold)
    {
        CharacterID = id;

        spriteUnitPic.spriteName = GetSpriteName();
        spriteUnitPic.MakePixelPerfect();

        labelLevelUp.text = ProgressStringSet.instance.GetString(62);

        spriteClassIcon.spriteName = GetSpriteClassName();

        // Free aspect lets MakePixelPerfect restore the native width and height. BasedOnWidth then
        // makes the width change below scale the height with it.
        crystalIconSprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        crystalIconSprite.MakePixelPerfect();
        crystalIconSprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;

        // The crystal icon is 80% of the coin icon's current width, e.g. 40 gives 32.
        crystalIconSprite.width = (int)(resourceIconSprite.width * 0.8);

        labelDetailView.text = ProgressStringSet.instance.GetString(289);
        labelSkillManager.text = ProgressStringSet.instance.GetString(61);
        labelRivival.text = ProgressStringSet.instance.GetString(252);

        Refresh(currentHp, currentAtk, currentLevel, needLvGold);
        RefreshButton();
    }

    /// <summary>
    /// Binds the icon button's click to target's method, passing CharacterID. A null target leaves
    /// the button unbound.
    /// </summary>
    public void SetButtonEvent(MonoBehaviour target, string buttonMethod)
    {
        if (target == null)
            return;

        UIController.instance.MakeEventDelegate(iconButton, target, buttonMethod, CharacterID);
    }

    public void Refresh(double currentHp, double currentAtk, double currentLevel, double needLvGold)
    {
        // Only during the tutorial, before page 4 and for hero 0, is the shown and compared cost
        // 0; otherwise needLvGold is used.
        if (false == (ProgressManager.instance.isTutorial && (ProgressManager.instance.tutorialPage < 4 && CharacterID == 0)))
        {
            mNeedLvGold = needLvGold;
        }
        else
        {
            mNeedLvGold = 0;
        }

        // Death comes from the hero packet's curHP, not from the currentHp argument.
        if (ProgressGlobalData.instance.FindHeroPacket(CharacterID).curHP <= 0)
        {
            isDead = true;
        }
        else
        {
            isDead = false;
        }

        labelCurrentHp.text = NumberConverter.Convert(currentHp);
        labelCurrentAtk.text = NumberConverter.Convert(currentAtk);
        labelCurrentLevel.text = string.Format("{0}", currentLevel);
        labelLevelUpGold.text = NumberConverter.Convert(mNeedLvGold);
        labelRivivalCost.text = NumberConverter.Convert(ProgressGlobalData.instance.rivivalCash);

        // Puts lvSprite left of the level label with a 5-unit gap. With the label at x 100 and
        // width 30, sPos is 65, and a 20-wide sprite is centred at 55.
        float xPos = labelCurrentLevel.width + 5;
        float sPos = (labelCurrentLevel.transform.localPosition.x - xPos);

        lvSprite.transform.localPosition = new Vector3(sPos - (lvSprite.width / 2), labelCurrentLevel.transform.localPosition.y - 2);
    }

    public void RefreshButton()
    {
        if (ProgressGlobalData.instance.FindHeroPacket(CharacterID).curHP <= 0)
        {
            isDead = true;
        }
        else
        {
            isDead = false;
        }


        // Through tutorial page 4, only hero 0's button is enabled, whatever the gold amount.
        if (ProgressManager.instance.isTutorial && ProgressManager.instance.tutorialPage <= 4)
        {
            bool isActive = false;

            if (CharacterID == 0)
            {
                isActive = true;
            }
            else
            {
                isActive = false;
            }

            buttonLevelUp.isEnabled = isActive;

            buttonBgSprite.color = (isActive == true ? bgColor : Color.gray);
            labelLevelUp.effectColor = (isActive == true ? bgColor : UIController.instance.MakeColor(112, 115, 116, 255));

            resourceIconSprite.spriteName = (isActive == true ? "Img_UI_Resource_Coin" : "Img_UI_Resource_Coin_gray");

            resourceIconSprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            resourceIconSprite.MakePixelPerfect();
            resourceIconSprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;

            // MakePixelPerfect resets the native size first, so the 80% scaling does not compound
            // over repeated refreshes.
            resourceIconSprite.width = (int)(resourceIconSprite.width * 0.8f);
        }
        else
        {
            // A dead hero's level-up controls are left as they were; the revival group is shown in
            // their place.
            if (isDead == false)
            {
                // Enabled when gold equals or exceeds the cost: 500 gold against a cost of 500
                // enables it.
                bool isActive = (ProgressGlobalData.instance.curHasGold >= mNeedLvGold ? true : false);

                buttonLevelUp.isEnabled = isActive;

                buttonBgSprite.color = (isActive == true ? bgColor : Color.gray);
                labelLevelUp.effectColor = (isActive == true ? bgColor : UIController.instance.MakeColor(112, 115, 116, 255));

                resourceIconSprite.spriteName = (isActive == true ? "Img_UI_Resource_Coin" : "Img_UI_Resource_Coin_gray");

                resourceIconSprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
                resourceIconSprite.MakePixelPerfect();
                resourceIconSprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;

                resourceIconSprite.width = (int)(resourceIconSprite.width * 0.8f);
            }
        }
    }

    public void SetButtonEnable(bool isEnabled)
    {
        buttonLevelUp.isEnabled = isEnabled;
    }

    string GetSpriteName()
    {
        return string.Format("Img_UI_MainChar{0:00}", CharacterID + 1);
    }

    string GetSpriteClassName()
    {
        string className = string.Empty;
        if (CharacterID == 0)
            className = "Swordman";
        else if (CharacterID == 1)
            className = "Spearman";
        else if (CharacterID == 2)
            className = "Archer";
        else if (CharacterID == 3)
            className = "Magician";

        // Ids 0 to 3 map to class names, so CharacterID 2 gives "Img_UI_Class_ArcherClass01".
        return string.Format("Img_UI_Class_{0}Class01", className);
    }

    /// <summary>
    /// Opens the skill popup by prefab name and hands it this hero's id. On close the popup calls
    /// OnCloseUnitSkillPopup by name.
    /// </summary>
    public void OnClickSillManage()
    {
        ProgressNonButtonPopup popup = ProgressPopupManager.instance.OpenPopup("Progress Skill Manage Popup", string.Empty, string.Empty,
            this, ProgressStringSet.instance.GetString(150), "OnCloseUnitSkillPopup", true);

        popup.GetComponent<UnitSkillManagerPopup>().Set(CharacterID);
    }

    /// <summary>
    /// Refreshes hero state once the popup closes, so changes made there show in the list.
    /// </summary>
    void OnCloseUnitSkillPopup()
    {
        ProgressManager.instance.UIRefreshHeroState();
    }
}
