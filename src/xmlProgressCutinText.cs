/*
 * Holds one cut-in text row keyed by job and skill_id. desc picks Japanese, Korean or English
 * fallback from the current language on each read.
 */
using UnityEngine;

public class xmlProgressCutinText
{
    public int index { get; set; }
    public string job { get; set; }
    public int skill_id { get; set; }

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
}
