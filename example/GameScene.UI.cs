// Scene_ProgressQuest's UI: the HUD (ProgressUIManager), the main menu with its 12 tabs and its pages, the options screen.
using System.Linq;
using UnityEngine;

public static partial class GameScene
{
	/// <summary>
	/// Builds the "UI Root" object and its ProgressUIManager, and loads the HUD's shared prefabs
	/// onto it. The main menu and the options are built before BuildShell, because BuildShell reads
	/// ui.mainMenu and ui.optionMenu. If that order were swapped, those reads would hit null.
	/// </summary>
	static ProgressUIManager BuildUI()
	{
		GameObject root = new GameObject("UI Root");
		// ControlDamageText reads this camera's aspect to turn a viewport point into UI
		// coordinates, so the camera must stay on the root that holds ProgressUIManager.
		root.AddComponent<Camera>();
		ProgressUIManager ui = root.AddComponent<ProgressUIManager>();
		// The chained assignment stores the same loaded prefab in both fields, so player and enemy
		// bars come from one asset. The damage-font line below does the same for its three fields.
		ui.objsourceMiniHPBar_Player = ui.objsourceMiniHPBar_Enemy = Resources.Load<GameObject>("Progress Mini HP Bar");
		ui.objsourceDamageFont = ui.objsourceDamageFont2 = ui.objsourceDamageFont3 = Resources.Load<GameObject>("Progress Damage Font");
		ui.toastMessage = Resources.Load<ProgressToastMessageController>("Progress Toast Message");
		ui.objAddedGold = Resources.Load<GameObject>("Progress Added Gold");
		ui.objTFX_WarningBossBig = Resources.Load<GameObject>("Progress TFX Boss Warning Big");
		ui.objTFX_GameOver = Resources.Load<GameObject>("Progress TFX Game Over");
		// Has one slot per hero job (0 to 3). The slots stay empty until BuildBattle calls
		// SkillIcons for each job, and that call writes slot (int)job.
		ui.objPlayerSkills = new GameObject[4];
		ui.mainMenu = BuildMainMenu(root);
		ui.optionMenu = BuildOptions(root);
		BuildShell(ui, root);
		return ui;
	}

	// A hero's two skill icons in the HUD (ui.objPlayerSkills holds each hero's group); a tap reserves the skill.
	static ProgressPlayerSkillIconController[] SkillIcons(ProgressUIManager ui, ProgressPlayerJob job)
	{
		// The group is named after the job enum's name, giving one "Skills_" child per hero under
		// the UI root.
		GameObject group = TitleScene.Child(ui.gameObject, "Skills_" + job);
		ui.objPlayerSkills[(int)job] = group;
		var icons = new ProgressPlayerSkillIconController[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject icon = TitleScene.Child(group, "Skill" + (i + 1));
			icon.AddComponent<UISprite>();
			icons[i] = icon.AddComponent<ProgressPlayerSkillIconController>();
			// OnClickSkill is bound to icons[i], the controller on this same icon. Each button
			// therefore calls its own icon's controller and never another one's.
			EventDelegate.Add(icon.AddComponent<UIButton>().onClick, icons[i].OnClickSkill);
		}
		return icons;
	}

