/*
 * Reward card for one taken gift. SetData sets up the icon, title and count for the gift type and
 * then always hides the card behind a mark. The card is revealed right away or by a later
 * SetShowInfo call. Revealing plays a charge effect once and enables the hidden elements.
 * bOpenFrame records whether the card is open, so repeated reveals do nothing.
 */
using System;
using UnityEngine;

public class ProgressTakenMaterialInfoBox : MonoBehaviour
{
	public UILabel labelTitle;
	public UILabel labelCount;
	public UILabel labelDesc;
	public UISprite spriteFrame;
	public UISprite spriteIcon;
	public UISprite HiddenMark;
	public GameObject VFX1;
	public GameObject VFX2;
	private float curTick;
	private bool bOpenFrame;
	private MaterialGiftType curType;
	private MaterialGiftType thisType;
	private void Start()
	{
	}
	private void Update()
	{
	}
	/// <summary>
	/// Spawns the charge effect as a child placed 64 units below the card center, then turns on
	/// both preset effect objects.
	/// </summary>
	public void SetOpen()
	{
		GameObject chargeVfx = UnityEngine.Object.Instantiate<GameObject>(ProgressManager.instance.GetVFX("VFX_ChargeSkill_Square"), base.gameObject.transform.position, Quaternion.identity);
		chargeVfx.transform.parent = base.gameObject.transform;
		chargeVfx.transform.localPosition = new Vector3(0f, -64f, 0f);
		this.VFX1.SetActive(true);
		this.VFX2.SetActive(true);
	}
	/// <summary>
	/// The mark is always shown. A non-rare card forces it white, and a rare card keeps the mark's
	/// current color.
	/// </summary>
	public void SetHideInfo(bool _isRare)
	{
		this.HiddenMark.gameObject.SetActive(true);
		if (!_isRare)
		{
			this.HiddenMark.color = Color.white;
		}
		this.labelTitle.enabled = false;
		this.spriteFrame.enabled = false;
		this.labelDesc.enabled = false;
		this.labelCount.enabled = false;
		this.spriteIcon.enabled = false;
		// Clearing the flag lets the next SetShowInfo run the reveal again.
		this.bOpenFrame = false;
	}
	public void SetShowInfo()
	{
		// Guard so the effect is not spawned twice for the same reveal.
		if (this.bOpenFrame)
		{
			return;
		}
		this.SetOpen();
		this.HiddenMark.gameObject.SetActive(false);
		this.labelTitle.enabled = true;
		this.spriteFrame.enabled = true;
		this.labelDesc.enabled = true;
		this.labelCount.enabled = true;
		this.spriteIcon.enabled = true;
		this.bOpenFrame = true;
	}
	public void SetData(MaterialGiftType _type, int _index, double _count, bool _InstantOpen = false)
	{
		// Resets to the usual layout of a count label without a description; only the profile
		// image case swaps these.
		this.labelDesc.gameObject.SetActive(false);
		this.labelCount.gameObject.SetActive(true);
		// Default atlas. The profile image case replaces it with the portrait atlas.
		this.spriteIcon.atlas = ProgressManager.instance.GetAtlas(AtlasType.ui_atlas);
		this.thisType = _type;
		bool isRare = false;
		switch (_type)
		{
		case MaterialGiftType.eMaterial:
		{
			this.spriteIcon.atlas = ProgressManager.instance.GetAtlas(AtlasType.ui_atlas);
			this.spriteIcon.spriteName = ProgressGlobalData.instance.FindMaterial(_index).icon_name;
			this.spriteIcon.width = 82;
			this.spriteIcon.height = 82;
			this.labelTitle.text = ProgressGlobalData.instance.FindMaterial(_index).name;
			// The count is truncated to an int, so 2.9 shows as "X 2". Gold, below, is formatted
			// by NumberConverter instead.
			this.labelCount.text = string.Format("X {0}", (int)_count);
			// Materials of grade 4 or higher get the alternate frame and an orange title, and are
			// flagged rare for the hidden mark.
			if (ProgressGlobalData.instance.FindMaterial(_index).grade >= 4)
			{
				this.spriteFrame.spriteName = "Img_UI_MaterialCard02";
				this.labelTitle.color = new Color(1f, 0.67f, 0.13f);
				isRare = true;
			}
			break;
		}
		case MaterialGiftType.eNyanco:
			this.labelTitle.gameObject.SetActive(false);
			this.spriteIcon.spriteName = "Img_UI_Resource_NyangCo";
			this.spriteIcon.width = 46;
			this.spriteIcon.height = 48;
			this.labelCount.text = string.Format("{0}", (int)_count);
			break;
		case MaterialGiftType.eCrystal:
			this.labelTitle.gameObject.SetActive(false);
			this.spriteIcon.spriteName = "Img_UI_Resource_Cash";
			this.spriteIcon.width = 36;
			this.spriteIcon.height = 46;
			this.labelCount.text = string.Format("{0}", (int)_count);
			break;
		case MaterialGiftType.eGold:
			this.labelTitle.gameObject.SetActive(false);
			this.spriteIcon.spriteName = "Img_UI_Resource_Coin";
			this.spriteIcon.width = 46;
			this.spriteIcon.height = 42;
			this.labelCount.text = string.Format("{0}", NumberConverter.Convert(_count));
			break;
		case MaterialGiftType.eProfileImage:
			this.labelDesc.gameObject.SetActive(true);
			this.labelCount.gameObject.SetActive(false);
			this.spriteIcon.atlas = ProgressManager.instance.GetAtlas(AtlasType.portrait);
			this.spriteIcon.spriteName = ProgressGlobalData.instance.profileManager.GetIconName(_index);
			// MakePixelPerfect sizes the sprite to its source, but the explicit size that follows
			// overrides it, so the icon ends up 73 by 85.
			this.spriteIcon.MakePixelPerfect();
			this.spriteIcon.width = 73;
			this.spriteIcon.height = 85;
			break;
		}
		// Every type ends hidden. With _InstantOpen the card is revealed in the same call.
		this.SetHideInfo(isRare);
		if (_InstantOpen)
		{
			this.SetShowInfo();
		}
	}
}
