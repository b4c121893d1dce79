// Scene_ProgressQuest's dungeon and artifact pages of the main menu: the dungeon list with its clear-ticket box,
// the running dungeon's page (progress bar with its 10 head positions, give up), the artifact list with its summon box.
using UnityEngine;

public static partial class GameScene
{
	static void BuildDungeons(ProgressMainMenu menu)
	{
		ProgressDungeonMenu dungeons = menu.dungeonMenu;
		dungeons.duneonPopupPrefab = Resources.Load<GameObject>("Progress Dungeon Popup");
		GameObject list = TitleScene.Child(dungeons.gameObject, "List");
		GameObject running = TitleScene.Child(dungeons.gameObject, "Event", false);
		dungeons.pages = new[] { list, running, TitleScene.Child(dungeons.gameObject, "Survival", false) };
		ProgressClearTicketBox tickets = dungeons.ticketBox = TitleScene.Child(list, "TicketBox").AddComponent<ProgressClearTicketBox>();
		Button(tickets.gameObject, "BuyButton", tickets.OnClickEnter);
		ProgressDungeonBar bar = dungeons.dungeonBar = TitleScene.Child(running, "Bar").AddComponent<ProgressDungeonBar>();
		for (int i = 0; i < 10; i++) bar.nemoHeadPositions.Add(TitleScene.Child(bar.gameObject, "Head" + (i + 1)).transform);
		Button(running, "GiveUpButton", dungeons.OnClickGiveUp);

		ProgressOopartsMenu artifacts = menu.totemMenu;
		artifacts.oopartsBoxPrefab = Resources.Load<GameObject>("Progress Ooparts Box");
		artifacts.oopartsResultPopupPrefab = Resources.Load<GameObject>("Progress Ooparts Result Popup");
		artifacts.resetoopartPopupPrefab = Resources.Load<GameObject>("Progress Ooparts Reset Popup");
		ProgressSummonOopartsBox summon = artifacts.summonBox = TitleScene.Child(artifacts.gameObject, "SummonBox").AddComponent<ProgressSummonOopartsBox>();
		Button(summon.gameObject, "SummonButton", summon.OnClickSummonOoparts);
		summon.resetButton = Button(summon.gameObject, "ResetButton", summon.OnClickResetOoparts).gameObject;
	}

	static UIButton Button(GameObject parent, string name, EventDelegate.Callback onClick)
	{
		UIButton button = TitleScene.Child(parent, name).AddComponent<UIButton>();
		EventDelegate.Add(button.onClick, onClick);
		return button;
	}
}
