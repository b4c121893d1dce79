/*
 * Sets up one title-menu button from a type value. It picks the sprite and the localized label
 * and, when a target is given, binds the click to a method on that target by name. SetLang
 * reapplies only the label text, using the same string ids as SetButton.
 */
using UnityEngine;

public class TitleMenuButton : MonoBehaviour {
	
	public enum Type
	{
		NewGame = 0,
		LoadGame = 1,
		Continue = 2,
        Prologue = 3,
    }
	
	private Type buttonType;
	
	public UISprite iconSprite;
	public UILabel buttonLabel;
	public UIButton button;	

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Set(int type, MonoBehaviour target, string methodName)
	{
        // The int is cast without a range check. A value outside 0 to 3 matches no case in
        // SetButton, so the sprite and label stay as they were.
        buttonType = (Type)type;
		SetButton();
		if(target != null)
		{
			// A null target skips the binding. The button still shows its sprite and label but
			// gets no click handler from here.
			UIController.instance.MakeEventDelegate(button.onClick, target, methodName);
		}
		
	}
	public void SetLang()
	{
		switch(buttonType)
		{
		case Type.NewGame:
			buttonLabel.text = ProgressStringSet.instance.GetString(210);
			break;
		case Type.LoadGame:
			buttonLabel.text = ProgressStringSet.instance.GetString(211);
			break;
		case Type.Continue:
			buttonLabel.text = ProgressStringSet.instance.GetString(212);
			break;
        case Type.Prologue:
            buttonLabel.text = ProgressStringSet.instance.GetString(213);
            break;
        }
	}
	
	void SetButton()
	{
		switch(buttonType)
		{
		case Type.NewGame:
			button.normalSprite = "Img_UI_StartMainIcon_Newgame";
			buttonLabel.text = ProgressStringSet.instance.GetString(210);
			break;
		case Type.LoadGame:
			button.normalSprite = "Img_UI_StartMainIcon_DataDownload";
			buttonLabel.text = ProgressStringSet.instance.GetString(211);
			break;
		case Type.Continue:
			button.normalSprite = "Img_UI_StartMainIcon_Continue";
			buttonLabel.text = ProgressStringSet.instance.GetString(212);
			break;
        case Type.Prologue:
            button.normalSprite = "Img_UI_StartMainIcon_Prolougue";
            buttonLabel.text = ProgressStringSet.instance.GetString(213);
            break;
        }
	}
}
