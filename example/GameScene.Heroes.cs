// Scene_ProgressQuest's hero screens: the hero list (party level-up, ×10, auto skill), the equipment pages and
// the badge / pet / company-skill page, with the box and popup prefabs they make.
using UnityEngine;

public static partial class GameScene
{
	static void BuildHeroes(ProgressMainMenu menu, ProgressManager pm)
	{
		ProgressBaseMenu basic = menu.basicMenu;
		basic.playerPopup = Resources.Load<GameObject>("Progress Player Popup");
		basic.autoLevelUpPopupPrefab = Resources.Load<GameObject>("Progress Auto LevelUp Popup");
		basic.basicGrid = TitleScene.Child(basic.gameObject, "basicGrid").AddComponent<UIGrid>();
		// a second tap on the party button within 0.6 s shows the ×10 button for 4 s
		HeroButton(basic.gameObject, "PartyLevelUp", pm.ClickLevelUP_Party, basic.AllLevelUp);
		basic.allLevelUp10 = HeroButton(basic.gameObject, "PartyLevelUp10", pm.ClickLevelUP_Party10, basic.OnClickAllLevelup10);
		basic.allLevelUp10.SetActive(false);
		HeroButton(basic.gameObject, "AutoSkill", basic.OnClickAutoSkill);

		// the equipment pages: the heroes' slots, helmets/accessories, mastery/elite/crafting, costumes
		ProgressItemMenu item = menu.itemMenu;
		item.equipBoxPrefab = Resources.Load<GameObject>("Progress Item Box");
		item.itemLevelupBoxPrefab = Resources.Load<GameObject>("Progress Item Levelup Box");
		item.costumeBoxPrefab = Resources.Load<GameObject>("Progress Costume Box");
		item.itemPages = new GameObject[4];
		string[] pages = { "Basic", "Equip", "LevelUp", "Costume" };
		for (int i = 0; i < 4; i++)
		{
			item.itemPages[i] = TitleScene.Child(item.gameObject, pages[i], i == 0);
			if (i > 0) HeroButton(item.itemPages[i], "Back", item.Close);
		}
		item.invBasicGrid = TitleScene.Child(item.itemPages[0], "Grid").AddComponent<UIGrid>();
		item.equipScroll = TitleScene.Child(item.itemPages[1], "Scroll").AddComponent<UIScrollView>();
		item.invEquipGrid = TitleScene.Child(item.equipScroll.gameObject, "Grid").AddComponent<UIGrid>();
		item.invLevelUpGrid = TitleScene.Child(item.itemPages[2], "Grid").AddComponent<UIGrid>();
		item.invenCostumeGrid = TitleScene.Child(item.itemPages[3], "Grid").AddComponent<UIGrid>();

		ProgressPetMenu pet = menu.petMenu;
		pet.petBoxPrefab = Resources.Load<GameObject>("Progress Pet Box");
		pet.skillPrefab = Resources.Load<GameObject>("Progress Company Skill Box");
		pet.employeeBoxPrefab = Resources.Load<GameObject>("Progress Best Employee Box");
		pet.petPopupPrefab = Resources.Load<GameObject>("Progress Pet Popup");
		pet.petScrollView = TitleScene.Child(pet.gameObject, "Scroll").AddComponent<UIScrollView>();
		pet.petGrid = TitleScene.Child(pet.petScrollView.gameObject, "Grid").AddComponent<UIGrid>();
	}

	static GameObject HeroButton(GameObject parent, string name, params EventDelegate.Callback[] onClick)
	{
		GameObject go = TitleScene.Child(parent, name);
		UIButton button = go.AddComponent<UIButton>();
		foreach (EventDelegate.Callback call in onClick) EventDelegate.Add(button.onClick, call);
		return go;
	}
}
