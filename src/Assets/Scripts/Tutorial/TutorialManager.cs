/*
 * Holds tutorial progress: the current page, a sub page and a set of per-feature flags. For jp and
 * kr they are loaded from obscured prefs; for other languages they are cleared and saved. Start
 * also turns flags off based on the player's cleared stage and ascension count. Update shows each
 * tutorial object whose activePage is at or below the current page, and it runs once until Next
 * advances the page and clears isUpdate.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class TutorialManager : MonoBehaviour
{
	public bool isUpdate = false;
	
    public TutorialController[] tutorials;

	public int tutorialPage = 1;
    public bool isTutorial = false;

	public bool isFirstDungeon = false; //보스 - 제련 튜토리얼이 끝난후

	public bool isShopTutorial = false;

	public bool isItemTutorial = false;

	public bool isAdTutorial = false;

	public bool isMaterialTutorial = false;

    public bool isCostumeTutorial = false;

	public bool isHeadOrAccTutorial = false;
	
	public bool isReturnTutorial = false;

	public bool isAfterReturnTutorial = false;

    public bool isMakeEquipmentTutorial = false;

    public int tutorialSubPage;
    public void Awake()
    {
        // Start replaces this value in both branches, loading it from prefs with a default of 0 or
        // setting 0 outside jp and kr.
        tutorialSubPage = 11; 
    }

    // Use this for initialization
    void Start () {
        if (ProgressGlobalData.instance.lang == GameLanguege.jp || ProgressGlobalData.instance.lang == GameLanguege.kr) { 
		    bool isOn = true;
            // Every flag defaults to true, so a fresh install starts at page 1 with all tutorials
            // pending.
            isTutorial = ObscuredPrefs.GetBool("is_tutorial", isOn);
            tutorialPage = ObscuredPrefs.GetInt("tutorial_page", 1);
            tutorialSubPage = ObscuredPrefs.GetInt("tutorial_sub_page", 0);
            isFirstDungeon = ObscuredPrefs.GetBool("is_first_dungeon", isOn);
            isShopTutorial = ObscuredPrefs.GetBool("is_shop_tutorial", isOn);
            isItemTutorial = ObscuredPrefs.GetBool("is_item_tutorial", isOn);
            isAdTutorial = ObscuredPrefs.GetBool("is_ad_tutorial", isOn);
            isMaterialTutorial = ObscuredPrefs.GetBool("is_material_tutorial", isOn);
            isCostumeTutorial = ObscuredPrefs.GetBool("is_costume_tutorial", isOn);
            isHeadOrAccTutorial = ObscuredPrefs.GetBool("is_head_or_acc_tutorial", isOn);
            isReturnTutorial = ObscuredPrefs.GetBool("is_return_tutorial", isOn);
            isAfterReturnTutorial = ObscuredPrefs.GetBool("is_after_return_tutorial", isOn);
            isMakeEquipmentTutorial = ObscuredPrefs.GetBool("is_make_equipment_tutorial", isOn);

            // Clearing stage 50 or later retires the first-dungeon tutorial. The change is saved
            // only when the flag was still on.
            if (ProgressGlobalData.instance.playInfo_CoreDungeon.lastestClearMainStage_Version3 >= 50) {
                if (isFirstDungeon) {
                    isFirstDungeon = false;
                    SaveTutorialBoolean();
                }
            }

            // Past stage 100, the main tutorial ends at page 13 and most feature flags are
            // cleared. countAcending >= 0 holds for any non-negative count, so the stage test
            // decides.
            if (ProgressGlobalData.instance.playInfo_CoreDungeon.lastestClearMainStage_Version3 > 100 &&
                ProgressGlobalData.instance.playingInfomation.countAcending >=0) {
                if (isTutorial) {
                    isTutorial = false;
                    tutorialPage = 13;
                    SaveTutorial();
                }

                isFirstDungeon = false;
                isMaterialTutorial = false;
                isCostumeTutorial = false;
                isHeadOrAccTutorial = false;
                isReturnTutorial = false;
                SaveTutorialBoolean();
            }

            // At least one ascension plus a current stage above 11 turns off the after-return
            // tutorial.
            if (ProgressGlobalData.instance.playingInfomation.countAcending >= 1 &&
                ProgressGlobalData.instance.playInfo_CoreDungeon.currentDungeonStage >11)
            {
                isAfterReturnTutorial = false;
                SaveTutorialBoolean();
            }
        }
        else {
            // Other languages get every tutorial disabled and the page set to 13, and both are
            // saved so later loads match.
            isTutorial = false;
            tutorialPage = 13;
            tutorialSubPage = 0;
            isFirstDungeon = false;
            isShopTutorial = false;
            isItemTutorial = false;
            isAdTutorial = false;
            isMaterialTutorial = false;
            isCostumeTutorial = false;
            isHeadOrAccTutorial = false;
            isReturnTutorial = false;
            isAfterReturnTutorial = false;
            isMakeEquipmentTutorial = false;
            SaveTutorial();
            SaveTutorialBoolean();
        }
    }
	
	// Update is called once per frame
	void Update () {

		// isUpdate makes the body run once. Next clears it so the visibility pass repeats for the
		// new page.
		if(isUpdate) return;

		if(isTutorial)
		{
			for(int i=0; i<tutorials.Length; i++)
			{
				// Pages accumulate: with tutorialPage 3, objects whose activePage is 1, 2 or 3 are
				// shown and higher ones are hidden.
				if(tutorials[i].activePage <= tutorialPage)
				{
					tutorials[i].gameObject.SetActive(true);
				}
				else
				{
					tutorials[i].gameObject.SetActive(false);
				}
			}

			// On page 6 the resource bar's tween starts from y -236. When no main-menu page is
			// active, the bar is also placed there.
			if(tutorialPage == 6)
			{
				if(ProgressManager.instance.uiManager.mainMenu.activePage < 0)
				{
					ProgressManager.instance.uiManager.mainMenu.resourcePosition.localPosition = new Vector3(0, -236, 0);
					ProgressManager.instance.uiManager.mainMenu.resourceTween.from = new Vector3(0,-236,0);
					
				}
				else
				{
					ProgressManager.instance.uiManager.mainMenu.resourceTween.from = new Vector3(0,-236,0);
				}
			}

		}
		isUpdate = true;
	}

    public void StartTutorial()
    {
        
    }

    public void Next()
    {
        // Only the page is saved here. isTutorial and the feature flags need SaveTutorial or
        // SaveTutorialBoolean.
        tutorialPage++;
        isUpdate = false;
        ObscuredPrefs.SetInt("tutorial_page", tutorialPage);
    }

    public ProgressTutorialArrow tutorialArrow;

    public void StartArrowPage(Vector3 position, Vector3 localPosition)
    {
        // The arrow and the balloon manager are switched as a pair, and EndArrowPage reverses
        // both.
        tutorialArrow.gameObject.SetActive(true);
        tutorialArrow.SetOriginal(position, localPosition);
        ProgressBalloonManager.instance.Off();
    }

    public void EndArrowPage()
    {
        tutorialArrow.gameObject.SetActive(false);
        ProgressBalloonManager.instance.On();
    }

	public void SaveTutorial()
	{
		ObscuredPrefs.SetBool("is_tutorial", isTutorial);
		ObscuredPrefs.SetInt("tutorial_page", tutorialPage);
	}

    public void SaveSubPage()
    {
        ObscuredPrefs.SetInt("tutorial_sub_page", tutorialSubPage);
    }

	/// <summary>
	/// Writes every feature flag under the keys Start reads, but not is_tutorial or the page
	/// counters.
	/// </summary>
	public void SaveTutorialBoolean()
	{
		ObscuredPrefs.SetBool("is_return_tutorial", isReturnTutorial);
		ObscuredPrefs.SetBool("is_first_dungeon", isFirstDungeon);
		ObscuredPrefs.SetBool("is_shop_tutorial", isShopTutorial);
		ObscuredPrefs.SetBool("is_item_tutorial", isItemTutorial);
		ObscuredPrefs.SetBool("is_ad_tutorial", isAdTutorial);
		ObscuredPrefs.SetBool("is_material_tutorial", isMaterialTutorial);
		ObscuredPrefs.SetBool("is_costume_tutorial", isCostumeTutorial);
		ObscuredPrefs.SetBool("is_head_or_acc_tutorial", isHeadOrAccTutorial);
		ObscuredPrefs.SetBool("is_after_return_tutorial", isAfterReturnTutorial);
        ObscuredPrefs.SetBool("is_make_equipment_tutorial", isMakeEquipmentTutorial);
	}
}
