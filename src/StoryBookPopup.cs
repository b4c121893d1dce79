/*
 * Shows a story book with four chapter tabs. Start centres the title, builds the tab labels from
 * string 325 numbered 1 to 4, and opens page 0. Switching page removes every box and refills the
 * grid. Only the first chapter lists entries, one per story whose target script the player has
 * read. Other pages show the guide object instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoryBookPopup : ProgressOneButtonPopup {
    public UISprite titleIcon;
    public MTab tab;
    public GameObject storyboxPrefab;
    public UIGrid grid;

    public List< ProgressStoryBox> boxList;

    public GameObject guideObject;

    /// <summary>
    /// This starts at -1, so the first OnPage(0) call from Start is not skipped.
    /// </summary>
    private int currentPage = -1;

    // Use this for initialization
    void Start() {
        float titleWidth = (titleIcon.width + titleLabel.width + 5) / 2;
        float tStartX = 0 - titleWidth;

        tStartX = tStartX + titleIcon.width;
        titleIcon.transform.localPosition = new Vector3(tStartX - titleIcon.width / 2, 0f);

        tStartX = tStartX + titleLabel.width + 5;
        titleLabel.transform.localPosition = new Vector3(tStartX - titleLabel.width / 2, 0f);

        string[] titles = new string[4];

        for (int i = 0; i < 4; ++i) {
            titles[i] = string.Format(ProgressStringSet.instance.GetString(325), i + 1);
        }

        tab.Init(4, OnPage, titles);
        tab.SetLabelSize(130, 30);

        OnPage(0);
    }
	
    // Update is called once per frame
    void Update() {

    }

    void OnPage(int page) {
        // Selecting the page already shown does nothing.
        if (currentPage != page) {
            currentPage = page;

      

            	RemoveAll();

            AddChapter();
        }
    }

    void RemoveAll() {
       	for (int i = 0; i < boxList.Count;++i)
		{
			boxList[i].Remove();
		}

		boxList.Clear();
    }

    void AddChapter() {
        if (currentPage == 0) {
            // Page 0 maps to chapter 1.
            List<xmlProgressStoryBookData> storylist = ProgressGlobalData.instance.FindStoryBookByChapter(currentPage + 1);

            List< int > readID = ProgressManager.instance.dialogManager.GetReadScriptID();

            for (int i = 0; i < storylist.Count; i++) {
                // A box is added for each matching read ID, so a repeated ID in the read list
                // gives a repeated box.
                for (int j = 0; j < readID.Count; j++) {
                    if (readID[j] == storylist[i].target_index) {
                        ProgressStoryBox story = NGUITools.AddChild(grid.gameObject, storyboxPrefab).GetComponent<ProgressStoryBox>();
                        story.Set(storylist[i].index, storylist[i].target_index, storylist[i].name, storylist[i].desc, storylist[i].stage, storylist[i].icon_name, false);

                        boxList.Add(story);

                    }
                }
            }

            grid.Reposition();

            // The guide is hidden while chapter content is shown.
            guideObject.SetActive (false);
        }
        else {
            guideObject.SetActive(true);
        }
    }
}
