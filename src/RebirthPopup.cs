/*
 * Builds the rebirth confirmation popup. Start centres the title, fills the cube reward breakdown
 * from preview values, hooks the close reset, steps the return tutorial on one page, and lays out
 * the super-rebirth gauge and reward text. OnClickRebirthResult (the yes button) and
 * OnClickRebirthResultUsingCrystal both require dungeon 0 and a main stage beyond 100. They open a
 * second confirmation whose confirm button calls GoAcend or GoAcendUsedCrystal. On every path they
 * clear the main tab's selected page, which closing or pressing No also does.
 */
using UnityEngine;

public class RebirthPopup : ProgressTwoButtonPopup {
    public UILabel cubeRewardDescLabel;
    public UILabel cubeRewardNumberLabel;

    public UILabel cubeRewardFirstBonusDescLabel;
    public UILabel cubeRewardFirstBonusNumberLabel;

    public UILabel cubeRewardBuffBonusDescLabel;
    public UILabel cubeRewardBuffBonusNumberLabel;

    public UILabel cubeRewardFinalGainDescLabel;
    public UILabel cubeRewardFinalGainNumberLabel;
    public UISlider slider;
    public UILabel superRebirthRateLabel;

    public UISprite titleIcon;

    public UILabel premiumRebirthLabel;
    public UILabel crystalCostLabel;
    public UILabel superRebirthDescLabel;
    public UILabel superRebirthCubeLabel;
    public UILabel superRebirthGoldLabel;
    public UILabel superRebirthNyancoLabel;
    public GameObject rebirthGauge;

    public UILabel labelPreviewGauge;
    public GameObject rebirthBuffInfo;
    /// <summary>
    /// This crystal price is checked against curHasCash and shown in the premium confirmation text.
    /// </summary>
    private int crystalCost = 500;

    // Use this for initialization
    void Start() {
        // The icon and label are centred as one row with a 5-unit gap, starting at minus half the
        // total width. The widths are ints, so the halving truncates. Example: icon 40 and label
        // 100 give 72, so the icon is centred at -52 and the label at 23.
        float titleWidth = (titleIcon.width + titleLabel.width + 5) / 2;
        float tStartX = 0 - titleWidth;
        titleIcon.transform.localPosition = new Vector3(tStartX + titleIcon.width / 2, titleIcon.transform.localPosition.y, 0f);

        titleLabel.transform.localPosition = new Vector3(tStartX + titleIcon.width + 5 + titleLabel.width / 2, titleLabel.transform.localPosition.y, 0f);
        // The yes button calls OnClickRebirthResult by name, so renaming that method breaks the
        // button.
        UIController.instance.MakeEventDelegate(yesButton, this, "OnClickRebirthResult");

        cubeRewardDescLabel.text = ProgressStringSet.instance.GetString(403);
        cubeRewardFirstBonusDescLabel.text = ProgressStringSet.instance.GetString(404);
        cubeRewardBuffBonusDescLabel.text = ProgressStringSet.instance.GetString(405);
        cubeRewardFinalGainDescLabel.text = ProgressStringSet.instance.GetString(406);

        // This runs before the four preview cube values below are read.
        ProgressGlobalData.instance.PreviewAcendingData();
        cubeRewardNumberLabel.text = NumberConverter.Convert(ProgressGlobalData.instance.mGainedCube);
        cubeRewardFirstBonusNumberLabel.text = NumberConverter.Convert(ProgressGlobalData.instance.previewGainedBonusCube_First);
        cubeRewardBuffBonusNumberLabel.text = NumberConverter.Convert(ProgressGlobalData.instance.previewGainedBonusCube_Ooparts);
        cubeRewardFinalGainNumberLabel.text = NumberConverter.Convert(ProgressGlobalData.instance.previewGainedTotalCube);
        SetClose();

        // Only in the return tutorial at sub page 102 does opening this popup start dialog script
        // 14, switch to the tutorial dialog state and end the arrow page.
        if (ProgressManager.instance.tutorialManager.isReturnTutorial) {
            if (ProgressManager.instance.tutorialManager.tutorialSubPage == 102) {
                ProgressManager.instance.dialogManager.RunTutorialScript(14, 1.0f);
                ProgressManager.instance.gameState = ProgressGameState.eTutorialDialog;
                ProgressManager.instance.tutorialManager.EndArrowPage();
            }
        }

        SetSuperRebirthLayout();
    }

