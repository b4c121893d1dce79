/*
 * Confirms buying the next ooparts for cubes. Start centres the title, shows the price and, at one
 * tutorial step, starts its dialog. Update keeps looking up the ooparts menu until it finds one.
 * OnClickYes then warns of too few cubes, hands the purchase to that menu, or shows a wait message
 * while no menu has been found.
 */
using UnityEngine;

public class BuyOopartsPopup : ProgressTwoButtonPopup
{
    public UILabel requeredCubeDescLabel;
    public UILabel requeredCubeNumberLabel;
    public UISprite titleIcon;

    ProgressOopartsMenu oopartsMenu;

    void Start()
    {
        int totalWidth = (titleIcon.width + titleLabel.width + 5) / 2;
        float origin = -totalWidth;

        titleIcon.transform.localPosition = new Vector3(origin + titleIcon.width / 2, titleIcon.transform.localPosition.y, 0);
        titleLabel.transform.localPosition = new Vector3(origin + titleIcon.width + 5 + titleLabel.width / 2, titleLabel.transform.localPosition.y, 0);

        SetCubeBox();

        // Only in the after-return tutorial on sub-page 202 does opening this popup run dialog
        // script 16, switch to the tutorial dialog state and end the arrow page.
        if (ProgressManager.instance.tutorialManager.isAfterReturnTutorial && ProgressManager.instance.tutorialManager.tutorialSubPage == 202)
        {
            ProgressManager.instance.dialogManager.RunTutorialScript(16, 1.0f);
            ProgressManager.instance.gameState = ProgressGameState.eTutorialDialog;
            ProgressManager.instance.tutorialManager.EndArrowPage();
        }
    }

    void Update()
    {        
        // FindObjectOfType runs every frame until a menu exists, so clicks before then take the
        // wait path in OnClickYes.
        if (oopartsMenu == null)
            oopartsMenu = GameObject.FindObjectOfType(typeof(ProgressOopartsMenu)) as ProgressOopartsMenu;
    }

    public override void OnClickYes()
    {
        double price = ProgressGlobalData.instance.oopartsManager.GetCost_NextSummonOoparts();

        if (price > ProgressGlobalData.instance.curHasCube)
        {
            ProgressManager.instance.ShowToastMessage(ProgressStringSet.instance.GetString(253),0); // "큐브가 부족합니다."
        }
        else
        {
            // Without a menu this returns without calling base.OnClickYes. The short-of-cubes path
            // does fall through to it.
            if (oopartsMenu != null)
            {
                base.OnClickYes();
                oopartsMenu.OnClickBuyOoparts();
                return;
            }

            ProgressManager.instance.ShowToastMessage("오파츠 감정중입니다. 잠시만 기다려 주십시오.",0);
            return;
        }

        base.OnClickYes();
    }

    void SetCubeBox()
    {
        int nth = ProgressGlobalData.instance.oopartsManager.GetCountSummon_Ooparts();
        double price = ProgressFomulaManager.calculateCostSummonOoparts(nth);

        requeredCubeDescLabel.text = ProgressStringSet.instance.GetString(85);
        requeredCubeNumberLabel.text = NumberConverter.Convert(price);
    }
}
