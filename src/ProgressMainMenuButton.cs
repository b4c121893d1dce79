/*
 * One main-menu button whose label, sprite and click target all follow from its index. Init stores
 * the index, names the object with two digits, sets the label, wires the click to the given method
 * through UIController and sets the sprite. Indexes 13 and 14 also load their on or off state. For
 * toggle buttons, setting isOriginalSprite swaps the sprite and rewrites the label, while
 * RefreshSafeMode and RefreshBurnInMode re-read the global settings for buttons 15 and 16.
 */
using UnityEngine;

public class ProgressMainMenuButton : MonoBehaviour {

    public UISprite buttonSprite;
    public UILabel buttonLabel;
    public UIButton button;
    public ProgressButtonChanger buttonChanger;

    public int thisIndex = 0;

    /// <summary>
    /// When false, setting isOriginalSprite only stores the value and changes nothing on screen.
    /// </summary>
    private bool isTogglEnabled = false;

    /// <summary>
    /// Chooses between the two sprites of buttons 13 and 14, with the pair inverted between them:
    /// when true, 13 uses its plain sprite and 14 its 02 sprite.
    /// </summary>
    private bool isOrignal = false;

    /// <summary>
    /// Write-only. The new sprite and label are applied only if Init enabled toggling.
    /// </summary>
    public bool isOriginalSprite { set { isOrignal = value; if (isTogglEnabled) {buttonChanger.Change(GetPicName(), true); buttonLabel.text = GetString();}}}

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Init(int index, MonoBehaviour target, string methodName, bool isTogglEnabled = false)
    {
        thisIndex = index;

        this.isTogglEnabled = isTogglEnabled;

        // Index 7, for example, names the object "07".
        name = string.Format("{0:00}", thisIndex);

        buttonLabel.text = GetString();

        SetButton(target, methodName);

        // This runs after SetButton, so with toggling enabled the sprite set there is replaced by
        // the one that matches the stored state.
        if (index == 13)
            this.isOriginalSprite = ProgressGlobalData.instance.bSoundOn;
        else if (index == 14)
            this.isOriginalSprite = ProgressBalloonManager.instance.bPause;
    }

    /// <summary>
    /// The button is detached from its parent first because Destroy only takes effect later in the
    /// frame.
    /// </summary>
    public void Remove()
    {
        transform.parent = null;
        Destroy(this.gameObject);
    }

    private void SetButton(MonoBehaviour target, string methodName)
    {
        UIController.instance.MakeEventDelegate(this.button, target, methodName);

        buttonChanger.Change(GetPicName(), true);
    }

    public void OnClickThis()
    {

    }
    public void RefreshSafeMode()
    {
        if (thisIndex == 15)
        {
            // Handles battery modes 1 to 3; any other value leaves the label unchanged.
            if (ProgressGlobalData.instance.batterySafeMode == 1)
                buttonLabel.text = ProgressStringSet.instance.GetString(111);
            else if (ProgressGlobalData.instance.batterySafeMode == 2)
                buttonLabel.text = ProgressStringSet.instance.GetString(112);
            else if (ProgressGlobalData.instance.batterySafeMode == 3)
                buttonLabel.text = ProgressStringSet.instance.GetString(113);
        }
    }

