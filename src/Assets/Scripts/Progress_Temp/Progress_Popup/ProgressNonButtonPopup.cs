/*
 * Base class for the popups: holds the title and description labels, the panel whose depth orders
 * the popup, and three callbacks. SetPopup fills the labels and stores depth, type and whether the
 * popup may close. CloseBack hides the popup but keeps it alive, ReOpen shows it again and fires
 * onReOpenCallback, and Close destroys it unless canBeClose is false. Subclass buttons fire
 * onClose, while CloseCallback fires onClosedCallback.
 */
using UnityEngine;

public class ProgressNonButtonPopup : MonoBehaviour {
    public GameObject window;

    #region Popup Element
    public UILabel titleLabel;
    public UILabel descLabel;
    #endregion

    public UIPanel panel;
    public UITweener tweener;
    public OnClosed onClose;

    public OnClosed onClosedCallback;
    public OnReOpen onReOpenCallback;

    private ProgressPopupType type;
    public bool canBeClose = true;

    public delegate void OnClosed();
    public delegate void OnReOpen();

    /// <summary>
    /// Reads and writes straight through to the panel's depth; in NGUI, panels with a higher depth
    /// draw on top.
    /// </summary>
    private int depth
    {
        set { panel.depth = value; }
        get { return panel.depth; }
    }

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// 텍스트가 추가된 팝업들. 확인, 예, 아니오 등
    /// </summary>
    public void SetPopup(string title, string desc,int depth,
                                ProgressPopupType type, bool canBeClose)
    {
        // A prefab may lack either label; null labels are skipped.
        if (titleLabel != null) {
            titleLabel.text = title;
        }

        if (descLabel != null) {
            descLabel.text = desc;
        }

        this.depth = depth;
        this.type = type;
        this.canBeClose = canBeClose;
    }

    public void SetSize(int width, int height)
    {
        SetWidth(width);
        SetHeight(height);
    }

    public void SetWidth(int width)
    {
        window.GetComponent<UISprite>().width = width;
    }
    public void SetHeight(int height)
    {
        window.GetComponent<UISprite>().height = height;
    }

    /// <summary>
    /// 팝업 다시 열 때 호출. 이미 있는데
    /// </summary>
    public void ReOpen()
    {
        window.SetActive(true);
        // Re-enabling the component resumes its Update after CloseBack disabled it.
        this.enabled = true;
        if (onReOpenCallback != null)
            onReOpenCallback();
    }

    /// <summary>
    /// 팝업 당겨 닑을때 호출
    /// </summary>
    public void CloseBack()
    {
        window.SetActive(false);
        this.enabled = false;
    }

    public void CloseCallback()
    {
        if (onClosedCallback != null)
            onClosedCallback();
    }

    public void Close()
    {
        // Refused while canBeClose is false; such a popup stays open until the flag is set to
        // true.
        if (!canBeClose) {
            return;
        }

        this.onReOpenCallback = null;
        Destroy(this.gameObject);
    }
}
