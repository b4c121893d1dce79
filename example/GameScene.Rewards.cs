// Scene_ProgressQuest's reward parts: the HUD's daily-quest button is the daily icon that bounces while a quest
// waits to be claimed (ProgressUIManager.objDailyIcon, tweenDailyIcon); a HUD button opens the nickname popup of the
// ranking (OpenZenrovexRanking, whose "Change Icon" opens the profile icons).
using UnityEngine;

public static partial class GameScene
{
	static void BuildRewards(ProgressUIManager ui)
	{
		GameObject daily = ui.objDailyIcon = ui.transform.Find("DailyButton").gameObject;
		TweenScale bounce = ui.tweenDailyIcon = daily.AddComponent<TweenScale>();
		bounce.to = Vector3.one * 1.2f;
		bounce.style = UITweener.Style.PingPong;
		bounce.enabled = false;
		Button(ui.gameObject, "ZenrovexRanking", ui, "OpenZenrovexRanking");
	}
}
