/*
 * Sets up a limited package offer screen: a headline built from string 555 with 50 substituted,
 * centred next to its sprite, and one initialised box per listed package. Two buttons each open a
 * scroll popup of string-table text with string 235 on its button.
 */
using UnityEngine;
using System.Collections.Generic;

public class LimitPackagePopup : ProgressOneButtonPopup {
    public UILabel       label;
    public UISprite      sprite;
    public List<ProgressLimitPackageBox> packageboxList = new List<ProgressLimitPackageBox>();

	void Start () {
        label.text = string.Format(ProgressStringSet.instance.GetString(555), 50);
        float totalWidth = (sprite.width + label.width + 5) / 2;
        float x = -totalWidth;
        sprite.transform.localPosition = new Vector3(x + sprite.width / 2, sprite.transform.localPosition.y, 0);
        label.transform.localPosition = new Vector3(x + 5 + sprite.width + label.width / 2, sprite.transform.localPosition.y, 0);
        for (int i = 0; i < packageboxList.Count; i++)
        {
            // Each box gets an id counting up from 38 plus its list position, so reordering
            // packageboxList changes which id each box shows.
            packageboxList[i].Init(38 + i, i);
        }
	}
	
	void Update () {
	
	}

    public void OnClickRiyoukiyaku()
    {
        ProgressPopupManager.instance.OpenPopup("Progress One Button Scroll Popup", ProgressStringSet.instance.GetString(547), ProgressStringSet.instance.GetString(548), null, ProgressStringSet.instance.GetString(235), string.Empty);
    }

    public void OnClickTokutei()
    {
        ProgressPopupManager.instance.OpenPopup("Progress One Button Scroll Popup", ProgressStringSet.instance.GetString(549), ProgressStringSet.instance.GetString(550), null, ProgressStringSet.instance.GetString(235), string.Empty);
    }

}
