/*
 * Holds one material row. name and desc pick Japanese, Korean or, for any other language, English
 * from ProgressGlobalData.instance.lang on every read, so a language change shows on the next
 * access without reloading. The other properties hold the row's grade, icon, stage range and make
 * values as loaded.
 */
using UnityEngine;

public class xmlMaterial
{
    public int index { get; set; }
    public int grade { get; set; }

    /// <summary>
    /// Recomputed on every read. Any language other than jp or kr gets the English text.
    /// </summary>
    public string name
    {
        get
        {
            if (ProgressGlobalData.instance.lang == GameLanguege.jp)
                return name_jp;
            if (ProgressGlobalData.instance.lang == GameLanguege.kr)
                return name_kr;
            return name_en;
        }
    }
    public string name_kr { get; set; }
    public string name_jp { get; set; }
    public string name_en { get; set; }

    public string icon_name { get; set; }
    public string desc
    {
        get
        {
            if (ProgressGlobalData.instance.lang == GameLanguege.jp)
                return desc_jp;
            if (ProgressGlobalData.instance.lang == GameLanguege.kr)
                return desc_kr;
            return desc_en;
        }
    }

    public string desc_kr { get; set; }
    public string desc_jp { get; set; }
    public string desc_en { get; set; }

    public int desc_index { get; set; }
    public int taken_stage_min { get; set; }
    public int taken_stage_max { get; set; }
    public int make_count { get; set; }
    public int make_cost { get; set; }

    public override string ToString()
    {
        return null;
    }
}
