// Scene_ProgressQuest's reward parts: the daily-quest icon on the HUD (a tap opens the daily quests; it bounces
// while a quest waits to be claimed) and the monster book that the options' book button opens.
using UnityEngine;

public static partial class GameScene
{
	static void BuildRewards(ProgressUIManager ui)
	{
		ProgressOption option = ui.optionMenu.GetComponent<ProgressOption>();
		option.bookPopupPrefab = Resources.Load<GameObject>("Progress Monster Book Popup");

		GameObject daily = ui.objDailyIcon = TitleScene.Child(ui.gameObject, "DailyQuest");
		daily.AddComponent<UISprite>().spriteName = "Img_UI_Mainmenu_DailyQuest";
		EventDelegate.Add(daily.AddComponent<UIButton>().onClick, option.OnClickDailyPopup);
		TweenScale bounce = ui.tweenDailyIcon = daily.AddComponent<TweenScale>();
		bounce.to = Vector3.one * 1.2f;
		bounce.style = UITweener.Style.PingPong;
		bounce.enabled = false;
	}
}
