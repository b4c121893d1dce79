/*
 * Fills the reborn box's title, button and description from the string table and wires its button
 * to call methodName on target. The box's own click handler is empty, so all click work happens in
 * that target.
 */
using UnityEngine;

public class ProgressRebornBox : MonoBehaviour
{
    public UILabel rebornLabel;
    public UILabel descLabel;
    public UILabel buttonLabel;

    public UIButton button;
    
    void Start ()
    {
    }

    void Update ()
    {
    }

    public void Init(MonoBehaviour target, string methodName)
    {
        rebornLabel.text = ProgressStringSet.instance.GetString(49);
        buttonLabel.text = ProgressStringSet.instance.GetString(49);
        descLabel.text = ProgressStringSet.instance.GetString(50);

        UIController.instance.MakeEventDelegate(button, target, methodName);
    }

    public void OnClickThis()
    {
    }
}
