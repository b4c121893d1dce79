using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI 도우미: 0-255 색상과 NGUI 버튼 이벤트 연결.
/// </summary>
public class UIController
{
    static UIController mInstance;
    public static UIController instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new UIController();
            }
            return mInstance;
        }
    }

    public Color MakeColor(int r, int g, int b, int a)
    {
        return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
    }

    // 버튼의 클릭 목록에 target.methodName 을 더한다 (비공개 메소드도 된다). 대상이나 이름이 없으면 아무것도 하지 않는다.
    public void MakeEventDelegate(UIButton button, MonoBehaviour target, string methodName)
    {
        MakeEventDelegate(button.onClick, target, methodName);
    }

    public void MakeEventDelegate(List<EventDelegate> list, MonoBehaviour target, string methodName)
    {
        if (target == null || string.IsNullOrEmpty(methodName))
        {
            return;
        }
        EventDelegate.Add(list, new EventDelegate(target, methodName));
    }

    // 인자 하나를 넘기는 메소드
    public void MakeEventDelegate(UIButton button, MonoBehaviour target, string methodName, object value)
    {
        if (target == null || string.IsNullOrEmpty(methodName))
        {
            return;
        }
        EventDelegate del = new EventDelegate(target, methodName);
        del.parameters[0] = new EventDelegate.Parameter(value);
        EventDelegate.Add(button.onClick, del);
    }
}
