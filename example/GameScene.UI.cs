// Scene_ProgressQuest's UI: the HUD (ProgressUIManager), the main menu with its 12 tabs and its pages, the options screen.
using UnityEngine;

public static partial class GameScene
{
	static ProgressUIManager BuildUI()
	{
		GameObject root = new GameObject("UI Root");
		root.AddComponent<Camera>();
		ProgressUIManager ui = root.AddComponent<ProgressUIManager>();
		ui.objsourceMiniHPBar_Player = ui.objsourceMiniHPBar_Enemy = Resources.Load<GameObject>("Progress Mini HP Bar");
		ui.objsourceDamageFont = ui.objsourceDamageFont2 = ui.objsourceDamageFont3 = Resources.Load<GameObject>("Progress Damage Font");
		ui.toastMessage = Resources.Load<ProgressToastMessageController>("Progress Toast Message");
		ui.objAddedGold = Resources.Load<GameObject>("Progress Added Gold");
		ui.objTFX_WarningBossBig = Resources.Load<GameObject>("Progress TFX Boss Warning Big");
		ui.objTFX_GameOver = Resources.Load<GameObject>("Progress TFX Game Over");
		ui.objPlayerSkills = new GameObject[4];
		ui.mainMenu = BuildMainMenu(root);
		ui.optionMenu = BuildOptions(root);
		return ui;
	}

	// A hero's two skill icons in the HUD (ui.objPlayerSkills holds each hero's group); a tap reserves the skill.
	static ProgressPlayerSkillIconController[] SkillIcons(ProgressUIManager ui, ProgressPlayerJob job)
	{
		GameObject group = TitleScene.Child(ui.gameObject, "Skills_" + job);
		ui.objPlayerSkills[(int)job] = group;
		var icons = new ProgressPlayerSkillIconController[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject icon = TitleScene.Child(group, "Skill" + (i + 1));
			icon.AddComponent<UISprite>();
			icons[i] = icon.AddComponent<ProgressPlayerSkillIconController>();
			EventDelegate.Add(icon.AddComponent<UIButton>().onClick, icons[i].OnClickSkill);
		}
		return icons;
	}

	// The story dialog: a tap on the box shows the next line, Skip ends it.
	static ProgressDialogManager BuildDialog(GameObject root)
	{
		ProgressDialogManager dialog = TitleScene.Child(root, "Dialog").AddComponent<ProgressDialogManager>();
		GameObject box = dialog.objDialogBox = TitleScene.Child(dialog.gameObject, "DialogBox", false);
		box.AddComponent<UISprite>();
		EventDelegate.Add(box.AddComponent<UIButton>().onClick, dialog.OnClickNext);
		dialog.labelName = TitleScene.Child(box, "Name").AddComponent<UILabel>();
		dialog.labelDesc = TitleScene.Child(box, "Desc").AddComponent<UILabel>();
		dialog.spritePortraitLeft = TitleScene.Child(box, "PortraitLeft").AddComponent<UISprite>();
		dialog.spritePortraitRight = TitleScene.Child(box, "PortraitRight").AddComponent<UISprite>();
		GameObject skip = TitleScene.Child(box, "Skip");
		skip.AddComponent<UILabel>().text = "Skip";
		EventDelegate.Add(skip.AddComponent<UIButton>().onClick, dialog.OnClickSkip);
		return dialog;
	}

	// The bottom menu: MTab with 12 tabs (ProgressMainMenu names them) and the pages the tabs open, hidden until then.
	static ProgressMainMenu BuildMainMenu(GameObject root)
	{
		GameObject go = TitleScene.Child(root, "MainMenu");
		ProgressMainMenu menu = go.AddComponent<ProgressMainMenu>();
		menu.mainTabString = new string[12];
		menu.classSprite = new UISprite[4];   // the heroes' class icons
		for (int i = 0; i < 4; i++) menu.classSprite[i] = TitleScene.Child(go, "Class" + i).AddComponent<UISprite>();

		GameObject tabGo = TitleScene.Child(go, "Tab");
		tabGo.AddComponent<UIPanel>();
		MTab tab = menu.mainTab = tabGo.AddComponent<MTab>();
		tab.grid = TitleScene.Child(tabGo, "Grid").AddComponent<UIGrid>();
		tab.ItemPrefab = Resources.Load<GameObject>("MLib/MTab Item Prefab");
		string[] icons = { "Rebirth", "Oparts", "Dungeon", "Omamori", "Quest", "FreeDia", "Character", "Inventory", "Magic", "Nakama", "Item", "Shop" };
		tab.option = new MTabOption { number = 12, imgUse = true, selectedImgName = new string[12], deselectedImgName = new string[12] };
		for (int i = 0; i < 12; i++) tab.option.selectedImgName[i] = tab.option.deselectedImgName[i] = "Img_UI_TabmenuIcon_" + icons[i] + "01";
		tab.selectOption = new MTabItemOption { isUse = true, spriteName = "Img_UI_Tabmenu_On" };
		tab.deselectOption = new MTabItemOption { isUse = true, spriteName = "Img_UI_Tabmenu_Off" };

		menu.basicMenu = Page<ProgressBaseMenu>(menu, "BaseMenu");
		menu.basicMenu.unitLevelUpPrefab = Resources.Load<GameObject>("Progress Unit Level Up Box");
		menu.itemMenu = Page<ProgressItemMenu>(menu, "ItemMenu");
		menu.itemMenu.unitEquipBoxPrefab = Resources.Load<GameObject>("Progress Unit Equip Box");
		menu.petMenu = Page<ProgressPetMenu>(menu, "PetMenu");
		menu.totemMenu = Page<ProgressOopartsMenu>(menu, "TotemMenu");
		menu.dungeonMenu = Page<ProgressDungeonMenu>(menu, "DungeonMenu");
		menu.dungeonMenu.dungeonInfoPrefab = Resources.Load<GameObject>("Progress Dungeon Info");
		menu.shop = Page<ProgressShop>(menu, "Shop");
		return menu;
	}

	static T Page<T>(ProgressMainMenu menu, string name) where T : Component
	{
		GameObject page = TitleScene.Child(menu.gameObject, name, false);
		page.AddComponent<UIPanel>();
		page.AddComponent<TweenPosition>();
		menu.pages.Add(page);
		return page.AddComponent<T>();
	}

	// The options screen, closed at start; its grid holds the 13 option buttons ProgressOption.Init wires (jp uses all).
	static GameObject BuildOptions(GameObject root)
	{
		GameObject go = TitleScene.Child(root, "Option", false);
		ProgressOption option = go.AddComponent<ProgressOption>();
		option.grid = TitleScene.Child(go, "Grid").AddComponent<UIGrid>();
		GameObject button = Resources.Load<GameObject>("Progress Main Menu Button");
		for (int i = 0; i < 13; i++) NGUITools.AddChild(option.grid.gameObject, button);
		return go;
	}
}
