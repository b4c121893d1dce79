/*
 * Fills two rows of labels, a heading with a fixed list of roles and a sound heading with its
 * text. It centres each row's pair side by side.
 */
using UnityEngine;

public class SteprollPopup : ProgressOneButtonPopup {
    public UILabel stepNameLabel;
    public UILabel stepPositionLabel;
    public UILabel soundNameLabel;
    public UILabel soundLabel;

    public UITable[] tables;

    // Use this for initialization
    void Start() {
        stepNameLabel.text = ProgressStringSet.instance.GetString(125);
        // This text is fixed in code, not taken from the string set, so it does not change with
        // the language.
        stepPositionLabel.text = "DANCER\nDRUNKEN MAN\nSA JANG <<BOSS>>\nCHEF\nSLAVE ARTIST\nSCV";

        soundNameLabel.text = ProgressStringSet.instance.GetString(127);

        soundLabel.text = ProgressStringSet.instance.GetString(128);


        // The left edge is minus half the pair's width. Example: widths 100 and 200 give a start
        // of -150, the name centred at -100 and the list at 50.
        float tWidth = (stepNameLabel.width + stepPositionLabel.width) / 2;
        float tStartX = 0 - tWidth;

        stepNameLabel.transform.localPosition = new Vector3(tStartX + stepNameLabel.width / 2, stepNameLabel.transform.localPosition.y);
        stepPositionLabel.transform.localPosition = new Vector3(tStartX + (stepNameLabel.width + stepPositionLabel.width / 2), stepPositionLabel.transform.localPosition.y);

        tWidth = (soundNameLabel.width + soundLabel.width) / 2;
        tStartX = 0 - tWidth;

        soundNameLabel.transform.localPosition = new Vector3(tStartX + soundNameLabel.width / 2, soundNameLabel.transform.localPosition.y);
        soundLabel.transform.localPosition = new Vector3(tStartX + (soundNameLabel.width + soundLabel.width / 2), soundLabel.transform.localPosition.y);
    }

    // Update is called once per frame
    void Update() {

    }
}
