/*
 * Sets up the special-box package popup: centres an icon and its title label side by side and
 * initialises each package box found under the grid.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System.Text;
using SimpleJSON;

public class PackagePopup : ProgressOneButtonPopup {
    public UILabel label;
    public UISprite sprite;
    public UIGrid grid;
    public List<ProgressPackageBox> packageboxList;

    // Use this for initialization
    void Start()
    {
        label.text = ProgressStringSet.instance.GetString(459); //특별상자

        // Half the combined width of sprite, label and a 5-unit gap. The widths are ints, so a
        // sprite of 40 and a label of 100 give 145 / 2 = 72, and the pair then spans from -72 to
        // about +73.
        float TotalWith = (sprite.width + label.width + 5) / 2;
        float firstposition = 0 - TotalWith;

        sprite.transform.localPosition = new Vector3(firstposition + sprite.width / 2, sprite.transform.localPosition.y, 0);
        label.transform.localPosition = new Vector3(firstposition + 5 + sprite.width + label.width / 2, sprite.transform.localPosition.y, 0);

        packageboxList = new List<ProgressPackageBox>(grid.GetComponentsInChildren<ProgressPackageBox>());
        for(int i = 0;i < packageboxList.Count; i++)
        {
            // Boxes get consecutive ids starting at 24, in child order.
            packageboxList[i].Init(24 + i);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
