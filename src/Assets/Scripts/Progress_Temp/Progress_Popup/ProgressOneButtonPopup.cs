/*
 * Adds a single close button to the base popup. The first SetPopup binds the button to this
 * popup's OnClickThis and, when a target is given, to a method on that object. The second binds
 * only the target method and passes it one argument. OnClickThis fires onClose.
 */
using UnityEngine;

public class ProgressOneButtonPopup : ProgressNonButtonPopup {
    public UILabel closeLabel;
    public UIButton closeButton;

	void Start () {	
	}

    void Update()
    {
	}

    public void SetPopup(string title, string context, MonoBehaviour target, string buttonName, string buttonMethod, 
                         int depth, ProgressPopupType thisType,bool canBeClose)
    {
        base.SetPopup(title, context, depth, thisType, canBeClose);
        closeLabel.text = buttonName;

        // Registered before the target's method, so onClose fires first on a click.
        UIController.instance.MakeEventDelegate(closeButton, this, "OnClickThis");

        if (target != null) {
            UIController.instance.MakeEventDelegate(closeButton, target, buttonMethod);
        }
    }


    public void SetPopup(string title, string context, MonoBehaviour target, string buttonName, string buttonMethod, object val,
                 int depth, ProgressPopupType thisType, bool canBeClose) {
        base.SetPopup(title, context, depth, thisType, canBeClose);
        closeLabel.text = buttonName;
        // OnClickThis is not bound here, so onClose runs only if the target's method triggers it.
        UIController.instance.MakeEventDelegate(closeButton, target, buttonMethod, val);
    }

    public virtual void OnClickThis() {
        if (base.onClose != null) {
            base.onClose();
        }
    }
}
