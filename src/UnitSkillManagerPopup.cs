/*
 * Shows one hero's skills on two tabs, passive (page 0) and active (page 1), as a list of boxes
 * rebuilt whenever the page changes. Set chooses the hero and opens page 0; the tab control calls
 * OnPage for later switches. The isUpdate flag makes the next Update refresh every box, re-enable
 * its button and redraw resources. The flag is raised on enable, every three seconds, and by
 * passive boxes through a RefreshAll callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitSkillManagerPopup : ProgressOneButtonPopup
{
	public MTab tab;

	public GameObject skillPrefab;

	public UIScrollView scroll;

	public UIGrid grid;

	public UILabel goldLabel;

	public UILabel cashLabel;

	public UILabel cubeLabel;

	public UILabel nyancoLabel;

	public UISprite bannerSprite;

	public UILabel activeDescLabel;

	private bool isUpdate;

	private bool pressButton;

	/// <summary>
	/// Both start at -1, so the first OnPage(0) call from Set always builds the list.
	/// </summary>
	private int currentPlayer = -1;

	private int currentPage = -1;

	/// <summary>
	/// Seconds until the next periodic refresh; reset to 3 each time it runs out.
	/// </summary>
	private float delay = 3f;

	private List<ProgressUnitSkillManageBox> boxList = new List<ProgressUnitSkillManageBox> ();

	private void Start ()
	{
		string[] tabName = new string[]
		{
			ProgressStringSet.instance.GetString (157),
			ProgressStringSet.instance.GetString (156)
		};
		this.tab.Init (this.OnPage, tabName);
	}

	private void Update ()
	{
		if (this.isUpdate) {
			this.RefreshAll ();
		}
		// Every 3 seconds, boxes update their buttons and gold is redrawn; isUpdate then schedules
		// a full RefreshAll on the next frame.
		this.delay -= Time.deltaTime;
		if (this.delay <= 0f) {
			this.delay = 3f;
			for (int i = 0; i < this.boxList.Count; i++) {
				this.boxList [i].ButtonRefresh ();
			}
			this.goldLabel.text = NumberConverter.Convert (ProgressGlobalData.instance.curHasGold);
			this.isUpdate = true;
		}
	}

	private void OnEnable ()
	{
		this.isUpdate = true;
	}

	private void OnDisable ()
	{
		// Buttons are disabled while the popup is hidden; RefreshAll turns them back on after
		// OnEnable raises isUpdate.
		for (int i = 0; i < this.boxList.Count; i++) {
			this.boxList [i].button.isEnabled = false;
		}
	}

	/// <summary>
	/// Must be called before the tabs are used, because OnPage and the list builders read
	/// currentPlayer.
	/// </summary>
	public void Set (int player)
	{
		this.currentPlayer = player;
		this.SetBanner ();
		this.OnPage (0);
	}

	private void RefreshResources ()
	{
		this.goldLabel.text = NumberConverter.Convert (ProgressGlobalData.instance.curHasGold);
		this.cashLabel.text = NumberConverter.Convert (ProgressGlobalData.instance.curHasCash);
		this.cubeLabel.text = NumberConverter.Convert (ProgressGlobalData.instance.curHasCube);
		this.nyancoLabel.text = NumberConverter.Convert (ProgressGlobalData.instance.curHasNyanco);
	}

	private void SetBanner ()
	{
		if (this.currentPlayer == (int)ProgressPlayerList.NEMO) {
			this.bannerSprite.spriteName = "Img_UI_SkillFaceLabel_Nemo";
		} else if (this.currentPlayer == (int)ProgressPlayerList.TUCKER) {
			this.bannerSprite.spriteName = "Img_UI_SkillFaceLabel_Tucker";
		} else if (this.currentPlayer == (int)ProgressPlayerList.NURI) {
			this.bannerSprite.spriteName = "Img_UI_SkillFaceLabel_Nuri";
		} else if (this.currentPlayer == (int)ProgressPlayerList.ADA) {
			this.bannerSprite.spriteName = "Img_UI_SkillFaceLabel_Ada";
		}
	}

	private void OnPage (int page)
	{
		// Choosing the page that is already shown does nothing, so its boxes are not rebuilt.
		if (this.currentPage != page) {
			this.RemoveAll ();
			this.currentPage = page;
			this.activeDescLabel.gameObject.SetActive (page == 1);
			if (page == 0) {
				this.OpenPassiveSkill ();
			} else if (page == 1) {
				this.OpenActiveSkill ();
			}
		}
	}

	private void OpenPassiveSkill ()
	{
		// The player index also serves as a string id, giving the hero name that goes into format
		// 167.
		this.titleLabel.text = string.Format (ProgressStringSet.instance.GetString (167), ProgressStringSet.instance.GetString (this.currentPlayer));
		this.descLabel.text = ProgressStringSet.instance.GetString (168);
		this.RefreshResources ();
		List<xmlProgressHeroPassiveSkills> list = ProgressGlobalData.instance.FindPassiveSkillByCharacter (this.currentPlayer);
		// A null list leaves the page empty, but the grid is still repositioned.
		if (list != null) {
			list.Sort (this.SortByOrder);
			for (int i = 0; i < list.Count; i++) {
				this.AddList (this.currentPage, this.currentPlayer, list [i].index);
			}
		}
		this.grid.Reposition ();
		this.scroll.ResetPosition ();
	}

	private int SortByOrder (xmlProgressHeroPassiveSkills a, xmlProgressHeroPassiveSkills b)
	{
		// Sorts in ascending order of order.
		return a.order - b.order;
	}

	private void OpenActiveSkill ()
	{
		this.RefreshResources ();
		// The active page always has two boxes, built from the hero's skill_1 and skill_2 indices;
		// unlike the passive page, it does not set descLabel.
		xmlProgressHeroData heroData = ProgressGlobalData.instance.FindHeroInfo (this.currentPlayer);
		this.titleLabel.text = string.Format (ProgressStringSet.instance.GetString (254), ProgressStringSet.instance.GetString (this.currentPlayer));
		this.AddList (this.currentPage, this.currentPlayer, heroData.skill_1_index);
		this.AddList (this.currentPage, this.currentPlayer, heroData.skill_2_index);
		this.grid.Reposition ();
		this.scroll.ResetPosition ();
	}

	private void RefreshAll ()
	{
		for (int i = 0; i < this.boxList.Count; i++) {
			this.boxList [i].Refresh ();
			this.boxList [i].button.isEnabled = true;
		}
		// All resources are redrawn only on the passive page; on the active page, only gold is
		// kept current, by Update.
		if (this.currentPage == 0) {
			this.RefreshResources ();
		}
		this.isUpdate = false;
	}

	private void RemoveAll ()
	{
		for (int i = 0; i < this.boxList.Count; i++) {
			this.boxList [i].Remove ();
			// Each box is told to remove itself before its list entry is dropped.
			this.boxList [i] = null;
		}
		this.boxList.Clear ();
	}

	private void AddList (int type, int player, int index)
	{
		ProgressUnitSkillManageBox box = NGUITools.AddChild (this.grid.gameObject, this.skillPrefab).GetComponent<ProgressUnitSkillManageBox> ();
		box.Set (type, player, index);
		// Only passive boxes register RefreshAll, by a string that matches the method name, so an
		// event from one box refreshes every box.
		if (type == 0) {
			box.AddEvent (this, "RefreshAll");
		}
		this.boxList.Add (box);
	}
}
