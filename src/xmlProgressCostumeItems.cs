/*
 * Holds one costume row. name, desc and desc_option each pick Japanese, Korean or, for any other
 * language, English from ProgressGlobalData.instance.lang when read. The rest holds job, prefab,
 * two option type/value pairs and purchase data as loaded.
 */
using UnityEngine;

public class xmlProgressCostumeItems
{
    public int index { get; set; }

    public int job_type { get; set; }

    public int prefab_index { get; set; }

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

    /// <summary>
    /// Chosen the same way as name and desc: jp, then kr, and English for every other language.
    /// </summary>
    public string desc_option
    {
        get
        {
            if (ProgressGlobalData.instance.lang == GameLanguege.jp)
                return desc_option_jp;
            if (ProgressGlobalData.instance.lang == GameLanguege.kr)
                return desc_option_kr;
            return desc_option_en;
        }
    }

    public string name_kr { get; set; }
    public string name_jp { get; set; }
    public string name_en { get; set; }

    public string desc_kr { get; set; }
    public string desc_jp { get; set; }
    public string desc_en { get; set; }

    public string desc_option_kr { get; set; }
    public string desc_option_jp { get; set; }
    public string desc_option_en { get; set; }

    public string prefab_name { get; set; }

    /// <summary>
    /// Options come as type and value pairs; option1_value belongs with option1_type, and likewise
    /// for option2.
    /// </summary>
    public int option1_type { get; set; }
    public int option1_value { get; set; }
    public int option2_type { get; set; }
    public int option2_value { get; set; }

    /// <summary>
    /// Kept as an int rather than a bool, so readers must compare against the values the data uses.
    /// </summary>
    public int is_possible_buy { get; set; }
    public int price_type { get; set; }
    public int price { get; set; }
}
