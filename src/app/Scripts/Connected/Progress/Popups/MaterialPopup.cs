/*
 * Shows the player's materials as a grid of slots, one for each entry of packetMaterialItems, with
 * a detail area for the selected material. Init builds the slots, lays out two icon-and-text rows,
 * selects material 1 and draws the detail view. RefreshDetailView redraws counts, the selection
 * highlight, the name and the description. It is also hooked to onReOpenCallback, so the popup
 * redraws when shown again. From here the player opens a material box, or is sent to buy boxes
 * when none remain, or opens the make-material popup for the selected material.
 */
using System.Collections.Generic;
using UnityEngine;

public class MaterialPopup : ProgressOneButtonPopup {

	public UISprite titleIconSprite;

	public UISprite fairyIconSprite;
	public UILabel fairyDescLabel;

	public UIGrid materialGrid;
	public UIScrollView materialScroll;

	public GameObject materialSlotPrefab;

	public UILabel labelRemainBoxCount;

	public UILabel labelSelectedName;
	public UILabel labelSelectedDesc;

	public GameObject buttonMakeMaterial;

	private List<ProgressMaterialSlot> listMaterials = new List<ProgressMaterialSlot>();
	public int selectedIndex = 0;
	public UILabel labelRemainBox;

	// Use this for initialization
	void Start () {
		Init ();

		// This only fires at tutorial sub-page 0. Moving the sub-page to 301 keeps it from
		// starting again the next time the popup opens.
		if (ProgressManager.instance.tutorialManager.isMaterialTutorial && ProgressManager.instance.tutorialManager.tutorialSubPage == 0) {
			ProgressManager.instance.tutorialManager.tutorialSubPage = 301;
			ProgressManager.instance.dialogManager.RunTutorialScript(29, 1.0f);
			ProgressManager.instance.gameState = ProgressGameState.eTutorialDialog;
		}
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void OpenHelp () {
	}

	public void OpenPopupBuyBox () {
		ProgressPopupManager.instance.OpenPopup ("Progress Material Buy Popup", ProgressStringSet.instance.GetString (391), 
			ProgressStringSet.instance.GetString(424), null, ProgressStringSet.instance.GetString(150), string.Empty, true);

	}

	public void OpenMaterialBox () {
		// One box is spent as the open-box popup is shown. With none left, the player is sent to
		// the buy popup instead.
		if (ProgressGlobalData.instance.GetCountMaterialBox () > 0) {

			ProgressPopupManager.instance.OpenPopup ("Progress Open MaterialBox Popup", string.Empty, 
				string.Empty , null, ProgressStringSet.instance.GetString(150), string.Empty, true);
			ProgressGlobalData.instance.ChangeMaterialBox (-1);
			labelRemainBox.text = string.Format ("X{0}", ProgressGlobalData.instance.GetCountMaterialBox ());


		} else {
			OpenPopupBuyBox ();
		}
	}

	public void RefreshDetailView () {

		labelRemainBox.text = string.Format ("X{0}", ProgressGlobalData.instance.GetCountMaterialBox ());

		for (int i = 0; i < listMaterials.Count; i++) {
			listMaterials [i].Refresh ();

			// Each slot whose index equals selectedIndex is highlighted and every other slot is
			// cleared, so no old highlight stays after the selection changes.
			if (listMaterials [i].thisIndex == selectedIndex) {
				listMaterials [i].SetSelect (true);
			} else {
				listMaterials [i].SetSelect (false);
			}
		}

		xmlMaterial mat = ProgressGlobalData.instance.FindMaterial (selectedIndex);
		labelSelectedDesc.text = mat.desc;
		labelSelectedName.text = mat.name;

		// Material 1 cannot be made, so its make button is hidden; onClickMakeMaterial likewise
		// acts only for indices above 1.
		if (selectedIndex == 1) {
			buttonMakeMaterial.gameObject.SetActive (false);
		} else {
			buttonMakeMaterial.gameObject.SetActive (true);
		}

	}

	public void onClickMakeMaterial () {

		if (selectedIndex > 1) {

			ProgressNonButtonPopup popup = ProgressPopupManager.instance.OpenPopup ("Progress Make Material Popup", 
				ProgressStringSet.instance.GetString(426), string.Empty, null, ProgressStringSet.instance.GetString(150), string.Empty, true);

			// The make popup is told which material to make right after it opens.
			popup.gameObject.GetComponent<MakeMaterialPopup> ().Init (selectedIndex);
		}
	}

	public void onReOpenPopup () {
		RefreshDetailView ();
	}

	void Init () {

		onReOpenCallback += onReOpenPopup;

		listMaterials.Clear ();

		for (int i = 0; i < ProgressGlobalData.instance.packetMaterialItems.Count; i++) {
			ProgressMaterialSlot slot = NGUITools.AddChild (materialGrid.gameObject, materialSlotPrefab).GetComponent<ProgressMaterialSlot>();
			slot.Init (this.gameObject, ProgressGlobalData.instance.packetMaterialItems [i].index, ProgressGlobalData.instance.packetMaterialItems [i].count);
			listMaterials.Add (slot);
		}

		materialGrid.Reposition ();
		materialScroll.ResetPosition ();

		// Same centring as the title row: the icon, a 5-pixel gap and the text form one row
		// centred on x = 0, here with y fixed at 0.
		float posX = (titleIconSprite.width + titleLabel.width + 5) / 2;
		float stx = posX * -1;
		titleIconSprite.transform.localPosition = new Vector3 (stx + titleIconSprite.width / 2, 0);
		titleLabel.transform.localPosition = new Vector3 (stx + titleIconSprite.width + titleLabel.width / 2 + 5, 0);


		posX = (fairyIconSprite.width + fairyDescLabel.width + 5) / 2;
		stx = posX * -1;
		fairyIconSprite.transform.localPosition = new Vector3 (stx + fairyIconSprite.width / 2, 0);
		fairyDescLabel.transform.localPosition = new Vector3 (stx + fairyIconSprite.width + fairyDescLabel.width / 2 + 5, 0);



		// The starting selection is material 1, which has no make button.
		selectedIndex = 1;
		RefreshDetailView ();
	}
}
