/*
 * Displays one material in a slot with its icon, a frame chosen by grade, and a count. The first
 * Init shows the owned count and leaves the slot selectable. OnClickThis finds the MaterialPopup
 * in the scene, points it at this slot's index and redraws the popup's detail view. The second
 * Init shows a have/need fraction, colored red when the player is short, and hides the selector.
 * Refresh reads the owned count again from the global data.
 */
using System;
using UnityEngine;

public class ProgressMaterialSlot : MonoBehaviour {

	public UISprite frameSprite;
	public UISprite iconSprite;
	public UILabel countLabel;
	public GameObject parentObject;
	public int thisIndex;
	public GameObject objectSelector;
	/// <summary>
	/// Set to true by the selectable Init overload and to false by the fraction overload.
	/// </summary>
	bool bUseButton = true;

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		
	}

	public void Refresh()
	{
		countLabel.text = string.Format("x{0}", ProgressGlobalData.instance.GetMaterialCount(thisIndex));
	}

	public void SetSelect(bool _bOn)
	{
		objectSelector.SetActive(_bOn);
	}

	public void OnClickThis()
	{
		// Searches the scene for an active MaterialPopup. When there is none, the click does
		// nothing.
		MaterialPopup popup = FindObjectOfType<MaterialPopup>();
		if (popup != null)
		{
			popup.selectedIndex = thisIndex;
			popup.RefreshDetailView();
		}
	}

	public void Init(GameObject _parentObject, int index, int count)
	{
		parentObject = _parentObject;
		thisIndex = index;

		xmlMaterial material = ProgressGlobalData.instance.FindMaterial(index);
		if (material != null)
		{
			// Grades 3 and above get the second frame, and grades up to 2 get the first.
			if (material.grade > 2)
			{
				frameSprite.spriteName = "Img_UI_WindowFrame10_MaterialItem02";
			}
			else
			{
				frameSprite.spriteName = "Img_UI_WindowFrame09_MaterialItem01";
			}
			iconSprite.spriteName = material.icon_name;
			iconSprite.MakePixelPerfect();
		}

		countLabel.text = string.Format("x{0}", count);
		bUseButton = true;
	}

	public void Init(int index, int count, int needCount) // 실패시 현재 보유량과 필요 재료 수 표시용
	{
		xmlMaterial material = ProgressGlobalData.instance.FindMaterial(index);
		if (material != null)
		{
			if (material.grade > 2)
			{
				frameSprite.spriteName = "Img_UI_WindowFrame10_MaterialItem02";
			}
			else
			{
				frameSprite.spriteName = "Img_UI_WindowFrame09_MaterialItem01";
			}
			iconSprite.spriteName = material.icon_name;
			iconSprite.MakePixelPerfect();
		}

		// Having 3 and needing 5 gives "[ff0000]3/5[-]", an NGUI color-tag pair that makes the
		// text red. Having enough gives white text.
		if (needCount > count)
		{
			countLabel.text = string.Format("[ff0000]{0}/{1}[-]", count, needCount);
		}
		else
		{
			countLabel.text = string.Format("[ffffff]{0}/{1}[-]", count, needCount);
		}

		bUseButton = false;
		// The fraction view hides the selection marker.
		objectSelector.SetActive(false);
	}

	public void Remove()
	{
		// The slot is detached before Destroy, so the parent stops listing it right away; Destroy
		// itself only takes effect at the end of the frame.
		transform.parent = null;
		UnityEngine.Object.Destroy(gameObject);
	}
}