    public void RefreshBurnInMode()
    {
        if (thisIndex == 16)
        {
            if (ProgressGlobalData.instance.BurninSafeMode)
                buttonLabel.text = ProgressStringSet.instance.GetString(115);
            else
                buttonLabel.text = ProgressStringSet.instance.GetString(114);
        }
    }
    /// <summary>
    /// Most indexes use string ID 95 + index, so index 4 uses 99. The branches below override
    /// specific indexes, some with their own jp wording.
    /// </summary>
    private string GetString()
    {
        if (thisIndex == 11)
            return "우리가\n지킬고양!";
        else if (thisIndex == 3)
        {
            if (ProgressGlobalData.instance.lang == GameLanguege.jp)
                return "エラー\n報告";
            return ProgressStringSet.instance.GetString(98);
        }
        else if (thisIndex == 5)
        {
            if (ProgressGlobalData.instance.lang == GameLanguege.jp)
                return string.Format("\n{0}", ProgressStringSet.instance.GetString(95 + thisIndex));
            else
                return ProgressStringSet.instance.GetString(95 + thisIndex);
        }
        else if (thisIndex == 6)
        {
            return ProgressStringSet.instance.GetString(475);
        }
        else if(thisIndex == 7)
        {
            return ProgressStringSet.instance.GetString(476);
        }
        else if (thisIndex == 8)
        {
            return ProgressStringSet.instance.GetString(10);
        }
        else if(thisIndex == 13)
        {
            return ProgressStringSet.instance.GetString(107);
        }
        else if (thisIndex == 14)
        {
            return ProgressStringSet.instance.GetString(108);
        }
        else if (thisIndex == 15)
        {
            // If batterySafeMode is not 1 to 3, control leaves this branch and reaches the default
            // at the end, string ID 110.
            if (ProgressGlobalData.instance.batterySafeMode == 1)
                return ProgressStringSet.instance.GetString(111);
            else if (ProgressGlobalData.instance.batterySafeMode == 2)
                return ProgressStringSet.instance.GetString(112);
            else if (ProgressGlobalData.instance.batterySafeMode == 3)
                return ProgressStringSet.instance.GetString(113);
        }
        else if (thisIndex == 16)
        {
            if(ProgressGlobalData.instance.BurninSafeMode)
                return ProgressStringSet.instance.GetString(115);
            else
                return ProgressStringSet.instance.GetString(114);
        }
        else if (thisIndex == 17)
        {
            return ProgressStringSet.instance.GetString(109);
        }
        else if (thisIndex == 18)
        {
            return "예약탑텐";
        }
        else if (thisIndex == 19)
        {
            return "티몬";
        }
        else if (thisIndex == 20)
        {
            if (ProgressGlobalData.instance.lang == GameLanguege.jp)
                return "ログイン";
            else if(ProgressGlobalData.instance.lang == GameLanguege.kr)
                return "로그인";
            else
                return "Login";
        }
        else if (thisIndex == 21)
        {
            if(ProgressGlobalData.instance.lang == GameLanguege.jp)
                return "\nランキング";
            else if(ProgressGlobalData.instance.lang == GameLanguege.kr)
                return "랭킹";
            else
                return "Ranking";
        }
        else if (thisIndex == 22)
        {
            if (ProgressGlobalData.instance.lang == GameLanguege.jp)
                return "遊び方";
            else if (ProgressGlobalData.instance.lang == GameLanguege.kr)
                return "도움말";
            else
                return "How\nTo Play";

        }
        return ProgressStringSet.instance.GetString(95 + thisIndex);
    }

    /// <summary>
    /// Any index outside 0 to 22 gets the same Game sprite as index 12.
    /// </summary>
    private string GetPicName()
    {
        if (thisIndex == 0)
            return "Img_UI_Mainmenu_GoogleSave";
        else if (thisIndex == 1)
            return "Img_UI_Mainmenu_GoogleAchievement";
        else if (thisIndex == 2)
            return "Img_UI_Mainmenu_Coupon";
        else if (thisIndex == 3)
            return "Img_UI_Mainmenu_Report";
        else if (thisIndex == 4)
            return "Img_UI_Mainmenu_Collection";
        else if (thisIndex == 5)
            return "Img_UI_Mainmenu_Journal";
        else if (thisIndex == 6)
            return "Img_UI_Mainmenu_Gift";
        else if (thisIndex == 7)
            return "Img_UI_Mainmenu_AttendanceCheck";
        else if (thisIndex == 8)
            return "Img_UI_Mainmenu_Info";
        else if (thisIndex == 9)
            return "Img_UI_Mainmenu_Like";
        else if (thisIndex == 10)
            return "Img_UI_Mainmenu_Cafe";
        else if(thisIndex == 11)
            return "Img_UI_Mainmenu_Review";
        else if(thisIndex == 12)
            return "Img_UI_Mainmenu_Game";
        else if(thisIndex == 13)
            return isOrignal?"Img_UI_Mainmenu_Sound":"Img_UI_Mainmenu_Sound02";
        else if(thisIndex == 14)
            return isOrignal?"Img_UI_Mainmenu_Dialougue02":"Img_UI_Mainmenu_Dialougue";
        else if(thisIndex == 15)
            return "Img_UI_Mainmenu_PowerSaveMode";
        else if (thisIndex == 16)
            return "Img_UI_Mainmenu_BuninMode";
        else if (thisIndex == 17)
            return "Img_UI_Mainmenu_Staffs";
        else if (thisIndex == 18)
            return "Img_UI_Mainmenu_Top10";
        else if (thisIndex == 19)
            return "Img_UI_Mainmenu_Tmon";
        else if (thisIndex == 20)
            return "Img_UI_Mainmenu_GoogleLogin";
        else if (thisIndex == 21)
        {
            // Non-Android platforms reuse the Staffs sprite for index 21.
            if (Application.platform == RuntimePlatform.Android)
                return "Img_UI_Mainmenu_Rangking";
            else
                return "Img_UI_Mainmenu_Staffs";
        }
        else if (thisIndex == 22)
            return "Img_UI_Mainmenu_Hint";
        else
            return "Img_UI_Mainmenu_Game";
    }
}