	// The story dialog: a tap on the box shows the next line, Skip ends it.
	static ProgressDialogManager BuildDialog(GameObject root)
	{
		// The dialog box starts inactive, so nothing shows until the manager turns it on.
		// BuildExtras later places emotion balloons under the two portraits made here, so this
		// must run first, which BuildGame does by assigning pm.dialogManager before BuildExtras.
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
		// Builds the menu object with the four class icons, the tab bar and its pages.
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
		// Array position is the tab index. Each sprite name is "Img_UI_TabmenuIcon_" + name +
		// "01", so index 0 gives "Img_UI_TabmenuIcon_Rebirth01" and index 11 gives
		// "Img_UI_TabmenuIcon_Shop01".
		string[] icons = { "Rebirth", "Oparts", "Dungeon", "Omamori", "Quest", "FreeDia", "Character", "Inventory", "Magic", "Nakama", "Item", "Shop" };
		tab.option = new MTabOption { number = 12, imgUse = true, selectedImgName = new string[12], deselectedImgName = new string[12] };
		// Selected and deselected tabs get the same icon name, so the on/off look comes only from
		// the background sprites set in selectOption and deselectOption.
		for (int i = 0; i < 12; i++) tab.option.selectedImgName[i] = tab.option.deselectedImgName[i] = "Img_UI_TabmenuIcon_" + icons[i] + "01";
		tab.selectOption = new MTabItemOption { isUse = true, spriteName = "Img_UI_Tabmenu_On" };
		tab.deselectOption = new MTabItemOption { isUse = true, spriteName = "Img_UI_Tabmenu_Off" };

		// The pages join menu.pages in the order of these calls. Only TotemMenu and DungeonMenu
		// come from prefab files; the rest start as empty children.
		menu.basicMenu = Page<ProgressBaseMenu>(menu, "BaseMenu");
		menu.basicMenu.unitLevelUpPrefab = Resources.Load<GameObject>("Progress Unit Level Up Box");
		menu.itemMenu = Page<ProgressItemMenu>(menu, "ItemMenu");
		menu.itemMenu.unitEquipBoxPrefab = Resources.Load<GameObject>("Progress Unit Equip Box");
		menu.petMenu = Page<ProgressPetMenu>(menu, "PetMenu");
		menu.totemMenu = Page<ProgressOopartsMenu>(menu, "TotemMenu", "Progress Ooparts Menu");
		menu.dungeonMenu = Page<ProgressDungeonMenu>(menu, "DungeonMenu", "Progress Dungeon Menu");
		menu.shop = Page<ProgressShop>(menu, "Shop");
		return menu;
	}

	// A page, from its prefab file when it has one; its tween's end hides the page the menu left.
	static T Page<T>(ProgressMainMenu menu, string name, string prefab = null) where T : Component
	{
		// When there is no prefab, the page is a new inactive child; otherwise the prefab is
		// instantiated under the menu.
		GameObject page = prefab == null ? TitleScene.Child(menu.gameObject, name, false) : NGUITools.AddChild(menu.gameObject, Resources.Load<GameObject>(prefab));
		// Renaming gives both branches the same object name, which is the name the scene code
		// looks up.
		page.name = name;
		// The instantiated prefab comes in active, so this hides the page in both branches until
		// its tab opens it.
		page.SetActive(false);
		page.AddComponent<UIPanel>();
		TweenPosition tween = page.AddComponent<TweenPosition>();
		tween.duration = 0.3f;
		EventDelegate.Add(tween.onFinished, menu.OnInactiveFinished);
		menu.pages.Add(page);
		// The component is reused when the prefab already carries T, so a prefab page never ends
		// up with a second copy. An empty child always gets a new one.
		return page.GetComponent<T>() != null ? page.GetComponent<T>() : page.AddComponent<T>();
	}

	// The options screen, closed at start; its grid holds the 13 option buttons ProgressOption.Init wires (jp uses all).
	static GameObject BuildOptions(GameObject root)
	{
		// The options object is an inactive child of the root. Its ProgressOption is fetched again
		// by BuildShell.
		GameObject go = TitleScene.Child(root, "Option", false);
		ProgressOption option = go.AddComponent<ProgressOption>();
		option.grid = TitleScene.Child(go, "Grid").AddComponent<UIGrid>();
		option.privacyButtons = new[] { TitleScene.Child(go, "Riyoukiyaku"), TitleScene.Child(go, "Tokutei") };   // jp, iOS
		option.couponPopupPrefab = Resources.Load<GameObject>("Progress Coupon Popup");
		option.couponYTopPopupPrefab = Resources.Load<GameObject>("Progress YTop Coupon Popup");
		GameObject button = Resources.Load<GameObject>("Progress Main Menu Button");
		// The instances are neither named nor wired here.
		for (int i = 0; i < 13; i++) NGUITools.AddChild(option.grid.gameObject, button);
		return go;
	}

