/*
 * Centres the title icon and label as one row, with a 5-unit gap, when the popup starts.
 */
using UnityEngine;

public class RetryPopup : ProgressTwoButtonPopup {
    public UISprite titleIcon;

    // Use this for initialization
    void Start() {
        // This is the integer half of the combined width. Each element is placed at its right edge
        // minus half its width.
        int tTitleLablePos = (titleIcon.width + titleLabel.width + 5) / 2;


        float tStartX = -tTitleLablePos;

        tStartX = tStartX + titleIcon.width;
        titleIcon.transform.localPosition = new Vector3(tStartX - titleIcon.width / 2, 0f);

        tStartX = tStartX + 5 + titleLabel.width;
        titleLabel.transform.localPosition = new Vector3(tStartX - titleLabel.width / 2, 0f);

    }

    public int returnStage = 201;
    // Update is called once per frame
    void Update() {

    }
}
