/*
 * Shows one portrait in the profile selection popup. Init asks the profile manager whether the
 * icon is owned; unowned portraits and frames are tinted gray and the not-yet label is shown.
 * Clicks report the index to the parent popup only for owned icons.
 */
using UnityEngine;

public class ProgressProfileIconController : MonoBehaviour
{
    public UISprite sprFrame;
    public UISprite sprSelector;
    public UISprite sprPortrait;
    public UILabel labelNotYet;

    public int thisIndex;
    /// <summary>
    /// Set only in Init, so clicks are ignored until Init has run.
    /// </summary>
    bool bHas;
    public bool bSelected;

    SelectProfilePopup parentMenu;

    void Start ()
    {
    }

    void Update ()
    {
    }

    public void OnClickThis()
    {
        if(bHas)
        {
            parentMenu.ChangeSelect(thisIndex);
        }
    }

    public void DisableSelector()
    {
        bSelected = false;
        sprSelector.enabled = false;
    }

    public void SetSelector()
    {
        bSelected = true;
        sprSelector.enabled = true;
    }
    
    public void Init(SelectProfilePopup _parent, int _index)
    {
        parentMenu = _parent;
        thisIndex = _index;

        bHas = ProgressGlobalData.instance.profileManager.bHasIcon(_index);

        sprPortrait.spriteName = ProgressGlobalData.instance.profileManager.GetIconName(_index);
        DisableSelector();

        if(bHas)
        {
            labelNotYet.enabled = false;
            sprPortrait.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            sprFrame.color = sprPortrait.color;
        }
        else
        {
            labelNotYet.enabled = true;
            sprPortrait.color = new Color(0.6f, 0.6f, 0.6f, 1.0f);
            sprFrame.color = sprPortrait.color;
        }
    }
}
