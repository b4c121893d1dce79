/*
 * Shows the rewards for clearing a dungeon, grants them and records the clear. Set rolls the
 * first-clear gift and up to three normal gifts; for each one, AddBox creates a grid box and
 * AddPrize applies the reward. Set then marks the dungeon cleared, resets the current dungeon
 * position and saves. AddPrize may store a toast message, which OnClickThis shows when the popup
 * is dismissed, along with clearing the game stop flag and refreshing the UI.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class ProgressDungeonClearPopup : ProgressOneButtonPopup {
    public UISprite dungeonIconSprite;

    public UILabel dungeonNameLabel;
    public UILabel dungeonDescLabel;
    public UILabel dungeonClearLabel;
    public GameObject clearBoxPrefab;
    public UIGrid grid;

    private List<ProgressDungeonClearBox> prizeList;

    private int thisIndex;

    public UISprite spriteTitle;
    public UISprite spriteGoodboyStamp;

    /// <summary>
    /// Message shown on close. Each reward that sets it overwrites the previous one, so only the
    /// last is shown.
    /// </summary>
    private string toastAfterPopup = string.Empty;

    /// <summary>
    /// One generator shared by all instances and used by RandRange.
    /// </summary>
    static System.Random random = new System.Random();

    // Use this for initialization
    void Start()
    {
        SetClose();
        dungeonClearLabel.text = ProgressStringSet.instance.GetString(367);

        if (ProgressGlobalData.instance.lang == GameLanguege.kr) {
            spriteGoodboyStamp.spriteName = "Img_UI_GoodJob";
            spriteTitle.spriteName = "Img_UI_DungeonClear_Text";
        }
        else if (ProgressGlobalData.instance.lang == GameLanguege.jp) {
            spriteGoodboyStamp.spriteName = "Img_UI_GoodJob_Jp";
            spriteTitle.spriteName = "Img_UI_DungeonClear_Text_Jp";

        }
        else {
            spriteGoodboyStamp.spriteName = "Img_UI_GoodJob_Eng";
            spriteTitle.spriteName = "Img_UI_DungeonClear_Text_Eng";
        }
    }

    private void SetClose() {
        this.onClosedCallback += this.CloseThisPopup;
    }

    /// <summary>
    /// Registered as the close callback so the player character model is closed with the popup.
    /// </summary>
    private void CloseThisPopup() {
        ProgressPlayerModelInfoManager.instance.ClosePlayerCharacter();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Set(int index)
    {
        // Reset on each call so a toast from an earlier Set is not shown again.
        toastAfterPopup = string.Empty;

        prizeList = new List<ProgressDungeonClearBox>();
        thisIndex = index;

        xmlProgressDungeonData data = ProgressGlobalData.instance.FindDungeonData(thisIndex);

        if (data != null) {
            dungeonNameLabel.text = data.dungeon_name;
            dungeonDescLabel.text = data.desc;

            // The first-clear gift is granted only while the clear count is zero or less and a
            // gift type is set; this check runs before SetClearEventDungeon below.
            if (ProgressGlobalData.instance.playInfo_CoreDungeon.GetClearCountDungeon(index) <= 0 && data.firstclear_gift_type > 0) {
                // 처음 획득한다는 거
                AddBox(data.firstclear_gift_type, data.firstclear_gift_value, true);
                AddPrize(data.firstclear_gift_type, data.firstclear_gift_value);
            }

            // Each normal value is uniform in [min, max) and rounded up; for example, 10 to 20
            // with a draw of 0.43 gives 14.3, then 15. Equal bounds give exactly min, rounded up.
            double giftValue1 = System.Math.Ceiling(RandRange(data.normal_gift_min_1, data.normal_gift_max_1));
            double giftValue2 = System.Math.Ceiling(RandRange(data.normal_gift_min_2, data.normal_gift_max_2));
            double giftValue3 = System.Math.Ceiling(RandRange(data.normal_gift_min_3, data.normal_gift_max_3));

            // A gift is skipped when its type is 0 or less, or its rounded value is 0 or less.
            if (data.normal_gift_type_1 > 0 && giftValue1 > 0) {
                AddBox(data.normal_gift_type_1, giftValue1);
                AddPrize(data.normal_gift_type_1, giftValue1);
            }

            if (data.normal_gift_type_2 > 0 && giftValue2 > 0) {
                AddBox(data.normal_gift_type_2, giftValue2);
                AddPrize(data.normal_gift_type_2, giftValue2);
            }

            if (data.normal_gift_type_3 > 0 && giftValue3 > 0) {
                AddBox(data.normal_gift_type_3, giftValue3);
                AddPrize(data.normal_gift_type_3, giftValue3);
            }
        }

        grid.Reposition();

        ProgressGlobalData.instance.playInfo_CoreDungeon.SetClearEventDungeon(index);

        ProgressGlobalData.instance.playInfo_CoreDungeon.currentDungeonIndex = 0;
        // Returns the current stage to the first stage of its block of ten: main stage 47 gives 47
        // / 10 * 10 + 1 = 41, and stage 40 also gives 41.
        ProgressGlobalData.instance.playInfo_CoreDungeon.currentDungeonStage = ProgressGlobalData.instance.playInfo_CoreDungeon.curMainStage / 10 * 10 + 1;
        ProgressGlobalData.instance.playInfo_CoreDungeon.SaveDungeonData();
    }

    double RandRange(double min, double max) {
        // NextDouble is in [0, 1), so the result never reaches max unless min equals max.
        return min + (max - min) * random.NextDouble();
    }

    void AddBox(int type, double value, bool isFirstPrize = false, bool alreadyTaken = false) {
        ProgressDungeonClearBox box = NGUITools.AddChild(grid.gameObject, clearBoxPrefab).GetComponent<ProgressDungeonClearBox>();
        box.Set(type, value, isFirstPrize, alreadyTaken);
        prizeList.Add(box);
    }

    void AddPrize(int type, double value) {
        switch ((ProgressPrizeType)type) {
            case ProgressPrizeType.Gold:
                // An active premium buff doubles gold, so 500 becomes 1000.
                if (ProgressBuffManager.instance.GetRemainTime(ProgressBuffManager.BUFF_PREMIUM) > 0) {
                    value *= 2.0f;
                }

                ProgressGlobalData.instance.ChangeGold(value);
                break;
            case ProgressPrizeType.Cash:
                ProgressGlobalData.instance.ChangeCash(value);
                break;
            case ProgressPrizeType.Cube:
                ProgressGlobalData.instance.ChangeCube(value);
                break;
            case ProgressPrizeType.Nyanco:
                double nyancoRatio = ProgressGlobalData.instance.oopartsManager.GetIncreaseGainNyanco_Ratio();
                // Costume option 6 of hero packet 1 is read as a percentage: with a nyanco ratio
                // of 1.2 and an option of 15, a value of 10 becomes 10 * 1.2 * 1.15 = 13.8.
                double cosumeOption = 1 + (ProgressGlobalData.instance.FindHeroPacket(1).GetCostumeOption(6) * 0.01d);
                double retValue = value * nyancoRatio * cosumeOption;

                ProgressGlobalData.instance.ChangeNyanco(retValue);
                break;
            case ProgressPrizeType.Pet:
                // value는 index, 그리고 있으면 조각increase.
                int currentLevel = ProgressGlobalData.instance.FindPetLevel((int)value);
                ProgressGlobalData.instance.BuyPet((int)value);
                // Re-applies the currently summoned pet at its current level after the purchase.
                ProgressManager.instance.ChangePet(ProgressGlobalData.instance.summonPetIndex, ProgressGlobalData.instance.FindPetLevel(ProgressGlobalData.instance.summonPetIndex), true);

                if (currentLevel == 0) {
                    toastAfterPopup = string.Format(ProgressStringSet.instance.GetString(355), ProgressGlobalData.instance.FindPetData((int)value).name);
                }
                else {
                    toastAfterPopup = string.Format(ProgressStringSet.instance.GetString(356), ProgressGlobalData.instance.FindPetData((int)value).name);
                }
                break;
            // Helmet, Acce and Costume prizes change nothing in this method.
            case ProgressPrizeType.Helmet:
                break;
            case ProgressPrizeType.Acce:
                break;
            case ProgressPrizeType.Costume:
                break;
            case ProgressPrizeType.Medal:
                ProgressGlobalData.instance.AddBadge((int)value);

                // Exactly one medal uses string 321; any other count uses 322.
                if (value == 1) {
                    toastAfterPopup = string.Format(ProgressStringSet.instance.GetString(321), value);
                }
                else {
                    toastAfterPopup = string.Format(ProgressStringSet.instance.GetString(322), value);
                }
                break;
            case ProgressPrizeType.MaterialBox:
                ProgressGlobalData.instance.ChangeMaterialBox((int)value);
                break;
            default:
                break;
        }

        //Material은 따로
        if (type >= 101 && type <= 113) {
            ProgressGlobalData.instance.ChangeMaterial(type - 100, (int)value);
        }
    }

    public void OnClickShare() {
        ProgressManager.instance.ShareScreenShot(false);
    }

    IEnumerator PostScreenshot() {
        // Waits for the frame to finish rendering before sharing; the link in the message depends
        // on whether the build runs as an iPhone player.
        yield return new WaitForEndOfFrame();

        string adress = "https://store.example/android";
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            adress = "https://store.example/ios";
        }
        string desc = string.Format("{0}\n{1}", ProgressStringSet.instance.GetString(225) /* 네코틀 포스트 */, adress);

        UM_ShareUtility.ShareMedia(ProgressStringSet.instance.GetString(185), //타이틀
                                   desc); //메세지
    }


    override public void OnClickThis() {
        // Shows the reward toast that AddPrize stored, if any.
        if (toastAfterPopup != string.Empty) {
            ProgressManager.instance.ShowToastMessage(toastAfterPopup, ProgressToastMessageType.Green);
        }

        if (ProgressManager.instance.StopAllGame) {
            ProgressManager.instance.StopAllGame = false;
        }

        ProgressManager.instance.uiManager.RefreshAll();

        // Sets canBeClose to true so a later Close can destroy the popup.
        canBeClose = true;

        base.OnClickThis();
    }
}
