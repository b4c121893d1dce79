/*
 * Story entry row. Set fills the labels, the new marker and the icon in one call, and a click asks
 * ProgressManager to run the main script for the stored group.
 */
using System;
using UnityEngine;

public class ProgressStoryBox : MonoBehaviour
{
	public UISprite iconSprite;
	public UISprite newSprite;
	public UILabel nameLabel;
	public UILabel descLabel;
	public UILabel stageLabel;
	private string spriteName;
	public int storyGroup;
	private int storyIndex;
	public bool isNewStory
	{
		set
		{
			this.newSprite.gameObject.SetActive(value);
		}
	}
	private void Start()
	{
	}
	private void Update()
	{
	}
	public void Set(int index, int group, string name, string desc, int stage, string sprite, bool isNew = false)
	{
		this.storyIndex = index;
		this.storyGroup = group;
		this.nameLabel.text = name;
		this.descLabel.text = desc;
		// The bracketed hex code is NGUI color markup, so only the stage number is drawn in that
		// color.
		this.stageLabel.text = string.Format("STAGE [00FF8A]{0}", stage);
		this.spriteName = sprite;
		this.isNewStory = isNew;
		// This must come after spriteName is assigned, because GetIconName builds the sprite name
		// from that field.
		this.iconSprite.spriteName = this.GetIconName();
	}
	public void Remove()
	{
		// Detaching first takes the row out of its parent at once, because Destroy only takes
		// effect at the end of the frame.
		base.transform.parent = null;
		UnityEngine.Object.Destroy(base.gameObject);
	}
	public void OnClickStoryView()
	{
		ProgressManager.instance.RunMainScript(this.storyGroup);
	}
	private string GetIconName()
	{
		return string.Format("Img_UI_Achievement_{0}", this.spriteName);
	}
}