    private void SetClose() {
        //취소버튼 닫기동작
        onClosedCallback += CloseThisPopup;
    }

    /// <summary>
    /// Setting selectPage to -1 clears the main tab's selection. SetClose hooks this to
    /// onClosedCallback, and OnClicNo calls it directly.
    /// </summary>
    private void CloseThisPopup() {
        ProgressManager.instance.uiManager.mainMenu.mainTab.selectPage = -1;
    }

    public void SetSuperRebirthLayout() {
        // The slider takes GetRage as a float. The rate label shows superRebirthGage against a
        // fixed 100.
        slider.value = (float)ProgressGlobalData.instance.superRebirth.GetRage();
        superRebirthRateLabel.text = string.Format(ProgressStringSet.instance.GetString(530), ProgressGlobalData.instance.superRebirth.superRebirthGage, 100);

        // The gauge object and the yes label text 521 appear only when isSuperRebirth is set.
        rebirthGauge.SetActive(ProgressGlobalData.instance.superRebirth.isSuperRebirth);
        if (ProgressGlobalData.instance.superRebirth.isSuperRebirth) {
            yesLabel.text = ProgressStringSet.instance.GetString(521);
        }

        premiumRebirthLabel.text = ProgressStringSet.instance.GetString(501);
        superRebirthDescLabel.text = ProgressStringSet.instance.GetString(534);
        superRebirthCubeLabel.text = ProgressStringSet.instance.GetString(531);

        double rewardGold = 50.0;

        int lv = ProgressGlobalData.instance.oopartsManager.GetLevel_Ooparts(15);

        // The gold reward grows by half a unit per level of ooparts 15. Example: level 10 gives 50
        // + 5 = 55.
        rewardGold = rewardGold + (lv * 0.5);

        superRebirthGoldLabel.text = string.Format(ProgressStringSet.instance.GetString(532), rewardGold);
        superRebirthNyancoLabel.text = ProgressStringSet.instance.GetString(533);

        if (ProgressGlobalData.instance.superRebirth.isSuperRebirth) {
            labelPreviewGauge.text = ProgressStringSet.instance.GetString(536);
        }
        else {
            labelPreviewGauge.text = string.Format(ProgressStringSet.instance.GetString(537), ProgressGlobalData.instance.superRebirth.GetRatioPreview());
        }

        // The buff line is shown only when superRebirthClearMainStage is above 0, and that stage
        // is put into its text.
        if (ProgressGlobalData.instance.superRebirth.superRebirthClearMainStage > 0) {
            rebirthBuffInfo.SetActive(true);
            rebirthBuffInfo.GetComponentInChildren<UILabel>().text = string.Format(ProgressStringSet.instance.GetString(538), ProgressGlobalData.instance.superRebirth.superRebirthClearMainStage);

        }
        else {
            rebirthBuffInfo.SetActive(false);
        }




    }

    // Update is called once per frame
    void Update() {

    }

    private void SetCubeBox() {

    }

    private void SetCubeAddition() {
    }

    /// <summary>
    /// This override is empty. The yes button is wired to OnClickRebirthResult in Start, and the
    /// base yes behaviour does not run.
    /// </summary>
    public override void OnClickYes() {
    }

    public override void OnClicNo() {
        base.OnClicNo();

        CloseThisPopup();
    }

    /// <summary>
    /// Both ascend methods close every popup first. The argument to SetAcending tells whether
    /// crystals were used.
    /// </summary>
    public void GoAcend() {
        ProgressPopupManager.instance.ClosePopupAll(true);
        ProgressManager.instance.SetAcending(false);
        
    }

    public void GoAcendUsedCrystal() {
        ProgressPopupManager.instance.ClosePopupAll(true);
        ProgressManager.instance.SetAcending(true);
    }

    public void GoShop() {
        ProgressManager.instance.uiManager.OpenShop();
    }

