/*
 * On Start, replaces the UILabel's text with string-table entry stringSet unless it is -1, using
 * the object's own UILabel if none is assigned, then has any linked table reposition.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class ProgressLabel : MonoBehaviour
{
    public UILabel label;
    public ProgressTable table;
    public string keyword = "default";
    public int stringSet = -1;

    void Start()
    {
        if (label == null)
        {
            label = GetComponent<UILabel>();
        }

        if (stringSet != -1)
        {
            label.text = ProgressStringSet.instance.GetString(stringSet);
            if (table != null)
            {
                table.SetPosition();
            }
        }
    }



    void Update()
    {

    }
}
