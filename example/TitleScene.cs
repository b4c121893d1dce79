// The title scene: publisher and company logos, then the game title with its buttons (New Game, or Continue and
// Prologue); the prologue pages; and the managers the title starts (account, queries, save).
using UnityEngine;

public static class TitleScene
{
	public const string Name = "Scene_ProgressTitle";

	/// <summary>
	/// Builds the title scene: a UI camera, the title object with its managers, the Step1 group
	/// holding the logos and buttons, the inactive Step2 prologue, and the standalone managers.
	/// Finally it fills any blank references under the title.
	/// </summary>
	public static void Build()
	{
		Camera uiCamera = new GameObject("UI Camera").AddComponent<Camera>();
		// Fixes the aspect at 720/1280 = 0.5625, a portrait layout.
		uiCamera.aspect = 720f / 1280f;

		GameObject title = new GameObject("Title");
		ProgressTitleManager mgr = title.AddComponent<ProgressTitleManager>();
		title.AddComponent<SquaredScreenFader>();
		title.AddComponent<ProgressPrologueManager>();
		mgr.uiCamera = uiCamera;

		GameObject step1 = Child(title, "Step1");
		mgr.gameobjectGroup_Step1 = step1;
		mgr.imgPublisherLogo = Child(step1, "PublisherLogo").AddComponent<UITexture>();
		// Only PublisherLogo starts visible; this logo and every later Step1 element start
		// inactive.
		mgr.imgCompanyLogo = Child(step1, "CompanyLogo", false).AddComponent<UITexture>();
		mgr.imgGameLogo = Child(step1, "GameLogo", false).AddComponent<UITexture>();
		mgr.imgLogo = Child(step1, "Logo", false).AddComponent<UITexture>();
		mgr.labelAnyKey = Child(step1, "AnyKey", false).AddComponent<UILabel>();
		mgr.titleButtons = Child(step1, "TitleButtons", false);
		mgr.titleButtonbar = mgr.titleButtons.AddComponent<TitleButtonBar>();
		mgr.titleButtonbar.titleMgr = mgr;
		mgr.titleButtonbar.grid = Child(mgr.titleButtons, "Grid").AddComponent<UIGrid>();
		mgr.titleButtonbar.grid.arrangement = UIGrid.Arrangement.Vertical;
		mgr.titleButtonbar.prefab = Resources.Load<GameObject>("Title Menu Button");
		mgr.langSelector = Child(step1, "LangSelector", false);

		// the prologue: its pages are shown one after another
		GameObject step2 = Child(title, "Step2", false);
		// Step2 starts hidden, so the prologue pages appear only when Step2 is turned on.
		mgr.gameobjectGroup_Step2 = step2;
		// Makes Prologue01, Prologue02 and Prologue03, each holding a UITexture.
		for (int i = 1; i <= 3; i++) Child(step2, "Prologue0" + i).AddComponent<UITexture>();

		new GameObject("ProgressUserAccountManager").AddComponent<ProgressUserAccountManager>();
		new GameObject("ProgressQuerryController").AddComponent<ProgressQuerryController>();
		new GameObject("ProgressSaveManager").AddComponent<ProgressSaveManager>();
		new GameObject("ProgressPopupManager").AddComponent<ProgressPopupManager>();
		StandInHost.FillBlankReferences(title);
	}

	/// <summary>
	/// Shared by all the scene builders. Passing false to SetParent keeps the new object's local
	/// position, rotation and scale at their defaults under the parent instead of preserving world
	/// values.
	/// </summary>
	internal static GameObject Child(GameObject parent, string name, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		// With active false, the object and all children later added under it stay hidden until it
		// is turned on.
		go.SetActive(active);
		return go;
	}
}
