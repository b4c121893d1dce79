/*
 * Monster encyclopedia with one slot per entry of dbMonsters, keyed by monster id. Each slot calls
 * OpenMonsterInfoPopup by name when tapped. That method opens an info popup from the prefab and
 * hands it RefreshSlot, so the book's slot for that monster can be redrawn after its state changes
 * there.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonsterBookPopup : ProgressOneButtonPopup {

	public GameObject monsterSlotPrefab;
	public GameObject monsterInfoPopupPrefab;
	
	public List<ProgressMonsterSlot> monsterSlotList;
	public int selectIndex;

	public UIGrid grid;

	public UISprite titleIcon;

	// Use this for initialization
	void Start () {
		
		// Centres the icon, a 5-pixel gap and the title as one row on x = 0, keeping each y,
		// before the slots are built.
		float posX = (titleIcon.width + titleLabel.width + 5) / 2;
		float stx = posX * -1;
		titleIcon.transform.localPosition = new Vector3 (stx + titleIcon.width / 2, titleIcon.transform.localPosition.y, 0);
		titleLabel.transform.localPosition = new Vector3 (stx + titleIcon.width + 5 + titleLabel.width / 2, titleLabel.transform.localPosition.y, 0);
		
		Init ();
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void Init () {

		for (int i = 0; i < ProgressGlobalData.instance.dbMonsters.Count; i++) {
			ProgressMonsterSlot slot = NGUITools.AddChild (grid.gameObject, monsterSlotPrefab).GetComponent<ProgressMonsterSlot>();
			slot.Init (ProgressGlobalData.instance.dbMonsters[i].id, this, "OpenMonsterInfoPopup");

			monsterSlotList.Add (slot);
		}
	}

	void OpenMonsterInfoPopup (int index) {

		selectIndex = index;
		xmlProgressMonsters monsterDataBase = ProgressGlobalData.instance.FindMonsterInfo (index);

		ProgressNonButtonPopup popup = ProgressPopupManager.instance.OpenPopup (monsterInfoPopupPrefab,  monsterDataBase.name, monsterDataBase.info_note, 
			null, ProgressStringSet.instance.GetString(337), string.Empty,  null, ProgressStringSet.instance.GetString(150), string.Empty, true);

		MonsterInfoPopup monsterInfoPopup = popup.GetComponent<MonsterInfoPopup> ();

		monsterInfoPopup.Init (index, this, "RefreshSlot");
	}

	void RefreshSlot (int index) {

		for (int i = 0; i < monsterSlotList.Count; i++) {
			// Every slot with a matching id is refreshed; an id with no slot does nothing.
			if (monsterSlotList [i].thisIndex == index) {
				monsterSlotList [i].Refresh ();
			}
		}

	}
}
