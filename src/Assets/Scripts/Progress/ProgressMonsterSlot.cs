/*
 * Draws one entry of the monster collection book. Init binds the click to a caller-supplied
 * handler with this index and shows a boss mark from the monster table. It then maps the destroy
 * state from destroyMonsterManager to a marker sprite and a button look: 0 unseen, 1 new, 2
 * reward, and anything else normal. OnClickThis reports the entry as viewed through
 * SetShowBookMonster, then Refresh reads the state again and updates only the marker.
 */
using UnityEngine;

//몬스터 도감 슬롯
public class ProgressMonsterSlot : MonoBehaviour {
	[SerializeField]
	public UISprite newSprite;
	[SerializeField]
	public UISprite bossSprite;
	[SerializeField]
	public UISprite monIconSprite;
	[SerializeField]
	public UIButton thisButton;
	[SerializeField]
	public ProgressButtonChanger	changer;

	public int thisIndex;

	/// <summary>
	/// Write-only helpers that toggle child objects or the button styling.
	/// </summary>
	bool isNew
	{
		set
		{
			newSprite.gameObject.SetActive(value);
		}
	}
	
	bool isBoss
	{
		set
		{
			bossSprite.gameObject.SetActive(value);
		}
	}

	bool isShow // set: 보상 받은 상태는 회색 표시, 보상 받지 않은 상태는 Normal로 표시
	{
		set
		{
			if (value)
			{
				thisButton.defaultColor = Color.white;
			}
			else
			{
				// Unseen entries use a near-black tint of RGB 28, 28, 28.
				thisButton.defaultColor = UIController.instance.MakeColor(28, 28, 28, 255);
			}
			thisButton.enabled = value;
		}
	}

	void Start ()
	{
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void Init(int index, MonoBehaviour target, string methodName)
	{
		// info is used without a null check, so index must exist in the monster table.
		xmlProgressMonsters info = ProgressGlobalData.instance.FindMonsterInfo(index);
		thisIndex = index;
		// The delegate is bound before the state is read, so it is attached even for unseen
		// entries, whose button is then disabled.
		UIController.instance.MakeEventDelegate(thisButton, target, methodName, thisIndex);

		if (info.isBoss > 0) //보스
		{
			isBoss = true;
		}
		else
		{
			isBoss = false;
		}

		//New, CollectionReward, normal, show
		int destroyState = ProgressGlobalData.instance.destroyMonsterManager.GetMonsterDestroyState(thisIndex); // 0 ready, 1 New, 2 CollectionReward, 3 Normal

		monIconSprite.spriteName = info.icon_name;
		if (destroyState == 0) //(Gray)
		{
			isNew = false;
			isShow = false;
		}
		else if (destroyState == 1) //NEW
		{
			isNew = true;
			isShow = true;
			// States 1 and 2 share one marker object and differ only in its sprite.
			newSprite.spriteName = "Img_UI_Mark_New";
			newSprite.MakePixelPerfect();
		}
		else if (destroyState == 2) //Reward
		{
			isNew = true;
			isShow = true;
			newSprite.spriteName = "Img_UI_Mark_CollectionReward";
			newSprite.MakePixelPerfect();
		}
		else //Normal
		{
			isNew = false;
			isShow = true;
		}
	}

	public void Refresh()
	{
		int destroyState = ProgressGlobalData.instance.destroyMonsterManager.GetMonsterDestroyState(thisIndex); // 0 ready, 1 New, 2 CollectionReward, 3 Normal

		if (destroyState == 0) //(Gray)
		{
			// Refresh only hides the marker or swaps its sprite. It leaves isShow and the marker's
			// visibility in states 1 and 2 as Init set them.
			isNew = false;
		}
		else if (destroyState == 1) //NEW
		{
			newSprite.spriteName = "Img_UI_Mark_New";
			newSprite.MakePixelPerfect();
		}
		else if (destroyState == 2) //Reward
		{
			newSprite.spriteName = "Img_UI_Mark_CollectionReward";
			newSprite.MakePixelPerfect();
		}
		else //Normal
		{
			isNew = false;
		}
	}

	public void OnClickThis()
	{
		ProgressGlobalData.instance.destroyMonsterManager.SetShowBookMonster(thisIndex);
		Refresh();
	}
}
