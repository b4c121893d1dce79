// Scene_ProgressQuest's battle part: ProgressManager's battle fields (heroes by job, stages and their rotation,
// sounds, lights, projectiles), the main camera's values, Progress3DResourceManager.
using UnityEngine;

public static partial class GameScene
{
	static void BuildBattle(ProgressManager pm, ProgressMainCamera camera, ProgressUIManager ui)
	{
		GameObject go = pm.gameObject;
		pm.delayNextMonster = 1f;
		pm.Audios = new AudioClip[6];   // SFXType order; sounds are art that does not ship here
		for (int i = 0; i < pm.Audios.Length; i++) pm.Audios[i] = new AudioClip { name = ((SFXType)i).ToString() };
		pm.bgmPlayer = TitleScene.Child(go, "BGM").AddComponent<AudioSource>();
		pm.lightCharacters = TitleScene.Child(go, "LightCharacters").AddComponent<Light>();
		pm.lightEnvironmentMain = TitleScene.Child(go, "LightEnvironmentMain").AddComponent<Light>();
		pm.lightEnvironmentBack = TitleScene.Child(go, "LightEnvironmentBack").AddComponent<Light>();
		pm.blasterManager = new GameObject("Blasters").AddComponent<ProgressBlasterGroupManager>();
		pm.objClearDungeon = Resources.Load<GameObject>("Progress Dungeon Clear");   // the event dungeon's clear popup
		ui.objBuffPrefab = Resources.Load<GameObject>("Progress Buff Icon");            // the HUD's icons of running buffs
		ui.parentBuffIcons = TitleScene.Child(ui.gameObject, "BuffIcons").AddComponent<UIGrid>();

		// stages: theme = rotation[(stage / 10) % 9]; theme 9 only at stages 990-1000; event dungeons use bg_theme - 1
		pm.AllStagesNames = new string[10];
		pm.AllStagesLoaded = new GameObject[10];
		for (int i = 0; i < 10; i++) pm.AllStagesNames[i] = "Stages/Stage" + (i + 1).ToString("00");
		pm.listStage_Rotation = new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8 };

		// heroes, index = job: the front line strikes, the back line shoots; skills hit every monster
		pm.playerCharacters = new ProgressPlayerController[4];
		for (int job = 0; job < 4; job++)
		{
			GameObject hero = new GameObject("Player_" + (ProgressPlayerJob)job);
			ProgressPlayerController p = hero.AddComponent<ProgressPlayerController>();
			hero.AddComponent<ShaderController>();
			hero.AddComponent<AudioSource>();
			p.myJob = (ProgressPlayerJob)job;
			bool front = job < 2;
			p.fomationLine = front ? ProgressFomationLine.fomationNear : ProgressFomationLine.fomationFar;
			p.myPosition = new Vector3(front ? 1f : -1.5f, 0, job % 2 == 0 ? -1.2f : 1.2f);
			p.attackType = front ? ProgressAttackType.NearOne : ProgressAttackType.FarOne;
			p.attackAttribute = job == 2 ? ProgressAttackAttribute.PhysicalBlaster : job == 3 ? ProgressAttackAttribute.Magic : ProgressAttackAttribute.Physical;
			p.skillAttribute1 = p.skillAttribute2 = p.attackAttribute;
			p.vfxNameDefaultBlaster = job == 2 ? "VFX_Arrow_Hit" : job == 3 ? "VFX_MagicBall_Hit" : string.Empty;
			p.skillIcons = SkillIcons(ui, p.myJob);
			pm.playerCharacters[job] = p;
		}

		camera.orgDir = camera.direction = new Vector3(0.55f, 0.5f, -0.67f);
		camera.distance = 26f;
		camera.testSlowFactor = 0.3f;
		camera.testDurationSlow = 0.6f;
		camera.testSkillCharPos = new Vector3(-0.4f, 0.3f, 0.2f);
		camera.objRain = TitleScene.Child(camera.gameObject, "Rain", false);
		camera.objSnow = TitleScene.Child(camera.gameObject, "Snow", false);

		// bodies by job (armor prefabs have the Animator and the head/hand points); costumes wear the first armor's body
		Progress3DResourceManager res = new GameObject("Progress3DResourceManager").AddComponent<Progress3DResourceManager>();
		GameObject[][] costumes = new GameObject[4][];
		for (int job = 0; job < 4; job++)
		{
			costumes[job] = new GameObject[8];
			for (int i = 0; i < 8; i++) costumes[job][i] = Resources.Load<GameObject>("ProgressArmor/Prefab_Armor01" + (job + 1).ToString("00"));
		}
		res.CostumeObjectSwordman = costumes[0];
		res.CostumeObjectSpearman = costumes[1];
		res.CostumeObjectArcher = costumes[2];
		res.CostumeObjectMagician = costumes[3];
		res.animationController_Sword = new RuntimeAnimatorController { name = "Sword" };
		res.animationController_Spear = new RuntimeAnimatorController { name = "Spear" };
		res.animationController_Bow = new RuntimeAnimatorController { name = "Bow" };
		res.animationController_Magician = new RuntimeAnimatorController { name = "Magician" };
		res.animationController_Sword_Swim = new RuntimeAnimatorController { name = "Sword_Swim" };
		res.animationController_Bow_Swim = new RuntimeAnimatorController { name = "Bow_Swim" };
	}
}