    public void OnClickRebirthResult() {
        // Rebirth goes on only in dungeon 0 beyond main stage 100; otherwise a toast explains why.
        if (ProgressManager.instance.curDungeonIndex == 0) {

            if (ProgressGlobalData.instance.playInfo_CoreDungeon.curMainStage > 100) {
                string rebirthTitle = string.Empty;

                if (ProgressGlobalData.instance.superRebirth.isSuperRebirth) {
                    rebirthTitle = ProgressStringSet.instance.GetString(521);
                }
                else {
                    rebirthTitle = ProgressStringSet.instance.GetString(327);
                }

                // GoAcend is passed by name as the confirm callback on this popup, so renaming it
                // breaks the confirmation.
                ProgressPopupManager.instance.OpenPopup(rebirthTitle, ProgressStringSet.instance.GetString(328), this, ProgressStringSet.instance.GetString(327), "GoAcend", null, ProgressStringSet.instance.GetString(149), string.Empty, true);
            }
            else {
                ProgressManager.instance.ShowToastMessage(ProgressStringSet.instance.GetString(329), 0);
            }
        }
        else {
            ProgressManager.instance.ShowToastMessage(ProgressStringSet.instance.GetString(326), 0);
        }

        // This runs after every branch, including the toast cases.
        ProgressManager.instance.uiManager.mainMenu.mainTab.selectPage = -1;
    }

    public void OnClickRebirthResultUsingCrystal() {
        if (ProgressManager.instance.curDungeonIndex == 0) {

            if (ProgressGlobalData.instance.playInfo_CoreDungeon.curMainStage > 100) {

                // Without enough crystals, a popup offers GoShop instead of the rebirth.
                if (ProgressGlobalData.instance.curHasCash >= crystalCost) {
                    string rebirthTitle = string.Empty;
                    string rebirthDesc = string.Empty;

                    if (ProgressGlobalData.instance.superRebirth.isSuperRebirth) {
                        rebirthTitle = ProgressStringSet.instance.GetString(535);

                        // The fixed 200 is passed with the crystal cost into format 502.
                        string tCostStr = string.Format(ProgressStringSet.instance.GetString(502), crystalCost, 200);
                        // Super rebirth previews five times the cube total (2.5 * 2), and the
                        // normal premium path previews twice. Example: 100 cubes preview as 500 or
                        // 200.
                        string tCostStr2 = string.Format("{0} {1}", ProgressStringSet.instance.GetString(398), ProgressGlobalData.instance.previewGainedTotalCube * 2.5 * 2);

                        // For Japanese, a counter suffix is appended after the amount.
                        if (ProgressGlobalData.instance.lang == GameLanguege.jp) {
                            rebirthDesc = string.Format("{0}\n\n{1}個", tCostStr, tCostStr2);
                        }
                        else {
                            rebirthDesc = string.Format("{0}\n\n{1}", tCostStr, tCostStr2);
                        }


                    }
                    else {
                        rebirthTitle = ProgressStringSet.instance.GetString(501);

                        string tCostStr = string.Format(ProgressStringSet.instance.GetString(502), crystalCost, 200);
                        string tCostStr2 = string.Format("{0} {1}", ProgressStringSet.instance.GetString(398), ProgressGlobalData.instance.previewGainedTotalCube * 2);

                        if (ProgressGlobalData.instance.lang == GameLanguege.jp) {
                            rebirthDesc = string.Format("{0}\n\n{1}個", tCostStr, tCostStr2);
                        }
                        else {
                            rebirthDesc = string.Format("{0}\n\n{1}", tCostStr, tCostStr2);
                        }

                    }

                    ProgressPopupManager.instance.OpenPopup(rebirthTitle, rebirthDesc, this, ProgressStringSet.instance.GetString(327), "GoAcendUsedCrystal", null, ProgressStringSet.instance.GetString(149), string.Empty, true);

                }
                else {
                    ProgressPopupManager.instance.OpenPopup(ProgressStringSet.instance.GetString(175), ProgressStringSet.instance.GetString(176), this, ProgressStringSet.instance.GetString(235), "GoShop", null, ProgressStringSet.instance.GetString(236), string.Empty, true);
                }


            }
            else {
                ProgressManager.instance.ShowToastMessage(ProgressStringSet.instance.GetString(329), 0);
            }
        }
        else {
            ProgressManager.instance.ShowToastMessage(ProgressStringSet.instance.GetString(326), 0);
        }

        ProgressManager.instance.uiManager.mainMenu.mainTab.selectPage = -1;
    }
}
