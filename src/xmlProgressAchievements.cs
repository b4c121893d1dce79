/*
 * Holds one achievement row. GetName and GetDesc choose Japanese, Korean or English fallback from
 * the current language on each call. The mission and reward fields stay raw integers and a double,
 * with their meaning decided by the code that reads them.
 */
using UnityEngine;

public class xmlProgressAchievements
{
    public int index { get; set; }
    public int order { get; set; }

    public string name_kr { get; set; }
    public string desc_kr { get; set; }

    public string name_jp { get; set; }
    public string desc_jp { get; set; }

    public string name_en { get; set; }
    public string desc_en { get; set; }

    public string GetName()
    {
        if (ProgressGlobalData.instance.lang == GameLanguege.jp)
            return name_jp;
        if (ProgressGlobalData.instance.lang == GameLanguege.kr)
            return name_kr;
        return name_en;
    }

    public string GetDesc()
    {
        if (ProgressGlobalData.instance.lang == GameLanguege.jp)
            return desc_jp;
        if (ProgressGlobalData.instance.lang == GameLanguege.kr)
            return desc_kr;
        return desc_en;
    }

    public int mission_category { get; set; }
    public int mission_type { get; set; }
    public double mission_value { get; set; }
    public int reward_type { get; set; }
    public int reward_value { get; set; }

    public string icon_name { get; set; }
}