	// The shell around the HUD: the popups the scene points at, the scene-wired buttons of the HUD, the hero list and
	// the options, the resource bar's tween, the no-touch screen (hidden), the tutorial's arrow and guides.
	static void BuildShell(ProgressUIManager ui, GameObject root)
	{
		ui.retryPopupPrefab = Resources.Load<GameObject>("Progress Retry Popup");
		// Each Button call binds by method name, so the name string must match a method on the
		// target's type.
		Button(root, "OptionButton", ui, "OpenOption");
		Button(root, "HiddenCoupon", ui, "OnClickHiddenCoupon");
		Button(root, "ShareButton", ui, "OnClickShare");
		Button(root, "RankingButton", ui, "OnClickRanking");
		// These two target the ProgressOption on the options object, which is why BuildOptions
		// must run first. BuildRewards later finds "DailyButton" by name under the UI root, so
		// that child must be created here first.
		Button(root, "DailyButton", ui.optionMenu.GetComponent<ProgressOption>(), "OnClickDailyPopup");
		Button(root, "InfoButton", ui.optionMenu.GetComponent<ProgressOption>(), "OnClickInfo");
		ui.labelStageName = TitleScene.Child(root, "labelStageName").AddComponent<UILabel>();
		ui.labelStageName.text = ProgressStringSet.instance.GetString(185);	// the scene's text until a dungeon's name replaces it
		// With the root inactive, BurnIn and MainGroup stay hidden even though MainGroup itself is
		// active.
		ui.objNoTouchModeObj = TitleScene.Child(root, "NoTouchMode", false);
		ui.objBurnin_Screen = TitleScene.Child(ui.objNoTouchModeObj, "BurnIn", false);
		ui.objNoTouchMode_MainGroup = TitleScene.Child(ui.objNoTouchModeObj, "MainGroup");
		// The local helper adds a UILabel to a new child of MainGroup, and the lines below build
		// one labelled child per stat.
		UILabel NoTouchLabel(string name) => TitleScene.Child(ui.objNoTouchMode_MainGroup, name).AddComponent<UILabel>();
		ui.labelNoTouchTime = NoTouchLabel("Time");
		ui.labelNoTouchAtk = NoTouchLabel("Atk"); ui.labelNoTouchHP = NoTouchLabel("HP");
		ui.labelNoTouchModeTitle = NoTouchLabel("Title"); ui.labelNoTouchModeDesc = NoTouchLabel("Desc");
		ui.labelNoTouchModeAtkUP_Text = NoTouchLabel("AtkUP"); ui.labelNoTouchModeHPUP_Text = NoTouchLabel("HPUP");
		ui.labelNoTouchModeDuration_Text = NoTouchLabel("Duration");

		ProgressMainMenu menu = ui.mainMenu;
		// resourceTween and resourcePosition refer to the same "Resources" child: the tween moves
		// it and the transform tracks it.
		TweenPosition resources = menu.resourceTween = TitleScene.Child(menu.gameObject, "Resources").AddComponent<TweenPosition>();
		menu.resourcePosition = resources.transform;
		resources.duration = 0.3f;
		EventDelegate.Add(resources.onFinished, menu.OnResourceFinished);

		ProgressBaseMenu heroes = menu.basicMenu;
		heroes.autoLevelUpPopupPrefab = Resources.Load<GameObject>("Progress Auto LevelUp Popup");
		heroes.playerPopup = Resources.Load<GameObject>("Progress Player Popup");
		UIButton autoSkill = Button(heroes.gameObject, "AutoSkill", heroes, "OnClickAutoSkill");
		// The changer gets the AutoSkill button and a sprite made on the same object.
		heroes.sprAutoSkillBG = autoSkill.gameObject.AddComponent<ProgressButtonChanger>();
		heroes.sprAutoSkillBG.button = autoSkill;
		heroes.sprAutoSkillBG.sprite = autoSkill.gameObject.AddComponent<UISprite>();
		Button(heroes.gameObject, "AllLevelUp", heroes, "AllLevelUp");
		// AllLevelUp10 starts inactive. BuildHeroes finds both level-up buttons by name through
		// Transform.Find, which also reaches inactive children, and adds the party level-up calls
		// to them. Renaming either button here would break that lookup.
		heroes.allLevelUp10 = Button(heroes.gameObject, "AllLevelUp10", heroes, "OnClickAllLevelup10", false).gameObject;

		ProgressPetMenu pets = menu.petMenu;
		pets.employeeBoxPrefab = Resources.Load<GameObject>("Progress Best Employee Box");
		pets.petBoxPrefab = Resources.Load<GameObject>("Progress Pet Box");
		pets.skillPrefab = Resources.Load<GameObject>("Progress Company Skill Box");
		pets.petPopupPrefab = Resources.Load<GameObject>("Progress Pet Popup");
		// The array order of the four box prefabs is the order the shop indexes them in.
		menu.shop.boxPrefab = new[] { "Progress Shop Buy Box", "Progress Shop Consume Box", "Progress Shop Ad Box", "Progress Shop Buff Box" }
			.Select(n => Resources.Load<GameObject>(n)).ToArray();

		ProgressOption option = ui.optionMenu.GetComponent<ProgressOption>();
		option.couponPopupPrefab = Resources.Load<GameObject>("Progress Coupon Popup");
		option.couponYTopPopupPrefab = Resources.Load<GameObject>("Progress YTop Coupon Popup");
		option.bookPopupPrefab = Resources.Load<GameObject>("Progress Monster Book Popup");
		option.steprolPopuplPrefab = Resources.Load<GameObject>("Progress Steproll Popup");
		option.catsPopupPrefab = Resources.Load<GameObject>("Progress Cats Popup");
		foreach (string m in new[] { "OnClickClose", "OnClickStepRoll", "OnClickCatSaveUs", "OnClickCoupon", "OnClickCouponYTop", "OnClickCouponTMon",
			"OnClickFacebook", "OnClickCafe", "OnClickTweetter", "OnClickReview", "OnClickGoogleAchievement" })
			Button(option.gameObject, m.Substring(7), option, m);
		option.privacyButton = Button(option.gameObject, "Privacy", option, "OnClickPrivarcy").gameObject;   // jp on Android
		option.privacyButtons = new[] { Button(option.gameObject, "Riyoukiyaku", option, "OnClickRiyoukiyaku").gameObject,
			Button(option.gameObject, "Tokutei", option, "OnClickTokutei").gameObject };

		// FindObjectOfType only sees a TutorialManager that already exists. GameScene.Build
		// creates it before BuildUI; without that, tutorial is null and the next assignment
		// throws.
		TutorialManager tutorial = Object.FindObjectOfType<TutorialManager>();
		GameObject arrow = TitleScene.Child(root, "TutorialArrow", false);
		tutorial.tutorialArrow = arrow.AddComponent<ProgressTutorialArrow>();
		tutorial.tutorialArrow.sprite = arrow.AddComponent<UISprite>();
		tutorial.tutorialArrow.isStart = true;
		// Each listed number makes an inactive guide named after it, such as "TutorialGuide5",
		// whose activePage is 5. The array keeps the order 1, 5, 8, 12.
		tutorial.tutorials = new[] { 1, 5, 8, 12 }.Select(page =>
		{
			TutorialController guide = TitleScene.Child(root, "TutorialGuide" + page, false).AddComponent<TutorialController>();
			guide.activePage = page;
			return guide;
		}).ToArray();
	}

	// A scene button whose tap runs target.method (the scene's own onClick entry).
	static UIButton Button(GameObject parent, string name, MonoBehaviour target, string method, bool active = true)
	{
		// The button's object is created active unless the caller passes false. The tap reaches
		// target.method by name through EventDelegate.
		UIButton button = TitleScene.Child(parent, name, active).AddComponent<UIButton>();
		EventDelegate.Add(button.onClick, new EventDelegate(target, method));
		return button;
	}
}
