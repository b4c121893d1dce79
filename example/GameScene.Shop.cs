// Scene_ProgressQuest's shop part: the shop page's package tab (the menu's tabs open its other pages) and the main screen's
// package icons (the monthly one shakes while a reward waits; SetLimitPackage shows or hides the limited offer's).
using UnityEngine;

public static partial class GameScene
{
	static void BuildShop(ProgressUIManager ui)
	{
		GameObject root = ui.gameObject;
		EventDelegate packages = new EventDelegate(ui.mainMenu.shop, "OpenShopPage");
		packages.parameters[0] = new EventDelegate.Parameter(1);
		EventDelegate.Add(TitleScene.Child(ui.mainMenu.shop.gameObject, "PackageTab").AddComponent<UIButton>().onClick, packages);
		UIButton monthly = Button(root, "MonthlyPackage", ui, "OpenMonthPackagePopup");
		ui.monthlyIconController = monthly.gameObject.AddComponent<MonthlyPackageIconController>();
		ui.monthlyIconController.tweenIcon = monthly.gameObject.AddComponent<TweenScale>();
		ui.monthlyIconController.tweenIcon.enabled = false;
		Button(root, "SpecialPackage", ui, "OpenPackagePopup");
		ui.limitObj = Button(root, "LimitPackage", ui, "OpenLimitPackagePopup").gameObject;
	}
}
