/*
 * Builds and maintains the grid of ooparts boxes from the manager's list, which the oparts
 * property re-reads on every access. Init and RemoveAllAndReInit create boxes for the first three
 * entries whatever their level, and for later entries only when their level is above zero.
 * opartsList keeps every created box so that Refresh and RefreshAllButton can find a box by
 * thisIndex. Summoning, confirming and resetting go through the manager and popups, and many paths
 * end by refreshing summonBox and repositioning the grid.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProgressOopartsMenu : MonoBehaviour
{
    public UIScrollView totemScrollView;
    public UIGrid totemGrid;
    public GameObject oopartsBoxPrefab;
    public GameObject oopartsResultPopupPrefab;
    public GameObject resetoopartPopupPrefab;
    public ProgressSummonOopartsBox summonBox;
    private List<ProgressOopartsBox> opartsList = new List<ProgressOopartsBox>();
    /// <summary>
    /// This property is not cached, so each access reflects the manager's current list.
    /// </summary>
    private List<ProgressOpartsPacket> oparts
    {
        get { return ProgressGlobalData.instance.oopartsManager.oopartsList; }
    }

    // Use this for initialization
    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {
    }

    // OOparts를 초기화 합니다.
    public void Init()
    {
        // 짐마귀는 빼고 3개 뿌린다.
        for (int i = 0; i < 3; ++i)
        {
            // The first three entries get a box whatever their level, so the manager list must
            // hold at least three entries.
            ProgressOopartsBox _box = NGUITools.AddChild(totemGrid.gameObject, oopartsBoxPrefab).GetComponent<ProgressOopartsBox>();
            _box.Init(oparts[i].index, oparts[i].level, 0);

            opartsList.Add(_box);
        }

        // Entries from the fourth on need a level above zero here; RemoveAllAndReInit additionally
        // requires index >= 0.
        for (int i = 3; i < oparts.Count; ++i)
        {
            /// 성좌마귀는 갯수가 변동
            if (oparts[i].level > 0)
            {
                ProgressOopartsBox _box = NGUITools.AddChild(totemGrid.gameObject, oopartsBoxPrefab).GetComponent<ProgressOopartsBox>();
                _box.Init(oparts[i].index, oparts[i].level, 0);

                opartsList.Add(_box);
            }
        }

        totemGrid.Reposition();
        // ResetPosition runs after Reposition so the scroll view measures the final grid bounds.
        totemScrollView.ResetPosition();
    }
    public void OnClickBuyOoparts()
    {
        /// check cube is enough
        double cost = ProgressGlobalData.instance.oopartsManager.GetCost_NextSummonOoparts();
        // With too few cubes the method returns without a message or a refresh.
        if (cost > ProgressGlobalData.instance.curHasCube)
        {
            return;
        }
        int resultIndex = ProgressGlobalData.instance.oopartsManager.Summon_OopartsRandom();
        // A non-positive result counts as a failed summon and gets a plain message popup; any
        // other value opens the result popup for that entry.
        if(resultIndex <= 0)
        {
            ProgressPopupManager.instance.OpenPopup(ProgressStringSet.instance.GetString(48), ProgressStringSet.instance.GetString(278), true);
        }
        else
        {
            ProgressNonButtonPopup _resultPopup = ProgressPopupManager.instance.OpenPopup
                (oopartsResultPopupPrefab
                , ProgressStringSet.instance.GetString(48)    //"Cube 소환"
                , string.Empty
                , null, ProgressStringSet.instance.GetString(279), string.Empty, false);
            _resultPopup.GetComponent<OopartsResultPopup>().SetOoparts(resultIndex);
        }

        summonBox.Refresh();
    }

    // Remove the All of OopartsBox Info
    public void RemoveAll()
    {
        for (int i = 0; i < opartsList.Count; i++)  // delete cube
        {
            opartsList[i].Remove();
        }
        // The list is cleared after the boxes are removed. Rebuilding without RemoveAll would
        // duplicate boxes, because Init only appends.
        opartsList.Clear();
    }
    public void RemoveAllAndReInit()
    {
        RemoveAll();
        //짐마귀는 빼고 3개 뿌린다.
        for (int i = 0; i < 3; ++i)
        {
            ProgressOopartsBox _box = NGUITools.AddChild(totemGrid.gameObject, oopartsBoxPrefab).GetComponent<ProgressOopartsBox>();
            _box.Init(oparts[i].index, oparts[i].level, 0);

            opartsList.Add(_box);
        }

        for (int i = 3; i < oparts.Count; ++i)
        {
            /// 성좌마귀는 갯수가 변동
            if (oparts[i].index >= 0
                && oparts[i].level > 0)
            {
                ProgressOopartsBox _box = NGUITools.AddChild(totemGrid.gameObject, oopartsBoxPrefab).GetComponent<ProgressOopartsBox>();
                _box.Init(oparts[i].index, oparts[i].level, 0);

                opartsList.Add(_box);
            }
        }
        /// Summon Box 리프레시
        summonBox.Refresh();

        totemGrid.Reposition();
        totemScrollView.ResetPosition();
    }
    public void OnConfimOOparts()
    {
        // 1. Cube Init
        // 2. 초기 짐마귀도 추가.
        AddOoparts(ProgressGlobalData.instance.oopartsManager.lastestSummonOopartIndex, 1, 0);
        // Boxes 1 and 2 are added at level 0 only when no box numbered 1 exists yet.
        ProgressOopartsBox firstObj = opartsList.Find((ProgressOopartsBox ooparts) => { return ooparts.thisIndex == 1; });
        if (firstObj == null) /// 초제 마귀가 갖춰진 것이 아니라면
        {
            AddOoparts(1, 0, 0);
            AddOoparts(2, 0, 0);
        }

        // Options are recalculated after the boxes are added; the scroll view position is not
        // reset here.
        ProgressGlobalData.instance.oopartsManager.Calcaulate_AllOptions();
        totemGrid.Reposition();
    }
    /// <summary>
    /// This helper does not reposition the grid; its callers do that after adding.
    /// </summary>
    private void AddOoparts(int index, int level = 0, int redcubeLevel = 0)
    {
        // Add Button
        ProgressOopartsBox _box = NGUITools.AddChild(totemGrid.gameObject, oopartsBoxPrefab).GetComponent<ProgressOopartsBox>();
        _box.Init(index, level, redcubeLevel);
        opartsList.Add(_box);
    }

    // Reset the all ooparts
    public void OnClickResetOoparts()
    {
        // The reset popup opens only when Calcaulate_AllCube(false) returns a positive total;
        // otherwise a green toast is shown.
        if (ProgressGlobalData.instance.oopartsManager.Calcaulate_AllCube(false) > 0)
        {
            ProgressNonButtonPopup _resetPopup = ProgressPopupManager.instance.OpenPopup
                (resetoopartPopupPrefab
                , ProgressStringSet.instance.GetString(280)    //"Oparts 초기화"
                , ProgressStringSet.instance.GetString(281)
                , null, ProgressStringSet.instance.GetString(149), string.Empty, true);
            _resetPopup.GetComponent<OopartsResetPopup>().InitOopartsInfo();
            summonBox.Refresh();
        }
        else
        {
            ProgressManager.instance.ShowToastMessage(ProgressStringSet.instance.GetString(282), ProgressToastMessageType.Green);
        }
    }

    public void Refresh(int index, int level, int _redcubeLevel)    //index, level 
    {
        ProgressOopartsBox itemBox = opartsList.Find((ProgressOopartsBox obj) => { return obj.thisIndex == index; });
        if (itemBox != null)
        {
            itemBox.Refresh(level, _redcubeLevel);
        }
        // Box 3 is added once packet 1 reaches level 1 or more; the Find keeps it from being added
        // twice.
        ProgressOopartsBox thirdBox = opartsList.Find((ProgressOopartsBox a) => { return a.thisIndex == 3; });
        if (thirdBox == null)
        {
            ProgressOpartsPacket pack = ProgressGlobalData.instance.oopartsManager.FindOpartsPacket(1);
            if (pack.level > 0)
            {
                // player_oparts_3을 만든다.
                AddOoparts(3, 0, 0);
                totemGrid.Reposition();
            }
        }

        summonBox.Refresh();
    }

    public void SetCube(double cube)
    {
    }

    public void RefreshAllButton()
    {
        // Each box's level is re-read from the manager, and the red cube level is passed as 0.
        opartsList.ForEach(box => box.Refresh(ProgressGlobalData.instance.oopartsManager.GetLevel_Ooparts(box.thisIndex), 0));
        summonBox.Refresh();
    }

    public void Open()
    {
        // The tutorial arrow is shown only on sub-page 202 after the return tutorial.
        if (ProgressManager.instance.tutorialManager.isAfterReturnTutorial
            && ProgressManager.instance.tutorialManager.tutorialSubPage == 202)
        {
            ProgressManager.instance.tutorialManager.StartArrowPage(Vector3.zero, new Vector3(290, -40));
        }
        summonBox.Refresh();
        totemGrid.Reposition();
        totemScrollView.ResetPosition();
    }
}
