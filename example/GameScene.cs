// Scene_ProgressQuest, the game: the cameras, the tutorial, the UI, ProgressManager with the heroes and stages.
// Start runs in the order the components are added here: the tutorial reads its prefs before the UI's Start asks it.
using UnityEngine;

public static partial class GameScene
{
	public const string Name = "Scene_ProgressQuest";

	public static void Build()
	{
		// the heroes' and monsters' animator controllers: one-shot states go back to Idle when they end
		foreach (string state in new[] { "Attack_01", "Skill_01", "Skill_02", "Damaged" }) StandInHost.SetAnimationExit(state, "Idle");

		Camera main = new GameObject("Main Camera").AddComponent<Camera>();
		main.tag = "MainCamera";
		ProgressMainCamera mainCamera = main.gameObject.AddComponent<ProgressMainCamera>();
		main.gameObject.AddComponent<CameraPerspectiveEditor>();

		TutorialManager tutorial = new GameObject("TutorialManager").AddComponent<TutorialManager>();
		ProgressUIManager ui = BuildUI();
		BuildShop(ui);
		ProgressManager pm = BuildGame(ui, tutorial, mainCamera);
		BuildHeroes(ui.mainMenu, pm);
		BuildRewards(ui);
		new GameObject("ProgressGCM").AddComponent<ProgressGCM>();	// push registration

		foreach (GameObject root in UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects())
			StandInHost.FillBlankReferences(root);
	}

	static ProgressManager BuildGame(ProgressUIManager ui, TutorialManager tutorial, ProgressMainCamera mainCamera)
	{
		GameObject go = new GameObject("ProgressManager");
		ProgressManager pm = go.AddComponent<ProgressManager>();
		pm.monsterManager = go.AddComponent<ProgressMonsterManager>();
		go.AddComponent<AudioSource>();
		pm.uiManager = ui;
		pm.tutorialManager = tutorial;
		pm.dialogManager = BuildDialog(ui.gameObject);
		pm.pivotCamera = mainCamera.target = new GameObject("CameraPivot").transform;
		BuildBattle(pm, mainCamera, ui);
		BuildExtras(pm, ui);
		// the heroes' chat balloons, shown on the UI over each hero
		ProgressBalloonManager balloons = new GameObject("ProgressBalloonManager").AddComponent<ProgressBalloonManager>();
		balloons.ui = ui.gameObject;
		balloons.balloonPrefab = Resources.Load<GameObject>("Progress Balloon");
		foreach (ProgressPlayerController p in pm.playerCharacters) balloons.unitTransforms.Add(p.transform);

		pm.prefab_GlobalSkillButton = Resources.Load<GameObject>("Progress Global Skill Button");
		pm.parentGlobalSkillButtons = TitleScene.Child(ui.gameObject, "GlobalSkills");
		pm.parentGlobalSkillButtons.AddComponent<UIGrid>();
		pm.prefabPets = new GameObject[6];
		for (int i = 0; i < 6; i++) pm.prefabPets[i] = Resources.Load<GameObject>("Progress Pet");

		return pm;
	}
}
