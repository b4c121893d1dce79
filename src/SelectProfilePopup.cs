/*
 * Lists one selectable icon per entry in profileManager.dbProfileInfo and highlights the current
 * profile. Init rebuilds the grid. ChangeSelect stores a new index in the profile manager, and
 * RefreshSelector then re-marks the icons.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectProfilePopup : ProgressOneButtonPopup {
    public UISprite titleIconSprite;
    public UIGrid iconsGrid;
    public UIScrollView iconsScroll;
    public GameObject profileIcon_SlotPrefab;

    public List<ProgressProfileIconController> listIcons = new List<ProgressProfileIconController>();

    // Use this for initialization
    void Start() {
        Init();
    }

    // Update is called once per frame
    void Update() {

    }

    private void Init() {

        // Icons from an earlier build are destroyed before the list is cleared, so a rebuild does
        // not duplicate them.
        for (int i = 0; i < listIcons.Count; i++) {
            DestroyObject(listIcons[i].gameObject);
        }

        listIcons.Clear();


        for (int i = 0; i < ProgressGlobalData.instance.profileManager.dbProfileInfo.Count; ++i) {
            ProgressProfileIconController profile = NGUITools.AddChild(iconsGrid.gameObject, profileIcon_SlotPrefab).GetComponent<ProgressProfileIconController>();
            // Each icon gets this popup and its profile index, which RefreshSelector compares with
            // curProfile_Index.
            profile.Init(this, ProgressGlobalData.instance.profileManager.dbProfileInfo[i].index);

            listIcons.Add(profile);
        }


        iconsGrid.Reposition();
        iconsScroll.ResetPosition();

        float titleWidth = (titleIconSprite.width + titleLabel.width + 5) / 2;
        float tStartX = 0 - titleWidth;
        titleIconSprite.transform.localPosition = new Vector3(tStartX + titleIconSprite.width / 2, 0f);

        titleLabel.transform.localPosition = new Vector3(tStartX + titleIconSprite.width + titleLabel.width / 2 + 5f, 0f);

        // This comes after ResetPosition, so the small scroll starts from the reset position.
        iconsScroll.Scroll(-0.1f);
        RefreshSelector();
    }

    public void ChangeSelect(int _index) {
        ProgressGlobalData.instance.profileManager.SetCurrentIndex(_index);
        RefreshSelector();
    }

    public void RefreshSelector() {
        // Icons whose index matches the current profile get the selector, and all others lose it.
        for (int i = 0; i < listIcons.Count; i++) {
            if (ProgressGlobalData.instance.profileManager.curProfile_Index == listIcons[i].thisIndex) {
                listIcons[i].SetSelector();
            }
            else {
                listIcons[i].DisableSelector();
            }
        }
    }
}
