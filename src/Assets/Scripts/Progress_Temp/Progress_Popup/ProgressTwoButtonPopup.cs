/*
 * Adds yes and no buttons to the base popup. SetPopup binds each button first to this popup's own
 * handler and then, when a target is given, to a method on that object. The MakeYesButtonEvent
 * overloads add further yes handlers that take three or four arguments. Both OnClickYes and
 * OnClicNo fire onClosedCallback when it is set, then onClose.
 */
using UnityEngine;

public class ProgressTwoButtonPopup : ProgressNonButtonPopup {
    public UILabel yesLabel;
    public UIButton yesButton;

    public UILabel noLabel;
    public UIButton noButton;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void SetPopup(string title, string context, MonoBehaviour target1, string buttonName1, string buttonMethod1, 
                        MonoBehaviour target2, string buttonName2, string buttonMethod2,
                         int depth, ProgressPopupType thisType,bool canBeClose)
    {
        base.SetPopup(title, context, depth, thisType, canBeClose);

        yesLabel.text = buttonName1;
        // Registered before the target's method, so this popup's handler runs first on a click.
        UIController.instance.MakeEventDelegate(yesButton, this, "OnClickYes");
        if (target1 != null) {
            UIController.instance.MakeEventDelegate(yesButton, target1, buttonMethod1);
        }

        noLabel.text = buttonName2;
        // The handler is bound by name, so this string must match the method name OnClicNo
        // exactly.
        UIController.instance.MakeEventDelegate(noButton, this, "OnClicNo");

        if (target2 != null) {
            UIController.instance.MakeEventDelegate(noButton, target2, buttonMethod2);
        }
    }

    public void MakeYesButtonEvent(MonoBehaviour target, string methodName) {
        UIController.instance.MakeEventDelegate(yesButton, target, methodName);
    }

    public void MakeYesButtonEvent(MonoBehaviour target, string methodName, object a, object b, object c) {
        // The parameters array is sized from the target method, so that method must take at least
        // three parameters for the index writes below.
        EventDelegate thisevent = new EventDelegate(target, methodName);

        thisevent.parameters[0] = new EventDelegate.Parameter(a);
        thisevent.parameters[1] = new EventDelegate.Parameter(b);
        thisevent.parameters[2] = new EventDelegate.Parameter(c);

        EventDelegate.Add(yesButton.onClick, thisevent);
    }

    public void MakeYesButtonEvent(MonoBehaviour target, string methodName, object a, object b, object c, object d) {
        EventDelegate thisevent = new EventDelegate(target, methodName);

        thisevent.parameters[0] = new EventDelegate.Parameter(a);
        thisevent.parameters[1] = new EventDelegate.Parameter(b);
        thisevent.parameters[2] = new EventDelegate.Parameter(c);
        thisevent.parameters[3] = new EventDelegate.Parameter(d);

        EventDelegate.Add(yesButton.onClick, thisevent);
    }

    /// <summary>
    /// onClose is invoked without a null check, so it must be assigned before either button is
    /// clicked.
    /// </summary>
    public virtual void OnClickYes() {
        if (onClosedCallback != null) {
            onClosedCallback();
        }

        onClose();
    }
    public virtual void OnClicNo() {
        if (onClosedCallback != null) {
            onClosedCallback();
        }

        onClose();
    }
}
