// Stand-in for NGUI's UIInput (headless).
using UnityEngine;

/// A text field: value (cut to characterLimit, when above 0) is shown on its label. The host or a test types by
/// setting value.
public class UIInput : MonoBehaviour
{
    public UILabel label;
    public int characterLimit = 0;
    [SerializeField] protected string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            string v = value ?? "";
            if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
            mValue = v;
            if (label != null) label.text = v;
        }
    }
}
