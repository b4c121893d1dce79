/*
 * Creates popups from Resources prefabs under a UI parent, sets them up according to their
 * component type, and tracks them in a list used as a stack, newest last. Every OpenPopup overload
 * leads into Open, which picks the parent, sets the drawing depth from the stack size, and wires
 * the popup's onClose to CloseByButton. Every close goes through Close, which removes the popup,
 * may fire its callback, closes it and re-opens the new top. Popups marked as not closable stay
 * open on back-button paths unless forced, and when a button is pressed on one it is closed only
 * at the end of the frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 팝업 관리자. 프리팹(이름 또는 GameObject)을 UI 루트 아래에 만들고, 열린 순서대로 스택에 쌓는다.
/// 이름 없는 팝업은 기본 프리팹 "Progress Notice Popup", "Progress One Button Popup", "Progress Two Button Popup" 을 쓴다.
/// canBeClose 가 false 인 팝업은 뒤로가기(ClosePopup(false))로 닫히지 않는다.
/// </summary>
public class ProgressPopupManager : MonoBehaviour
{
    public const string noticePopupName = "Progress Notice Popup";
    public const string oneButtonPopupName = "Progress One Button Popup";
    public const string twoButtonPopupName = "Progress Two Button Popup";

    static ProgressPopupManager mInstance;
    public static ProgressPopupManager instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<ProgressPopupManager>();
                if (mInstance == null)
                {
                    GameObject go = new GameObject("ProgressPopupManager");
                    mInstance = go.AddComponent<ProgressPopupManager>();
                }
            }
            return mInstance;
        }
    }

    // 팝업을 붙일 UI 루트. 비어 있으면 게임 씬의 UI 매니저, 그것도 없으면(타이틀) 이 오브젝트.
    public GameObject uiRoot;
    public int baseDepth = 200;
    public int depthStep = 10;

    List<ProgressNonButtonPopup> popupStack = new List<ProgressNonButtonPopup>();

    public bool bOpenedPopup
    {
        get { return popupStack.Count > 0; }
    }

    #region Open
    // 이름으로 연 버튼 하나짜리 팝업
    public ProgressNonButtonPopup OpenPopup(string prefabName, string title, string desc, MonoBehaviour target, string buttonName,
                                            string buttonMethod = "", bool canBeClose = true)
    {
        // An unknown name makes Resources.Load return null, and that null prefab is handed on to
        // Open as it is.
        return OpenPopup(LoadPrefab(prefabName), title, desc, target, buttonName, buttonMethod, canBeClose);
    }

    public ProgressNonButtonPopup OpenPopup(GameObject prefab, string title, string desc, MonoBehaviour target, string buttonName,
                                            string buttonMethod = "", bool canBeClose = true)
    {
        return Open(prefab, title, desc, target, buttonName, buttonMethod, null, string.Empty, string.Empty, canBeClose);
    }

    // 이름으로 연 버튼 두개짜리 팝업
    public ProgressNonButtonPopup OpenPopup(string prefabName, string title, string desc,
                                            MonoBehaviour target1, string buttonName1, string buttonMethod1,
                                            MonoBehaviour target2, string buttonName2, string buttonMethod2 = "", bool canBeClose = true)
    {
        return OpenPopup(LoadPrefab(prefabName), title, desc, target1, buttonName1, buttonMethod1, target2, buttonName2, buttonMethod2, canBeClose);
    }

    public ProgressNonButtonPopup OpenPopup(GameObject prefab, string title, string desc,
                                            MonoBehaviour target1, string buttonName1, string buttonMethod1,
                                            MonoBehaviour target2, string buttonName2, string buttonMethod2 = "", bool canBeClose = true)
    {
        return Open(prefab, title, desc, target1, buttonName1, buttonMethod1, target2, buttonName2, buttonMethod2, canBeClose);
    }

    // 기본 알림 팝업
    public ProgressNonButtonPopup OpenPopup(string title, string desc, bool canBeClose)
    {
        return Open(LoadPrefab(noticePopupName), title, desc, null, string.Empty, string.Empty, null, string.Empty, string.Empty, canBeClose);
    }

    // 기본 버튼 하나짜리 팝업
    public ProgressNonButtonPopup OpenPopup(string title, string desc, MonoBehaviour target, string buttonName, string buttonMethod,
                                            bool showCloseBtn = true)
    {
        // showCloseBtn is passed on as the popup's canBeClose flag.
        return Open(LoadPrefab(oneButtonPopupName), title, desc, target, buttonName, buttonMethod, null, string.Empty, string.Empty, showCloseBtn);
    }

    // 기본 버튼 두개짜리 팝업
    public ProgressTwoButtonPopup OpenPopup(string title, string desc,
                                            MonoBehaviour target1, string buttonName1, string buttonMethod1,
                                            MonoBehaviour target2, string buttonName2, string buttonMethod2 = "", bool canBeClose = true)
    {
        return Open(LoadPrefab(twoButtonPopupName), title, desc, target1, buttonName1, buttonMethod1, target2, buttonName2, buttonMethod2, canBeClose)
            as ProgressTwoButtonPopup;
    }

    GameObject LoadPrefab(string prefabName)
    {
        return Resources.Load(prefabName) as GameObject;
    }

    ProgressNonButtonPopup Open(GameObject prefab, string title, string desc,
                                MonoBehaviour target1, string buttonName1, string buttonMethod1,
                                MonoBehaviour target2, string buttonName2, string buttonMethod2, bool canBeClose)
    {
        // When no uiRoot is set, the UI manager is used if a ProgressManager instance exists;
        // otherwise the popup goes under this object.
        GameObject parent = uiRoot;
        if (parent == null)
        {
            parent = (ProgressManager.instance != null) ? ProgressManager.instance.uiManager.gameObject : gameObject;
        }

        // The prefab must carry a ProgressNonButtonPopup component or a subclass of it, because
        // the lines below use the component straight away.
        ProgressNonButtonPopup popup = NGUITools.AddChild(parent, prefab).GetComponent<ProgressNonButtonPopup>();
        // Each stacked popup raises depth by depthStep. With the defaults, the first popup gets
        // 200, the second 210 and the third 220.
        int depth = baseDepth + depthStep * popupStack.Count;
        // The delegate captures this popup, so its buttons close exactly this instance even after
        // other popups have been stacked above it.
        popup.onClose = delegate { CloseByButton(popup); };

        // The two-button type is tested before the one-button type. Any other popup gets only
        // title, text, depth and closability.
        ProgressTwoButtonPopup two = popup as ProgressTwoButtonPopup;
        ProgressOneButtonPopup one = popup as ProgressOneButtonPopup;
        if (two != null)
        {
            two.SetPopup(title, desc, target1, buttonName1, buttonMethod1, target2, buttonName2, buttonMethod2, depth, ProgressPopupType.TwoButton, canBeClose);
        }
        else if (one != null)
        {
            one.SetPopup(title, desc, target1, buttonName1, buttonMethod1, depth, ProgressPopupType.OneButton, canBeClose);
        }
        else
        {
            popup.SetPopup(title, desc, depth, ProgressPopupType.NonButton, canBeClose);
        }

        popupStack.Add(popup);
        return popup;
    }
    #endregion

    #region Close
    // 뒤로가기와 코드에서 닫기: 맨 위 팝업을 닫는다. force 가 아니면 canBeClose 가 false 인 팝업은 남는다.
    public void ClosePopup(bool force = false)
    {
        if (popupStack.Count == 0)
        {
            return;
        }

        ProgressNonButtonPopup top = popupStack[popupStack.Count - 1];
        // Only the top is checked. A non-closable top blocks back navigation even when popups
        // beneath it could close.
        if (!force && !top.canBeClose)
        {
            return;
        }

        Close(top, true);
    }

    public void ClosePopupAll(bool force)
    {
        // Walks down from the top because Close removes entries as it goes. A non-forced call
        // skips non-closable popups but still closes the ones above and below them.
        for (int i = popupStack.Count - 1; i >= 0; i--)
        {
            if (force || popupStack[i].canBeClose)
            {
                Close(popupStack[i], true);
            }
        }
    }

    // 팝업을 모두 숨긴다 (스토리 다시보기 전)
    public void CloseBackAll()
    {
        for (int i = 0; i < popupStack.Count; i++)
        {
            popupStack[i].CloseBack();
        }
    }

    // 숨긴 팝업을 다시 보여준다
    public void OpenFrontAll()
    {
        for (int i = 0; i < popupStack.Count; i++)
        {
            popupStack[i].ReOpen();
        }
    }

    // 팝업의 버튼이 부르는 onClose. 버튼 둘짜리 팝업은 닫힘 콜백을 이미 불렀다.
    // canBeClose 가 false 인 팝업은 버튼의 대상 메소드가 직접 닫을 수 있도록 이번 프레임 끝에 닫는다.
    void CloseByButton(ProgressNonButtonPopup popup)
    {
        // A popup that is no longer on the stack, for example one already closed by code, is
        // ignored. This prevents a second Close.
        if (!popupStack.Contains(popup))
        {
            return;
        }

        // Two-button popups have already run their close callback, so it is not repeated here.
        bool callback = !(popup is ProgressTwoButtonPopup);
        if (popup.canBeClose)
        {
            Close(popup, callback);
        }
        else
        {
            // Waiting until the end of the frame lets the button's target method deal with the
            // popup first. The stack check after the wait skips the popup if that method has
            // already closed it.
            StartCoroutine(CloseAtEndOfFrame(popup, callback));
        }
    }

    IEnumerator CloseAtEndOfFrame(ProgressNonButtonPopup popup, bool callback)
    {
        yield return new WaitForEndOfFrame();
        if (popupStack.Contains(popup))
        {
            Close(popup, callback);
        }
    }

    void Close(ProgressNonButtonPopup popup, bool callback)
    {
        // Removal comes first, so the callback sees the stack without this popup. Any popup the
        // callback opens lands on top and is the one re-opened below.
        popupStack.Remove(popup);
        if (callback)
        {
            popup.CloseCallback();
        }
        popup.canBeClose = true;
        popup.Close();

        // The popup now on top is re-opened with ReOpen, so it shows again after being covered or
        // hidden.
        if (popupStack.Count > 0)
        {
            popupStack[popupStack.Count - 1].ReOpen();
        }
    }
    #endregion
}
