// Scene_ProgressQuest's battle extras: the game-speed buff, the gold UFO (hidden until it flies), the skill cut-ins,
// the pet's tap hit and the story dialog's emotion balloons over the portraits.
using UnityEngine;

public static partial class GameScene
{
	static void BuildExtras(ProgressManager pm, ProgressUIManager ui)
	{
		pm.timeScaleBuff = TitleScene.Child(pm.gameObject, "TimeScaleBuff").AddComponent<ProgressTimeScaleBuff>();
		GameObject ufo = NGUITools.AddChild(ui.gameObject, Resources.Load<GameObject>("Progress Gold UFO"));
		ufo.name = "GoldUFO";
		ufo.SetActive(false);
		pm.giftControllerGold = ufo.GetComponent<ProgressUFOGiftController>();

		// cut-ins by hero job, the fifth for the magician's first skill
		for (int i = 0; i < ui.prefabCutinObjects.Length; i++) ui.prefabCutinObjects[i] = Resources.Load<GameObject>("Progress Skill Cutin");
		ui.objPetHit = Resources.Load<GameObject>("Progress Pet Hit");

		GameObject emotion = Resources.Load<GameObject>("Progress Emotion");
		pm.dialogManager.emotionLeft = NGUITools.AddChild(pm.dialogManager.spritePortraitLeft.gameObject, emotion).GetComponent<ProgressEmotionController>();
		pm.dialogManager.emotionRight = NGUITools.AddChild(pm.dialogManager.spritePortraitRight.gameObject, emotion).GetComponent<ProgressEmotionController>();
	}
}
