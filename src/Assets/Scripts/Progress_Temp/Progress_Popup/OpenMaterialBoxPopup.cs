/*
 * Rolls four random rewards when a material box is opened, credits each to the global player data
 * at once, then reveals them one at a time on a timed animation. Start calls Init, which builds a
 * BoxTakenInfo for each slot, spawns a grid entry for it and applies the reward. Update then fills
 * the progress bar over 2.5 seconds of unscaled time and shows each entry in turn. When the bar is
 * full, the buttons appear and the description depends on how many of the four rolls were
 * materials. OpenOneMoreBox closes this popup and opens a fresh one, spending one stored box.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System.Text;
using SimpleJSON;

public class OpenMaterialBoxPopup : ProgressOneButtonPopup {
    class BoxTakenInfo {
        public MaterialGiftType type;
        public int index;
        public double count;

        /// <summary>
        /// Picks the reward kind from a single roll: up to 0.65 is material (about 65%), up to 0.75
        /// is nyanco (10%), up to 0.82 is crystal (7%), and the rest is gold (18%).
        /// </summary>
        public BoxTakenInfo() {
            float rand = Random.Range(0f, 1f);

            if (rand <= 0.65f) {
                // Gen Material
                type = MaterialGiftType.eMaterial;

                float rand2 = Random.Range(0f, 1f);
                // The int overload of Random.Range excludes its upper bound, so count is 2 to 5.
                count = Random.Range(2, 6);

                // A second roll picks the material tier: indices 1-7 about 65% of the time, 8-11
                // about 26%, and 12-13 about 9%.
                if (rand2 <= 0.65f) {
                    index = Random.Range(1, 8);
                }
                else if (rand2 <= 0.91f) {
                    index = Random.Range(8, 12);
                }
                else {
                    index = Random.Range(12, 14);
                }
            }
            else if (rand <= 0.75f) {
                type = MaterialGiftType.eNyanco;
                // Gives 6 to 20 nyanco, since the upper bound is exclusive.
                count = Random.Range(6, 21);
            }
            else if (rand <= 0.82f) {
                type = MaterialGiftType.eCrystal;
                // Gives 3 to 10 crystals.
                count = Random.Range(3, 11);
            }
            else {
                type = MaterialGiftType.eGold;
                // Gold is the per-monster gold at the current main stage times 30 to 99; for
                // example, 120 per monster and a roll of 50 gives 6000.
                int durationValue = UnityEngine.Random.Range(30, 100);
                count = ProgressFomulaManager.calculateGainGoldDestroyMonster(ProgressGlobalData.instance.playInfo_CoreDungeon.curMainStage, false) * durationValue;
            }
        }
    }

    public UIGrid takenGrid;
    public UIScrollView scrollView;
    public GameObject takenBoxPrefab;
    /// <summary>
    /// Holds the spawned entries in slot order; Update reveals them by position 0 to 3.
    /// </summary>
    List<ProgressTakenMaterialInfoBox> openedList = new List<ProgressTakenMaterialInfoBox>();

    public int remainBoxCount;
    public GameObject GroupButtons;
    public UIProgressBar openAnimation;
    public UILabel labelRemainMaterialBox;

    /// <summary>
    /// Seconds of unscaled time since Init started the reveal.
    /// </summary>
    float curTick;
    bool isOpening = false;
    /// <summary>
    /// Number of the four rolls that were materials; it selects the final description.
    /// </summary>
    int countMaterial = 0;

    public UISprite textTitle;

    // Use this for initialization
    void Start()
    {
        Init();

        if (ProgressGlobalData.instance.lang == GameLanguege.kr) {
            textTitle.spriteName = "Img_UI_MaterialGet_Text";
        }
        else if (ProgressGlobalData.instance.lang == GameLanguege.jp) {
            textTitle.spriteName = "Img_UI_MaterialGet_Text_jpn";
        }
        else {
            textTitle.spriteName = "Img_UI_MaterialGet_Text_Eng";
        }

        textTitle.MakePixelPerfect();
    }

    // Update is called once per frame
    void Update()
    {
        if (isOpening) {
            // Unscaled time keeps the reveal moving even when Time.timeScale is zero while the
            // popup is up.
            curTick += Time.unscaledDeltaTime;

            openAnimation.value = curTick / 2.5f;

            // Each entry is revealed 0.5 s after the previous one. These checks stay true on later
            // frames, so SetShowInfo is called again every frame until the reveal ends.
            if (curTick >= 0.5f) {
                openedList[0].SetShowInfo();
            }
            if (curTick >= 1f) {
                openedList[1].SetShowInfo();
            }
            if (curTick >= 1.5f) {
                openedList[2].SetShowInfo();
            }
            if (curTick >= 2f) {
                openedList[3].SetShowInfo();
            }
            if (curTick >= 2.5f) {
                isOpening = false;
                openAnimation.gameObject.SetActive(false);

                GroupButtons.SetActive(true);

                // For example, two material rolls out of four select string 434, and none selects
                // 436.
                if (countMaterial >= 3) {
                    descLabel.text = ProgressStringSet.instance.GetString(433);
                }
                else if (countMaterial >= 2) {
                    descLabel.text = ProgressStringSet.instance.GetString(434);
                }
                else if (countMaterial >= 1) {
                    descLabel.text = ProgressStringSet.instance.GetString(435);
                }
                else {
                    descLabel.text = ProgressStringSet.instance.GetString(436);
                }
            }
        }
    }

    public void Init() {
        // Rewards are granted here, before the animation shows them, so they are already applied
        // even if the popup closes before the reveal finishes.
        countMaterial = 0;

        for (int i = 0; i < 4; i++) {
            BoxTakenInfo info = new BoxTakenInfo();

            ProgressTakenMaterialInfoBox box = NGUITools.AddChild(takenGrid.gameObject, takenBoxPrefab).GetComponent<ProgressTakenMaterialInfoBox>();
            box.SetData(info.type, info.index, info.count, false);

            if (info.type == MaterialGiftType.eMaterial) {
                countMaterial++;
            }

            openedList.Add(box);

            if (info.type == MaterialGiftType.eCrystal) {
                ProgressGlobalData.instance.ChangeCash(info.count);
            }
            if (info.type == MaterialGiftType.eNyanco) {
                ProgressGlobalData.instance.ChangeNyanco(info.count);
            }
            if (info.type == MaterialGiftType.eGold) {
                ProgressGlobalData.instance.ChangeGold(info.count);
            }
            if (info.type == MaterialGiftType.eProfileImage) {
                ProgressGlobalData.instance.profileManager.TakeProfileIcon(info.index, true);
            }
            if (info.type == MaterialGiftType.eMaterial) {
                // Material counts are cast to int; the roll always produces whole numbers.
                ProgressGlobalData.instance.ChangeMaterial(info.index, (int)info.count);
            }
        }

        // Lays out the new entries and scrolls back to the start so the first boxes are visible.
        takenGrid.Reposition();

        scrollView.ResetPosition();

        GroupButtons.SetActive(false);

        descLabel.text = ProgressStringSet.instance.GetString(437);

        openAnimation.value = 0;
        isOpening = true;

        // Shows the number of boxes still stored, for example X3.
        labelRemainMaterialBox.text = string.Format("X{0}", ProgressGlobalData.instance.GetCountMaterialBox());
    }

    // 종료 버튼에 직접 배치함.
    public void ClosePopup() {
        // Drops the references to the entries before the base close handler fires onClose.
        openedList.Clear();
        OnClickThis();
    }

    public void RefreshInfo() {
    }

    // 다음 보따리 열기
    public void OpenOneMoreBox() {
        // With no stored boxes left, shows a toast and leaves this popup open.
        if (ProgressGlobalData.instance.GetCountMaterialBox() <= 0) {
            ProgressManager.instance.ShowToastMessage(ProgressStringSet.instance.GetString(438), 0);
            return;
        }

        ClosePopup();

        ProgressPopupManager.instance.OpenPopup("Progress Open MaterialBox Popup", string.Empty, string.Empty, null, ProgressStringSet.instance.GetString(150) /* 확인 */, string.Empty, true);
        // The box is spent after the new popup is opened. Unity calls that popup's Start later, so
        // its remaining-count label shows the reduced number.
        ProgressGlobalData.instance.ChangeMaterialBox(-1);
    }
}
