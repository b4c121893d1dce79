// Scene_ProgressQuest's hero screens: the party level-up buttons' game side, and the equipment pages (the heroes'
// slots, helmets/accessories, mastery/elite/crafting boxes, costumes) with the box prefabs they make.
using UnityEngine;

public static partial class GameScene
{
	static void BuildHeroes(ProgressMainMenu menu, ProgressManager pm)
	{
		// the hero list's party buttons (BuildShell) also level the party: once, and ×10
		Transform heroes = menu.basicMenu.transform;
		EventDelegate.Add(heroes.Find("AllLevelUp").GetComponent<UIButton>().onClick, pm.ClickLevelUP_Party);
		EventDelegate.Add(heroes.Find("AllLevelUp10").GetComponent<UIButton>().onClick, pm.ClickLevelUP_Party10);

		ProgressItemMenu item = menu.itemMenu;
		item.equipBoxPrefab = Resources.Load<GameObject>("Progress Item Box");
		item.itemLevelupBoxPrefab = Resources.Load<GameObject>("Progress Item Levelup Box");
		item.costumeBoxPrefab = Resources.Load<GameObject>("Progress Costume Box");
		item.itemPages = new GameObject[4];
		string[] pages = { "Basic", "Equip", "LevelUp", "Costume" };
		for (int i = 0; i < 4; i++)
		{
			item.itemPages[i] = TitleScene.Child(item.gameObject, pages[i], i == 0);
			if (i > 0) EventDelegate.Add(TitleScene.Child(item.itemPages[i], "Back").AddComponent<UIButton>().onClick, item.Close);
		}
		item.invBasicGrid = TitleScene.Child(item.itemPages[0], "Grid").AddComponent<UIGrid>();
		item.equipScroll = TitleScene.Child(item.itemPages[1], "Scroll").AddComponent<UIScrollView>();
		item.invEquipGrid = TitleScene.Child(item.equipScroll.gameObject, "Grid").AddComponent<UIGrid>();
		item.invLevelUpGrid = TitleScene.Child(item.itemPages[2], "Grid").AddComponent<UIGrid>();
		item.invenCostumeGrid = TitleScene.Child(item.itemPages[3], "Grid").AddComponent<UIGrid>();
	}
}
