using UnityEngine;

/// <summary>
/// 버튼(또는 아이콘)의 스프라이트를 바꾼다.
/// </summary>
public class ProgressButtonChanger : MonoBehaviour
{
    public UISprite sprite;
    public UIButton button;

    // withButton: 버튼의 normal 스프라이트도 바꿔서, 눌렀다 떼거나 hover 뒤에도 바뀐 그림이 남게 한다.
    public void Change(string spriteName, bool withButton)
    {
        if (sprite == null)
        {
            sprite = GetComponent<UISprite>();
        }
        if (button == null)
        {
            button = GetComponent<UIButton>();
        }

        sprite.spriteName = spriteName;
        if (withButton && button != null)
        {
            button.normalSprite = spriteName;
        }
    }
}
