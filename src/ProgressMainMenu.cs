/*
 * Drives the main tab bar and slides the menu pages in and out. The static tab IDs index
 * mainTabString and are the page argument of Open, while activePage and inactivePage index the
 * pages list, a separate numbering: CHARACTER shows page 0, EQUIPMENT page 1, OMAMORI, NAKAMA and
 * MAGIC share page 2, OOPARTS page 3, DUNGEON page 4, and AD, ITEM and SHOP share page 5. Init
 * must run before any Open, because it builds panelList and tweenList from pages. Open filters
 * clicks through tutorial gates and calls one Open* method that updates the page indexes and
 * isClosed. It then plays the resource tween, and SetPages animates both pages. OnInactiveFinished
 * later deactivates the page that slid out.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ProgressMainMenu : MonoBehaviour
{

    /// <summary>
    /// Tab IDs. They are the tab order handed to mainTab and the case values in Open and
    /// RefreshAll, not indexes into pages.
    /// </summary>
    public static int DUNGEON= 2;
    public static int OOPARTS = 1;
    public static int OMAMORI = 3;
    public static int QUEST = 4;
    public static int AD = 5;
    public static int CHARACTER = 6;
    public static int EQUIPMENT = 7;
    public static int MAGIC = 8;
    public static int NAKAMA = 9;
    public static int ITEM = 10;
    public static int SHOP = 11;
    public static int REBIRTH = 0;

    public MTab mainTab;
    public string[] mainTabString;
    public ProgressBaseMenu basicMenu;
    public ProgressItemMenu itemMenu;
    public ProgressDungeonMenu dungeonMenu;
    public ProgressOopartsMenu totemMenu;
    public ProgressPetMenu petMenu;
    public ProgressShop shop;
    public GameObject playerInfo;
    public UILabel allDpsLabel;
    public UILabel allHpLabel;

    public UISprite[] classSprite;
    public Transform resourcePosition;
    public TweenPosition resourceTween;

    public GameObject rewardSprite;

    /// <summary>
    /// Set when a tab click closes the page already shown or opens a popup. Open then plays the
    /// resource tween in reverse, and OnResourceFinished clears the flag.
    /// </summary>
    public bool isClosed = false;


    /// <summary>
    /// Pages are indexed 0 to 5 as used by the Open* methods. Init fills panelList and tweenList in
    /// the same order, so one index reaches all three lists.
    /// </summary>
    public List<GameObject> pages = new List<GameObject>();
    private List<UIPanel> panelList = new List<UIPanel>();
    private List<TweenPosition> tweenList = new List<TweenPosition>();

    /// <summary>
    /// Index into pages of the page being shown, or -1 for none. inactivePage is the page sliding
    /// out until OnInactiveFinished hides it and resets it to -1.
    /// </summary>
    public int activePage = -1;
    public int inactivePage = -1;

    /// <summary>
    /// Tab ID of the last click that got past the gates in Open. The shared pages 2 and 5 compare
    /// against it to tell whether the same tab was clicked again.
    /// </summary>
    public int g_currentPage = -1;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Init()
    {
        // Labels are written in place by tab ID before mainTab.Init reads the array, so
        // mainTabString needs at least 12 entries.
        if (ProgressGlobalData.instance.lang == GameLanguege.jp)
        {
            mainTabString[REBIRTH] = "転生";
            mainTabString[DUNGEON] = "ダンジョン";
            mainTabString[OOPARTS] = "魔道具";
            mainTabString[OMAMORI] = "優秀社員証";
            mainTabString[QUEST] = "裏ミッション";
            mainTabString[AD] = "動画で\nクリスタル";
            mainTabString[CHARACTER] = "勇者強化";
            mainTabString[EQUIPMENT] = "武器 装備";
            mainTabString[NAKAMA] = "仲間";
            mainTabString[MAGIC] = "魔法";
            mainTabString[ITEM] = "アイテム";
            mainTabString[SHOP] = "ショップ";
        }
        else if (ProgressGlobalData.instance.lang == GameLanguege.en)
        {
            mainTabString[REBIRTH] = "Reincar-\nnations";
            mainTabString[DUNGEON] = "Dungeons";
            mainTabString[OOPARTS] = "Ooparts";
            mainTabString[OMAMORI] = "Medals";
            mainTabString[QUEST] = "Achivement";
            mainTabString[AD] = "Free\nCrystals";
            mainTabString[CHARACTER] = "Heroes";
            mainTabString[EQUIPMENT] = "Equipment";
            mainTabString[NAKAMA] = "Friends";
            mainTabString[MAGIC] = "Magics";
            mainTabString[ITEM] = "Items";
            mainTabString[SHOP] = "Store";
        }
        else
        {
            mainTabString[REBIRTH] = "회군";
            mainTabString[DUNGEON] = "던전";
            mainTabString[OOPARTS] = "오파츠";
            mainTabString[OMAMORI] = "우수사원";
            mainTabString[QUEST] = "퀘스트";
            mainTabString[AD] = "무료\n크리스탈";
            mainTabString[CHARACTER] = "용사";
            mainTabString[EQUIPMENT] = "장비";
            mainTabString[NAKAMA] = "친구들";
            mainTabString[MAGIC] = "스킬";
            mainTabString[ITEM] = "아이템";
            mainTabString[SHOP] = "상점";
        }

        mainTab.Init(OnMainPage, mainTabString);
        
        basicMenu.Init();

        itemMenu.Init();

        dungeonMenu.Init(0);

        // -1 leaves no tab selected at start.
        mainTab.selectPage = -1;

        mainTab.SetLabelFontSize(20);
        mainTab.SetLabelSize(124, 48);
        mainTab.SetLabelFontPivot(UIWidget.Pivot.Bottom);

        // Tabs are disabled in steps by tutorialPage: CHARACTER while it is below 5, EQUIPMENT
        // below 8, OMAMORI below 12, and the seven tabs in the next block below 13.
        if (ProgressManager.instance.tutorialPage < 5)
            mainTab.SetEnabled(CHARACTER, "Img_UI_TabmenuIcon_Character02", false);

        if (ProgressManager.instance.tutorialPage < 8)
            mainTab.SetEnabled(EQUIPMENT, "Img_UI_TabmenuIcon_Inventory02", false);

        if (ProgressManager.instance.tutorialPage < 12)
            mainTab.SetEnabled(OMAMORI, "Img_UI_TabmenuIcon_Omamori02", false);

        if (ProgressManager.instance.tutorialPage < 13)
        {
            mainTab.SetEnabled(MAGIC, "Img_UI_TabmenuIcon_Magic02", false);
            mainTab.SetEnabled(QUEST, "Img_UI_TabmenuIcon_Quest02", false);
            mainTab.SetEnabled(AD, "Img_UI_TabmenuIcon_FreeDia02", false);
            mainTab.SetEnabled(OOPARTS, "Img_UI_TabmenuIcon_Oparts02", false);
            mainTab.SetEnabled(ITEM, "Img_UI_TabmenuIcon_Item02", false);
            mainTab.SetEnabled(SHOP, "Img_UI_TabmenuIcon_Shop02", false);
            mainTab.SetEnabled(NAKAMA, "Img_UI_TabmenuIcon_Nakama02", false);
        }

        // DUNGEON is also disabled during the first-dungeon tutorial while the latest main stage
        // clear is below 50.
        if (ProgressManager.instance.tutorialManager.isFirstDungeon && ProgressGlobalData.instance.playInfo_CoreDungeon.lastestClearMainStage_Version3 < 50)
            mainTab.SetEnabled(DUNGEON, "Img_UI_TabmenuIcon_Dungeon02", false);

        // For kr and jp only, OOPARTS stays disabled until countAcending is at least 1. Other
        // languages get only the tutorial check above.
        if (ProgressGlobalData.instance.lang == GameLanguege.kr || ProgressGlobalData.instance.lang == GameLanguege.jp)
        {
            if (ProgressGlobalData.instance.playingInfomation.countAcending < 1)
                mainTab.SetEnabled(OOPARTS, "Img_UI_TabmenuIcon_Oparts02", false);
        }
        

        if (ProgressManager.instance.tutorialManager.isReturnTutorial)
            mainTab.SetEnabled(REBIRTH, "Img_UI_TabmenuIcon_Rebirth02", false);

        // Before tutorial page 6, the resource panel and its tween's start point are both placed
        // at y = -346, so the tween starts from where the panel sits.
        if (ProgressManager.instance.tutorialManager.tutorialPage < 6)
        {
            resourcePosition.localPosition = new Vector3(0, -346, 0);
            resourceTween.from = new Vector3(0, -346, 0);
        }

        // Adds a badge sprite at depth 100 on the QUEST tab's frame, 47.6 units above its center,
        // and stores it in the public rewardSprite.
        UISprite sprite = NGUITools.AddSprite(mainTab.GetItem(QUEST).frame.gameObject, ProgressManager.instance.GetAtlas(AtlasType.ui_atlas), "Img_UI_MainIcon_New01", 100);
        sprite.MakePixelPerfect();
        rewardSprite = sprite.gameObject;
        rewardSprite.transform.localPosition = new Vector3(0, 47.6f, 0);

        // Builds panelList and tweenList aligned with pages, so SetPages can use one index for all
        // three.
        for (int i = 0; i < pages.Count; i++)
        {
            panelList.Add(pages[i].GetComponent<UIPanel>());
            tweenList.Add(pages[i].GetComponent<TweenPosition>());
        }
    }

    /// <summary>
    /// Opens a page from code through the same gates as a click. It then sets selectPage, so the
    /// tab shows as selected even if Open reset it to -1 or returned early.
    /// </summary>
    public void OpenPage(int page)
    {
        OnMainPage(page);
        mainTab.selectPage = page;
    }

    /// <summary>
    /// Callback handed to mainTab.Init for tab clicks.
    /// </summary>
    private void OnMainPage(int page)
    {
        Open(page);
    }

    private void Open(int page)
    {
        // Tutorial gates run first, and each one returns before any page state changes. The gates
        // that also set selectPage to -1 undo the tab highlight when the click is not the tab the
        // current step expects; at tutorialPage 8, for example, only EQUIPMENT gets through.
        if (g_currentPage == CHARACTER && ProgressManager.instance.tutorialManager.tutorialPage == 4)
            return;

        if (ProgressManager.instance.tutorialManager.tutorialPage == 8 && page != EQUIPMENT)
        {
            mainTab.selectPage = -1;
            return;
        }

        // While EQUIPMENT is the current tab during tutorial pages 9 and 10, or sub-pages 204 and
        // 205 further down, every click is ignored.
        if (g_currentPage == EQUIPMENT && ProgressManager.instance.tutorialManager.tutorialPage >= 9 && ProgressManager.instance.tutorialManager.tutorialPage < 11)
            return;

        if (ProgressManager.instance.tutorialManager.tutorialPage == 12 && page != OMAMORI)
        {
            mainTab.selectPage = -1;
            return;
        }

        if(ProgressManager.instance.tutorialManager.isReturnTutorial && ProgressManager.instance.tutorialManager.tutorialSubPage == 102 && page != REBIRTH)
        {
            mainTab.selectPage = -1;
            return;
        }

        if (ProgressManager.instance.tutorialManager.isAfterReturnTutorial && ProgressManager.instance.tutorialManager.tutorialSubPage == 201 && page != OOPARTS)
        {
            mainTab.selectPage = -1;
            return;
        }

        if(ProgressManager.instance.tutorialManager.isMakeEquipmentTutorial && ProgressManager.instance.tutorialManager.tutorialSubPage == 203 && page != EQUIPMENT)
        {
            mainTab.selectPage = -1;
            return;
        }

        if (g_currentPage == EQUIPMENT && ProgressManager.instance.tutorialManager.tutorialSubPage >= 204 && ProgressManager.instance.tutorialManager.tutorialSubPage < 206)
            return;

        // The case values are the tab IDs above, written as literals.
        switch (page)
        {
            case 0: //Rebirth
                OpenRebirthPopup();
                break;
            case 9:
                OpenPetMenu();
                break;
            case 8:
                OpenGlobalSkill();
                break;
            case 4:
                OpenAchevmentPopup();
                break;
            case 3:
                OpenMedalMenu();
                break;
            case 5:
                OpenAd();
                break;
            case 6:
                OpenBaseMenu();
                break;
            case 7:
                OpenItemMenu();
                break;
            case 1:
                OpenTotemMenu();
                break;
            case 2:
                OpenDungeonMenu();
                break;
            case 10:
                OpenShopItem();
                break;
            case 11:
                OpenShop();
                break;
        }

        // isClosed was set by the Open* call if it toggled its own page shut or opened a popup. In
        // that case the resource tween plays back, and only REBIRTH and QUEST, which open popups,
        // stay highlighted.
        if (isClosed)
        {
            resourceTween.PlayReverse();
            if (page == REBIRTH || page == QUEST)
                mainTab.selectPage = page;
            else
                mainTab.selectPage = -1;
        }
        else
        {
            resourceTween.PlayForward();
        }
        
        // g_currentPage is updated only after the Open* call, because the shared-page methods
        // compare the previous tab with the new one.
        SetPages();
        g_currentPage = page;
    }

    public void SetCube(double _cube)
    {
        totemMenu.SetCube(_cube);
    }

    /// <summary>
    /// With isForce false, only the page indexes change; the tab highlight and the resource tween
    /// are left as they are.
    /// </summary>
    public void ClosePage(bool isForce = true)
    {
        if(isForce)
            mainTab.selectPage = -1;

        if (isForce)
        {
            resourceTween.PlayReverse();
            mainTab.selectPage = -1;
        }

        // The open page becomes the one sliding out, and nothing slides in.
        inactivePage = activePage;
        activePage = -1;

        SetPages();
    }

    /// <summary>
    /// Both tweens restart from factor 0. The outgoing panel gets depth 110 and the incoming one
    /// 120, so the new page draws on top while they overlap. The outgoing page stays active until
    /// OnInactiveFinished.
    /// </summary>
    private void SetPages()
    {
        //비활성화
        if (inactivePage > -1)
        {
            panelList[inactivePage].depth = 110;
            tweenList[inactivePage].tweenFactor = 0;
            tweenList[inactivePage].PlayReverse();
        }

        //활성화
        if (activePage > -1)
        {
            // The incoming page is activated before its tween starts, so it is visible while
            // sliding in.
            pages[activePage].SetActive(true);
            panelList[activePage].depth = 120;
            tweenList[activePage].tweenFactor = 0;
            tweenList[activePage].PlayForward();
        }
    }


    public void RefreshUnitInfo(int playerID, double lv, double hp, double atk, double needGold)
    {
        basicMenu.RefreshUnitInfo(playerID, lv, hp, atk, needGold);
    }

    public void OpenInv(int playerID, ProgressEquipType openType)
    {
        itemMenu.OpenInv(playerID, openType);
    }

    public void OpenCostume(int playerID)
    {
        itemMenu.OpenCostume(playerID);
    }

    public void OpenInvLevelUp(int playerID, ProgressEquipType openType)
    {
        itemMenu.OpenInvLevelUp(playerID, openType);
    }

    public void RefreshEquip(int index)
    {
        itemMenu.RefreshEquip(index);
    }

    public void RefreshEquipLevel(int index, int level)
    {
        itemMenu.RefreshEquipLevel(index, level);
    }

    public void RefreshEquipPremium()
    {
        itemMenu.RefreshEquipPremium();
    }

    public void RefreshCostume(int index)
    {
        itemMenu.RefreshCostume(index);
    }

    public void RefreshOoparts(int index, int level, int _redcubeLevel)
    {
        totemMenu.Refresh(index, level, _redcubeLevel);
    }

    public void RefreshPet(int index)
    {
        petMenu.RefreshPet(index);
    }

    public void RefreshBadge()
    {
        petMenu.RefreshBadge();
    }

    public void RefreshCompanySkill(int index)
    {
        petMenu.RefreshCompanySkill(index);
    }

    /// <summary>
    /// Refreshes only the sub-menu behind the current tab. Tabs 0, 4 and 6, and -1 when no tab has
    /// been opened yet, have no case and do nothing.
    /// </summary>
    public void RefreshAll()
    {
        switch (g_currentPage)
        {
            case 3:
            case 8:
            case 9:
                petMenu.RefreshPet(-1);
                petMenu.RefreshCompanySkill(-1);
                petMenu.RefreshBadge();
                break;
            case 5:
            case 10:
            case 11:
                shop.RefreshShop();
                break;
            case 7:
                itemMenu.RefreshAllButton();
                break;
            case 1:
                totemMenu.RefreshAllButton();
                break;
            case 2:
                dungeonMenu.RefreshAllButton();
                break;
        }
    }

    /// <summary>
    /// Each single-page Open* toggles its page. Clicking the page that is already active closes it
    /// (activePage -1, isClosed true); otherwise the current page slides out and this one slides
    /// in. For example, with page 1 showing, this gives inactivePage 1 and activePage 0.
    /// </summary>
    public void OpenBaseMenu()
    {
        basicMenu.Open();

        if (activePage == 0)
        {
            activePage = -1;
            inactivePage = 0;
            isClosed = true;
        }
        else
        {
            inactivePage = activePage;
            activePage = 0;
        }

        if (ProgressManager.instance.isTutorial && ProgressManager.instance.tutorialPage == 4)
            ProgressManager.instance.tutorialManager.StartArrowPage(Vector3.zero, new Vector3(315, -100, 0));
    }

    public void OpenItemMenu()
    {
        itemMenu.Open();

        if (activePage == 1)
        {
            activePage = -1;
            inactivePage = 1;
            isClosed = true;
        }
        else
        {
            inactivePage = activePage;
            activePage = 1;
        }

        // Opening the item menu at tutorial page 8 runs dialog script 8, switches the game state
        // to tutorial dialog and ends the arrow.
        if (ProgressManager.instance.isTutorial && ProgressManager.instance.tutorialPage == 8)
        {
            ProgressManager.instance.dialogManager.RunTutorialScript(8);
            ProgressManager.instance.gameState = ProgressGameState.eTutorialDialog;
            ProgressManager.instance.tutorialManager.EndArrowPage();
        }

        if (ProgressManager.instance.tutorialManager.isMakeEquipmentTutorial && ProgressManager.instance.tutorialManager.tutorialSubPage == 204)
            ProgressManager.instance.tutorialManager.StartArrowPage(Vector3.zero, new Vector3(-70, -100, 0));
    }

    public void OpenDungeonMenu()
    {
        dungeonMenu.Open();

        // Page 4 holds the dungeon menu and follows the same toggle rule as OpenBaseMenu.
        if (activePage == 4)
        {
            activePage = -1;
            inactivePage = 4;
            isClosed = true;
        }
        else
        {
            inactivePage = activePage;
            activePage = 4;
        }

        // At first-dungeon sub-page 12, opening this menu ends the arrow and starts dialog script
        // 32.
        if (ProgressManager.instance.tutorialManager.isFirstDungeon && ProgressManager.instance.tutorialManager.tutorialSubPage == 12)
        {
            ProgressManager.instance.tutorialManager.EndArrowPage();

            ProgressManager.instance.dialogManager.RunTutorialScript(32);
            ProgressManager.instance.gameState = ProgressGameState.eTutorialDialog;
        }
    }

    public void ReOpenDungeon(xmlProgressDungeonData data)
    {
        dungeonMenu.ReOpenDungeon(data);
    }

    public void UpdateDungeonProgress(int stage)
    {
        dungeonMenu.UpdateDungeonBar(stage);
    }

    public void UpdateDungeonSocre(double score)
    {
        dungeonMenu.UpdateMyScore(score);
    }


    public void OpenTotemMenu()
    {
        totemMenu.Open();

        // Page 3 holds the totem menu and follows the same toggle rule.
        if (activePage == 3)
        {
            activePage = -1;
            inactivePage = 3;
            isClosed = true;
        }
        else
        {
            inactivePage = activePage;
            activePage = 3;
        }
    }

    public void OpenMedalMenu()
    {
        // Page 2 is shared by three tabs, told apart by the argument to petMenu.Open: 0 here, 1 in
        // OpenPetMenu and 2 in OpenGlobalSkill.
        petMenu.Open(0);

        // Closes only when page 2 is already shown for this same tab. If page 2 shows another tab,
        // activePage is cleared first, so inactivePage becomes -1 and page 2 stays up with the new
        // content instead of sliding out.
        if (activePage == 2 && g_currentPage == OMAMORI)
        {
            activePage = -1;
            inactivePage = 2;
            isClosed = true;
        }
        else
        {
            if (activePage == 2)
                activePage = -1;

            inactivePage = activePage;
            activePage = 2;
        }

        if (ProgressManager.instance.isTutorial && ProgressManager.instance.tutorialPage == 12)
        {
            ProgressManager.instance.dialogManager.RunTutorialScript(12);
            ProgressManager.instance.gameState = ProgressGameState.eTutorialDialog;
            ProgressManager.instance.tutorialManager.EndArrowPage();
        }
    }

    public void OpenPetMenu()
    {
        petMenu.Open(1);

        if (activePage == 2 && g_currentPage == NAKAMA)
        {
            activePage = -1;
            inactivePage = 2;
            isClosed = true;
        }
        else
        {
            if (activePage == 2)
                activePage = -1;

            inactivePage = activePage;
            activePage = 2;
        }
    }

    public void OpenGlobalSkill()
    {
        petMenu.Open(2);

        if (activePage == 2 && g_currentPage == MAGIC)
        {
            activePage = -1;
            inactivePage = 2;
            isClosed = true;
        }
        else
        {
            if (activePage == 2)
                activePage = -1;

            inactivePage = activePage;
            activePage = 2;
        }
    }

    public void OpenAd()
    {
        // Page 5 is shared by three tabs: the shop.Open argument is 3 here, 2 in OpenShopItem and
        // 0 in OpenShop. The toggle rules are the same as for page 2.
        shop.Open(3);

        if (activePage == 5 && g_currentPage == AD)
        {
            activePage = -1;
            inactivePage = 5;
            isClosed = true;
        }
        else
        {
            if (activePage == 5)
                activePage = -1;

            inactivePage = activePage;
            activePage = 5;
        }

        if (ProgressManager.instance.tutorialManager.isAdTutorial && ProgressManager.instance.tutorialManager.tutorialSubPage == 0)
        {
            // Moving the sub-page off 0 before the script runs keeps this block from firing on
            // later opens, unless the sub-page is set back to 0.
            ProgressManager.instance.tutorialManager.tutorialSubPage = 25;
            ProgressManager.instance.dialogManager.RunTutorialScript(25);
            ProgressManager.instance.gameState = ProgressGameState.eTutorialDialog;
        }
    }

    public void OpenShopItem()
    {
        shop.Open(2);

        if (activePage == 5 && g_currentPage == ITEM)
        {
            activePage = -1;
            inactivePage = 5;
            isClosed = true;
        }
        else
        {
            if (activePage == 5)
                activePage = -1;

            inactivePage = activePage;
            activePage = 5;
        }


        // Same pattern as the ad tutorial: sub-page 0 moves to 24, and dialog script 24 starts.
        if (ProgressManager.instance.tutorialManager.isItemTutorial && ProgressManager.instance.tutorialManager.tutorialSubPage == 0)
        {
            ProgressManager.instance.tutorialManager.tutorialSubPage = 24;
            ProgressManager.instance.dialogManager.RunTutorialScript(24);
            ProgressManager.instance.gameState = ProgressGameState.eTutorialDialog;
        }
    }

    public void OpenShop()
    {
        shop.Open(0);

        if (activePage == 5 && g_currentPage == SHOP)
        {
            activePage = -1;
            inactivePage = 5;
            isClosed = true;
        }
        else
        {
            if (activePage == 5)
                activePage = -1;

            inactivePage = activePage;
            activePage = 5;
        }
    }

    /// <summary>
    /// Clears the flag Open checks, so the next Open plays the resource tween forward again.
    /// </summary>
    public void OnResourceFinished()
    {
        isClosed = false;
    }

    public void OnInactiveFinished()
    {
        // When page 5 or page 2 is the active page, its menu position is reset before the outgoing
        // page is hidden.
        if (activePage == 5)
        {
            shop.ResetPosition();
        }

        if(activePage == 2)
        {
            petMenu.ResetPosition();
        }
        

        // Deactivates the page that slid out and clears inactivePage, so a later SetPages does not
        // animate it again.
        if (inactivePage > -1)
        {
            pages[inactivePage].SetActive(false);
            inactivePage = -1;
        }
    }

    public void RefreshClassIcon(int player, bool dead)
    {
        if (dead)
        {
            // A dead hero gets the 02 variant of the sprite name; for player 2,
            // Img_UI_Class_ArcherClass01 becomes Img_UI_Class_ArcherClass02.
            classSprite[player].spriteName = GetSpriteClassName(player).Replace("01", "02");
        }
        else
        {
            classSprite[player].spriteName = GetSpriteClassName(player);
        }
    }

    public void RefreshDungeonList(int stage)
    {
        dungeonMenu.RefreshDungeonList(stage, false);
    }

    /// <summary>
    /// Players 0 to 3 map to class names. Any other value leaves the name empty, which gives
    /// Img_UI_Class_Class01.
    /// </summary>
    private string GetSpriteClassName(int player)
    {
        string className = string.Empty;

        if (player == 0)
            className = "Swordman";
        if (player == 1)
            className = "Spearman";
        if (player == 2)
            className = "Archer";
        if (player == 3)
            className = "Magician";

        return string.Format("Img_UI_Class_{0}Class01",className);
    }

    /// <summary>
    /// Popups take no page: the current page slides out, and isClosed makes Open reverse the
    /// resource tween.
    /// </summary>
    private void OpenRebirthPopup()
    {
        inactivePage = activePage;
        activePage = -1;
        isClosed = true;
        ProgressPopupManager.instance.OpenPopup("Progress Rebirth Popup", ProgressStringSet.instance.GetString(89), string.Format("({0})", ProgressStringSet.instance.GetString(123)), null, ProgressStringSet.instance.GetString(144), string.Empty, null, ProgressStringSet.instance.GetString(149));
    }

    private void OpenAchevmentPopup()
    {
        inactivePage = activePage;
        activePage = -1;
        isClosed = true;
        ProgressPopupManager.instance.OpenPopup("Progress Achivement Popup", ProgressStringSet.instance.GetString(135), "업적업적", this, ProgressStringSet.instance.GetString(150));
    }
}
