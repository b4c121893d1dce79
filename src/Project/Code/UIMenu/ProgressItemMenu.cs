/*
 * Builds and switches the equipment menu's four pages: a per-hero overview of equipped slots, a
 * helmet or accessory inventory, a level-up page and a costume list. Open shows the overview and
 * refreshes each hero's slots. OpenInv, OpenInvLevelUp and OpenCostume switch to the other pages
 * and spawn item boxes from prefabs into NGUI grids. The openEquipType field is set by whichever
 * opener ran last, and it decides what OpenEquipTab spawns and which heading SetUI writes. Each
 * page remembers the player page it last built, so reopening the same page only repositions its
 * grid; Open or Close clears those caches to force a rebuild.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProgressItemMenu : MonoBehaviour
{
    public UILabel labelDescEquipSelection;
    public UILabel labelDescCostumeInfo;
    public UILabel labelDescHasEquipCount;

    /// <summary>
    /// The values double as indexes into itemPages: OpenPage activates the root whose position
    /// equals the value, so eCostume (3) shows itemPages[3] and the array order must match this
    /// enum.
    /// </summary>
    public enum ePage { eBasic, eInvEquip, eInvLevelUp, eCostume, eNone };
    public GameObject unitEquipBoxPrefab;
    public GameObject equipBoxPrefab;
    public GameObject itemLevelupBoxPrefab;
    public GameObject costumeBoxPrefab;

    /// <summary>
    /// Page roots, one per ePage value and in the same order; OpenPage turns on exactly the one
    /// matching the requested page.
    /// </summary>
    public GameObject[] itemPages;
    public int costumePage;

    public UIScrollView equipScroll;
    public UIGrid invBasicGrid;
    public UIGrid invEquipGrid;
    public UIGrid invLevelUpGrid;
    public UIGrid invenCostumeGrid;

    public UISprite invEquipClassSprite;
    public UILabel invEquipClassLabel;
    public UILabel invEquipCountLabel;

    /// <summary>
    /// Item kind the current page shows. OpenInv, OpenInvLevelUp and OpenCosTap set it, and
    /// OpenEquipTab, SetUI and AddEquipLevelUp read it, so an opener must set it before anything is
    /// built. OpenLvTab can replace a non-Armor value with the hero's weapon type.
    /// </summary>
    private ProgressEquipType openEquipType;
    /// <summary>
    /// Boxes spawned for each page. The matching RemoveAll method calls Remove on each box before
    /// clearing its list, and RefreshAllButton walks the list that belongs to the current page.
    /// </summary>
    List<ProgressUnitEquipBox> invUnitEquipList = new List<ProgressUnitEquipBox>();
    List<ProgressItemBox> invItemBoxList = new List<ProgressItemBox>();
    List<ProgressItemLevelup> invLevelUpList = new List<ProgressItemLevelup>();
    List<ProgressCostumeBox> invCostumeList = new List<ProgressCostumeBox>();

    /// <summary>
    /// Stops Init from spawning a second set of unit boxes when it is called again after Start.
    /// </summary>
    private bool initedBasic = false;
    private bool initedInvEquip = false;
    private bool initedInvLevelUp = false;
    private bool initCostume = false;

    /// <summary>
    /// Player page each tab last built, where -1 means nothing is built yet; a tab is rebuilt only
    /// when the requested page differs. Only the page number is compared. Open and Close set all
    /// three back to -1.
    /// </summary>
    private int equipOldPage = -1;
    private int levelUpOldPage = -1;
    private int costumeOldPage = -1;
    /// <summary>
    /// Last value passed to OpenPage; RefreshAllButton uses it to pick which list of boxes to
    /// refresh.
    /// </summary>
    private int currentPage = -1;

    /// <summary>
    /// Each access reads the list held by ProgressGlobalData.instance at that moment.
    /// </summary>
    List<ProgressHeroPacket> packetHeroList
    {
        get { return ProgressGlobalData.instance.packetHeroList; }
    }
    List<ProgressInvItemPacket> packetInventoryHelmet
    {
        get { return ProgressGlobalData.instance.packetInventoryHelmet; }
    }
    List<ProgressInvItemPacket> packetInventoryAcc
    {
        get { return ProgressGlobalData.instance.packetInventoryAcc; }
    }

    void Start()
    {
        Init();
    }

    void Update()
    {

    }

    /// <summary>
    /// Shows only the root at index page, so any other value, such as -1, hides every root. The
    /// class sprite is hidden on the basic overview and shown on every other page.
    /// </summary>
    void OpenPage(int page)
    {
        for (int i = 0; i < itemPages.Length; i++)
        {
            itemPages[i].SetActive(i == page);
        }

        currentPage = page;

        if (page == (int)ePage.eBasic)
        {
            invEquipClassSprite.gameObject.SetActive(false);
        }
        else
        {
            invEquipClassSprite.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Spawns one unit box per entry of ProgressManager's playerCharacters and fills it from
    /// packetHeroList at the same index, so packetHeroList needs at least that many entries. Box
    /// names are zero-padded, e.g. index 3 becomes "03".
    /// </summary>
    public void Init()
    {
        if (initedBasic == false)
        {

            var numOfPlayerCharacters = ProgressManager.instance.playerCharacters.Length;
            int i = 0;
            for (i = 0; i < numOfPlayerCharacters; i++)
            {
                var script_unit = NGUITools.AddChild(invBasicGrid.gameObject, unitEquipBoxPrefab).GetComponent<ProgressUnitEquipBox>();
                script_unit.name = string.Format("{0:00}", i);
                script_unit.Init(
                    i,
                    packetHeroList[i].level,
                    packetHeroList[i].newEquipWeapon,
                    packetHeroList[i].newEquipArmor,
                    packetHeroList[i].equipHelmet,
                    packetHeroList[i].equipAcc,
                    packetHeroList[i].equipedCostumeID);
                invUnitEquipList.Add(script_unit);
            }

            initedBasic = true;
            // Lays the boxes out once, after all of them have been added.
            invBasicGrid.Reposition();
            labelDescEquipSelection.text = ProgressStringSet.instance.GetString(14);
            labelDescCostumeInfo.text = ProgressStringSet.instance.GetString(26);
            labelDescHasEquipCount.text = ProgressStringSet.instance.GetString(25);
        }
    }

    public void onClickClose()
    {
    }

    /// <summary>
    /// Needs Init to have built at least four unit boxes, because the refresh loop below indexes
    /// invUnitEquipList from 0 to 3.
    /// </summary>
    public void Open()
    {
        // One-time balance migration that runs while the stored version is 0. The version is set
        // to 1 first, so the block runs at most once. Owned counts at inventory slots 9 and 10 are
        // refunded at fixed prices and zeroed, and any hero wearing helmet or accessory id 10 or
        // 11 has that slot set to 0. Example: 2 helmets at slot 9 and 1 accessory at slot 10
        // refund 2 × 1500 + 1 × 2400 = 5400.
        if (ProgressGlobalData.instance.EquipBalanceVersion == 0)
        {
            ProgressGlobalData.instance.EquipBalanceVersion = 1;

            var refundNyanco = 0.0;
            refundNyanco += ProgressGlobalData.instance.packetInventoryHelmet[9].count * 1500;
            refundNyanco += ProgressGlobalData.instance.packetInventoryHelmet[10].count * 1600;
            refundNyanco += ProgressGlobalData.instance.packetInventoryAcc[9].count * 2200;
            refundNyanco += ProgressGlobalData.instance.packetInventoryAcc[10].count * 2400;
            ProgressGlobalData.instance.packetInventoryHelmet[9].count = 0;
            ProgressGlobalData.instance.packetInventoryHelmet[10].count = 0;
            ProgressGlobalData.instance.packetInventoryAcc[9].count = 0;
            ProgressGlobalData.instance.packetInventoryAcc[10].count = 0;

            // Only heroes 0 to 3 are checked.
            for(int playerIndex = 0; playerIndex < 4; playerIndex++)
            {
                if (ProgressGlobalData.instance.FindHeroPacket(playerIndex).equipAcc == 10 || ProgressGlobalData.instance.FindHeroPacket(playerIndex).equipAcc == 11)
                {
                    ProgressGlobalData.instance.FindHeroPacket(playerIndex).equipAcc = 0;
                }
                if (ProgressGlobalData.instance.FindHeroPacket(playerIndex).equipHelmet == 10 || ProgressGlobalData.instance.FindHeroPacket(playerIndex).equipHelmet == 11)
                {
                    ProgressGlobalData.instance.FindHeroPacket(playerIndex).equipHelmet = 0;
                }
            }

            // The version, inventory and heroes are saved before the currency is granted. The
            // notice popup appears only when the refund is above zero, and its button calls
            // onClickClose, which has an empty body.
            ProgressGlobalData.instance.SaveSystemBalanceVersion();
            ProgressGlobalData.instance.SaveInventory();
            ProgressGlobalData.instance.SaveHero();
            ProgressGlobalData.instance.ChangeNyanco(refundNyanco);
            if (refundNyanco > 0.0)
            {
                ProgressPopupManager.instance.OpenPopup("아이템 환불", string.Format("밸런스가 조정된 아이템 (미노타우르스 투구와 목걸이, 전사의 투구와 목걸이 총 4종)을 환불해 드렸습니다.\n환불된 냥코 : {0}\n다시 구매해 주시길 부탁드립니다. 문제가 발생했거나 문의사항은 help@support.example으로 부탁드립니다. 감사합니다.", refundNyanco), this, "확인", "onClickClose", false);
            }
        }

        OpenPage((int)ePage.eBasic);

        // The hero index picks the weapon type: 0 Sword, 1 Spear, 2 Bow, 3 Wands. The armor,
        // helmet, accessory and costume slots are then refreshed the same way for each hero.
        for (int i = 0; i < 4; ++i)
        {
            if (i == 0)
            {
                RefreshUnitEquipment(i, ProgressEquipType.Sword, packetHeroList[i].newEquipWeapon);
            }
            else if (i == 1)
            {
                RefreshUnitEquipment(i, ProgressEquipType.Spear, packetHeroList[i].newEquipWeapon);
            }
            else if (i == 2)
            {
                RefreshUnitEquipment(i, ProgressEquipType.Bow, packetHeroList[i].newEquipWeapon);
            }
            else if (i == 3)
            {
                RefreshUnitEquipment(i, ProgressEquipType.Wands, packetHeroList[i].newEquipWeapon);
            }

            RefreshUnitEquipment(i, ProgressEquipType.Armor, packetHeroList[i].newEquipArmor);
            RefreshUnitEquipment(i, ProgressEquipType.Helmet, packetHeroList[i].equipHelmet);
            RefreshUnitEquipment(i, ProgressEquipType.Acce, packetHeroList[i].equipAcc);
            RefreshUnitEquipment(i, ProgressEquipType.Costume, packetHeroList[i].equipedCostumeID);
        }

        // Forces the inventory, level-up and costume pages to rebuild the next time they open.
        equipOldPage = -1;
        levelUpOldPage = -1;
        costumeOldPage = -1;
        invBasicGrid.Reposition();
    }

    /// <summary>
    /// Switches to the inventory page for one player. type is stored before OnInvEquipPage runs
    /// because OpenEquipTab reads it.
    /// </summary>
    public void OpenInv(int playerID, ProgressEquipType type)
    {
        OpenPage((int)ePage.eInvEquip);
        openEquipType = type;
        OnInvEquipPage(playerID);
        initedInvEquip = true;
    }

    /// <summary>
    /// page is the player index. Boxes are rebuilt only when it differs from equipOldPage, but the
    /// scroll view and grid are reset on every call.
    /// </summary>
    void OnInvEquipPage(int page)
    {
        if (equipOldPage != page)
        {
            OpenEquipTab(page);
            equipOldPage = page;
        }

        equipScroll.ResetPosition();
        invEquipGrid.Reposition();

        // Starts the helmet/accessory tutorial dialogue once. Outside the main tutorial, and while
        // the sub-page is 0, it moves the sub-page to 401 so later visits skip this, then switches
        // the game state to tutorial dialogue.
        if(ProgressManager.instance.tutorialManager.isTutorial == false)
        {
            if(ProgressManager.instance.tutorialManager.isHeadOrAccTutorial == true)
            {
                if (ProgressManager.instance.tutorialManager.tutorialSubPage == 0)
                {
                    ProgressManager.instance.tutorialManager.tutorialSubPage = 401;
                    ProgressManager.instance.dialogManager.RunTutorialScript(31);
                    ProgressManager.instance.gameState = ProgressGameState.eTutorialDialog;
                }
            }
        }
    }

    /// <summary>
    /// Clears the old boxes, then spawns one box per entry of the helmet inventory when
    /// openEquipType is Helmet, or of the accessory inventory for every other type. Each box gets
    /// its entry's item index.
    /// </summary>
    void OpenEquipTab(int page)
    {
        var tabNum = 0;

        InvEquipRemoveAll();

        if (openEquipType == ProgressEquipType.Helmet)
        {
            tabNum = packetInventoryHelmet.Count;
        }
        else
        {
            tabNum = packetInventoryAcc.Count;
        }

        for (int i = 0; i < tabNum; i++)
        {
            var script = NGUITools.AddChild(invEquipGrid.gameObject, equipBoxPrefab).GetComponent<ProgressItemBox>();
            if (openEquipType == ProgressEquipType.Helmet)
            {
                script.Init(page, openEquipType, packetInventoryHelmet[i].index);
            }
            else
            {
                script.Init(page, openEquipType, packetInventoryAcc[i].index);
            }
            invItemBoxList.Add(script);
        }

        SetUI(page);
    }

    /// <summary>
    /// Writes the class sprite and heading for player. Helmet and accessory pages also show the
    /// owned count over inventory size × 4, e.g. a 12-entry helmet inventory shows "n/48". A type
    /// not matched here, such as a weapon type, gets the weapon heading.
    /// </summary>
    void SetUI(int player)
    {
        invEquipClassSprite.spriteName = GetSpriteClassName(player);

        if (openEquipType == ProgressEquipType.Helmet)
        {
            // The bracketed codes are NGUI color markup: they colour the player name and reset the
            // colour before the part name.
            invEquipClassLabel.text = string.Format("[FFAD23]{0} [-]{1}", ProgressStringSet.instance.GetString(player), ProgressStringSet.instance.GetString(17));
            invEquipCountLabel.text = string.Format("{0}/{1}", ProgressGlobalData.instance.GetCountHasHelmet().ToString(), packetInventoryHelmet.Count * 4);
        }
        else if (openEquipType == ProgressEquipType.Acce)
        {
            invEquipClassLabel.text = string.Format("[FFAD23]{0} [-]{1}", ProgressStringSet.instance.GetString(player), ProgressStringSet.instance.GetString(18));
            invEquipCountLabel.text = string.Format("{0}/{1}", ProgressGlobalData.instance.GetCountHasAcce().ToString(), packetInventoryAcc.Count * 4);
        }
        else if (openEquipType == ProgressEquipType.Armor)
        {
            invEquipClassLabel.text = string.Format("[FFAD23]{0} [-]{1}", ProgressStringSet.instance.GetString(player), ProgressStringSet.instance.GetString(16));
        }
        else if (openEquipType == ProgressEquipType.Costume)
        {
            invEquipClassLabel.text = string.Format("[FFAD23]{0} [-]{1}", ProgressStringSet.instance.GetString(player), ProgressStringSet.instance.GetString(19));
        }
        else
        {
            invEquipClassLabel.text = string.Format("[FFAD23]{0} [-]{1}", ProgressStringSet.instance.GetString(player), ProgressStringSet.instance.GetString(15));
        }
    }

    /// <summary>
    /// Maps players 0 to 3 to a class sprite name, e.g. 2 gives "Img_UI_Class_ArcherClass01". Any
    /// other value leaves the class part empty and gives "Img_UI_Class_Class01".
    /// </summary>
    string GetSpriteClassName(int player)
    {
        string className = string.Empty;
        if (player == 0)
        {
            className = "Swordman";
        }
        else if (player == 1)
        {
            className = "Spearman";
        }
        else if (player == 2)
        {
            className = "Archer";
        }
        else if (player == 3)
        {
            className = "Magician";
        }

        return string.Format("Img_UI_Class_{0}Class01", className);
    }

    void InvEquipRemoveAll()
    {
        for (int i = 0; i < invItemBoxList.Count; ++i)
        {
            invItemBoxList[i].Remove();
        }
        invItemBoxList.Clear();
    }

    /// <summary>
    /// Refreshes every inventory box, then rewrites the labels for the player last built,
    /// equipOldPage.
    /// </summary>
    public void RefreshEquip(int index)
    {
        for (int i = 0; i < invItemBoxList.Count; ++i)
        {
            invItemBoxList[i].Refresh();
        }
        SetUI(equipOldPage);
    }

    /// <summary>
    /// Switches to the level-up page. openEquipType is stored before building because OpenLvTab and
    /// AddEquipLevelUp read it.
    /// </summary>
    public void OpenInvLevelUp(int playerID, ProgressEquipType type)
    {
        OpenPage((int)ePage.eInvLevelUp);
        openEquipType = type;
        OnInvLevelUpPage(playerID);
        initedInvLevelUp = true;
    }

    /// <summary>
    /// playerID indexes invUnitEquipList directly, so it must be below the number of boxes Init
    /// spawned.
    /// </summary>
    public void RefreshUnitEquipment(int playerID, ProgressEquipType type, int index)
    {
        invUnitEquipList[playerID].Refresh(type, index, packetHeroList[playerID].level);
    }

    /// <summary>
    /// Rebuilds only when the player changes. When lang is kr or jp, the grid stays hidden until
    /// countAcending reaches 1, and during the make-equipment tutorial it shows only past sub-page
    /// 203. For other languages, its visibility isn't changed here.
    /// </summary>
    void OnInvLevelUpPage(int page)
    {
        if (levelUpOldPage != page)
        {
            OpenLvTab(page);
            levelUpOldPage = page;
        }

        if(ProgressGlobalData.instance.lang == GameLanguege.kr || ProgressGlobalData.instance.lang == GameLanguege.jp)
        {
            if (ProgressGlobalData.instance.playingInfomation.countAcending < 1)
            {
                invLevelUpGrid.gameObject.SetActive(false);
            }
            else
            {
                if (ProgressManager.instance.tutorialManager.isMakeEquipmentTutorial == true)
                {
                    if (ProgressManager.instance.tutorialManager.tutorialSubPage > 203)
                    {
                        invLevelUpGrid.gameObject.SetActive(true);
                    }
                    else
                    {
                        invLevelUpGrid.gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (invLevelUpGrid.gameObject.activeSelf == false)
                    {
                        invLevelUpGrid.gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds three level-up boxes in the order 1, 3, 2, so invLevelUpList ends as [type 1, type 3,
    /// type 2]. RefreshEquipPremium and RefreshEquipLevel refresh the first two, and
    /// RefreshAllButton refreshes only the first. Any non-Armor type is replaced by the player's
    /// weapon type, e.g. page 1 becomes Spear, which SetUI then labels as a weapon.
    /// </summary>
    public void OpenLvTab(int page)
    {
        var tapNum = 0;

        InvEquipLevelUpRemoveAll();

        if (openEquipType == ProgressEquipType.Armor)
        {
            tapNum = packetHeroList[page].armorList.Count;
        }
        else
        {
            tapNum = packetHeroList[page].weaponList.Count;
        }

        if (openEquipType != ProgressEquipType.Armor)
        {
            if (page == 0) { openEquipType = ProgressEquipType.Sword; }
            else if (page == 1) { openEquipType = ProgressEquipType.Spear; }
            else if (page == 2) { openEquipType = ProgressEquipType.Bow; }
            else if (page == 3) { openEquipType = ProgressEquipType.Wands; }
        }
        AddEquipLevelUp(page, 1);
        AddEquipLevelUp(page, 3);
        AddEquipLevelUp(page, 2);

        SetUI(page);
        RefreshAllButton();

        // Main tutorial page 9 ends its arrow here. The make-equipment tutorial at sub-page 204
        // ends its arrow and starts dialogue 18.
        if (ProgressManager.instance.tutorialManager.isTutorial == true)
        {
            if (ProgressManager.instance.tutorialManager.tutorialPage == 9)
            {
                ProgressManager.instance.tutorialManager.EndArrowPage();
            }
        }

        if (ProgressManager.instance.tutorialManager.isMakeEquipmentTutorial == true)
        {
            if (ProgressManager.instance.tutorialManager.tutorialSubPage == 204)
            {
                ProgressManager.instance.tutorialManager.EndArrowPage();
                ProgressManager.instance.dialogManager.RunTutorialScript(18);
                ProgressManager.instance.gameState = ProgressGameState.eTutorialDialog;
            }
        }
    }

    public void RefreshEquipPremium()
    {
        invLevelUpList[0].Refresh();
        invLevelUpList[1].Refresh();
    }

    /// <summary>
    /// Refreshes the first two level-up boxes and does nothing until at least two exist. Unity's
    /// null comparison also skips boxes that have been destroyed.
    /// </summary>
    public void RefreshEquipLevel(int index, int level)
    {
        if (invLevelUpList.Count == 0)
        {
            return;
        }
        if (invLevelUpList.Count <= 1)
        {
            return;
        }
        if (invLevelUpList[0] != null)
        {
            invLevelUpList[0].Refresh();
        }
        if(invLevelUpList[1] != null)
        {
            invLevelUpList[1].Refresh();
        }
    }

    /// <summary>
    /// A type 1 box is parented to the grid's parent rather than the grid and pinned at a fixed
    /// local position, so Reposition leaves it alone. Types 2 and 3 go into the grid. Any other
    /// type, including the default 0, adds nothing but still repositions the grid.
    /// </summary>
    void AddEquipLevelUp(int playerID, int _type = 0)
    {
        if (_type == 1)
        {
            var script = NGUITools.AddChild(invLevelUpGrid.transform.parent.gameObject, itemLevelupBoxPrefab).GetComponent<ProgressItemLevelup>();
            if (openEquipType == ProgressEquipType.Armor)
            {
                script.Init(playerID, openEquipType, _type);
            }
            else
            {
                script.Init(playerID, openEquipType, _type);
            }
            script.transform.localPosition = new Vector3(0, -315f);
            invLevelUpList.Add(script);
        }
        else if (_type == 2)
        {
            var script = NGUITools.AddChild(invLevelUpGrid.gameObject, itemLevelupBoxPrefab).GetComponent<ProgressItemLevelup>();
            script.Init(playerID, openEquipType, _type);
            invLevelUpList.Add(script);
        }
        else if (_type == 3)
        {
            var script = NGUITools.AddChild(invLevelUpGrid.gameObject, itemLevelupBoxPrefab).GetComponent<ProgressItemLevelup>();
            script.Init(playerID, openEquipType, _type);
            invLevelUpList.Add(script);
        }
        invLevelUpGrid.Reposition();
    }

    void InvEquipLevelUpRemoveAll()
    {
        for (int i = 0; i < invLevelUpList.Count; ++i)
        {
            invLevelUpList[i].Remove();
        }
        invLevelUpList.Clear();
    }

    /// <summary>
    /// Switches to the costume page for job page. It then starts the costume tutorial dialogue
    /// once, in the same way the inventory page does, by moving sub-page 0 to 501.
    /// </summary>
    public void OpenCostume(int page)
    {
        OpenPage((int)ePage.eCostume);
        OnCostumePage(page);
        initCostume = true;

        if (ProgressManager.instance.tutorialManager.isTutorial == false)
        {
            if (ProgressManager.instance.tutorialManager.isCostumeTutorial == true)
            {
                if (ProgressManager.instance.tutorialManager.tutorialSubPage == 0)
                {
                    ProgressManager.instance.tutorialManager.tutorialSubPage = 501;
                    ProgressManager.instance.dialogManager.RunTutorialScript(30);
                    ProgressManager.instance.gameState = ProgressGameState.eTutorialDialog;
                }
            }
        }
    }

    void OnCostumePage(int page)
    {
        if (costumeOldPage != page)
        {
            OpenCosTap(page);
            costumeOldPage = page;
        }
        invenCostumeGrid.Reposition();
    }

    /// <summary>
    /// Sets openEquipType to Costume before SetUI runs, so the heading uses the costume string. One
    /// box is spawned per costume that FindCostumeByJob returns.
    /// </summary>
    void OpenCosTap(int page)
    {
        CostumeBoxRemoveAll();

        List<xmlProgressCostumeItems> costumeList = ProgressGlobalData.instance.FindCostumeByJob(page);

        openEquipType = ProgressEquipType.Costume;
        for (int i = 0; i < costumeList.Count; i++)
        {
            var script = NGUITools.AddChild(invenCostumeGrid.gameObject, costumeBoxPrefab).GetComponent<ProgressCostumeBox>();
            script.Init(costumeList[i]);
            invCostumeList.Add(script);
        }
        SetUI(page);
    }

    void CostumeBoxRemoveAll()
    {
        for (int i = 0; i < invCostumeList.Count; ++i)
        {
            invCostumeList[i].Remove();
        }
        invCostumeList.Clear();
    }

    /// <summary>
    /// An index of -1 refreshes every costume box. Any other index refreshes only the box whose
    /// thisIndex matches, and nothing if no box matches.
    /// </summary>
    public void RefreshCostume(int index)
    {
        if (index == -1)
        {
            for (int i = 0; i < invCostumeList.Count; i++)
            {
                invCostumeList[i].Refresh();
            }
        }
        else
        {
            var script = invCostumeList.Find(box => box.thisIndex == index);

            if (script != null)
            {
                script.Refresh();
            }
        }
    }

    /// <summary>
    /// Refreshes the buttons on the page last opened. For the level-up page only the first box is
    /// refreshed, so OpenLvTab must have run. With currentPage at -1 or eNone nothing happens.
    /// </summary>
    public void RefreshAllButton()
    {
        if (currentPage == (int)ePage.eBasic)
        {
            for (int i = 0; i < invUnitEquipList.Count; i++)
            {
                invUnitEquipList[i].RefreshSlots();
            }
        }
        else if (currentPage == (int)ePage.eInvEquip)
        {
            for (int i = 0; i < invItemBoxList.Count; i++)
            {
                invItemBoxList[i].RefreshButton();
            }
        }
        else if (currentPage == (int)ePage.eInvLevelUp)
        {
            invLevelUpList[0].RefreshButton();
        }
        else if (currentPage == (int)ePage.eCostume)
        {
            for (int i = 0; i < invCostumeList.Count; i++)
            {
                invCostumeList[i].RefreshButton();
            }
        }
    }

    /// <summary>
    /// Returns to the overview by calling Open, which refreshes the hero slots; the migration
    /// inside Open is skipped once the version is 1. During main tutorial pages 9 and 10 the call
    /// does nothing.
    /// </summary>
    public void Close()
    {
        if(ProgressManager.instance.tutorialManager.tutorialPage >= 9 && ProgressManager.instance.tutorialManager.tutorialPage < 11)
        {// 튜토리얼 캔슬
            return;
        }

        Open();
        invBasicGrid.Reposition();
        equipOldPage = -1;
        levelUpOldPage = -1;
        costumeOldPage = -1;
    }
}
