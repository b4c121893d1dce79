using System.Globalization;
using System.Linq;
using BestHTTP;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// The shop through the game scene: the main menu's shop tabs, the package icons, the popups they open; real-money rows
// go through the store stand-in (unpaid unless a test says otherwise), daily resets through the server's time answer.
public class ShopTests : GameTest
{
	static ProgressGlobalData Data => ProgressGlobalData.instance;
	static string Text(int index) => ProgressStringSet.instance.GetString(index);

	public override void Dispose()
	{
		UM_InAppPurchaseManagerClient.StandInAnswerPaid(false);
		UM_InAppPurchaseManagerClient.Requested.Clear();
		base.Dispose();
	}

	// The game scene with a saved wallet and stage, run until it stands.
	static ProgressManager Play(double cash, int stage = 1)
	{
		ObscuredPrefs.SetDouble("cur_has_cash", cash);
		PlayerPrefs.SetInt("cur_play_dungeon_stage", stage);
		PlayerPrefs.SetInt("cur_Main_stage", stage);
		Program.RegisterScenes();
		StandInHost.LoadScene(GameScene.Name);
		StandInHost.RunSeconds(1f);
		return ProgressManager.instance;
	}

	static void Tap(Component c) { c.GetComponent<UIButton>().StandInClick(); StandInHost.Step(); }
	static void Tab(int i) => Tap(ProgressManager.instance.uiManager.mainMenu.mainTab.grid.transform.GetChild(i));
	static T[] Boxes<T>() where T : Component => ProgressManager.instance.uiManager.mainMenu.shop.shopGrid.GetComponentsInChildren<T>();
	static T Top<T>() where T : ProgressNonButtonPopup => Object.FindObjectsOfType<T>().LastOrDefault();
	static string Toast() => Object.FindObjectsOfType<ProgressToastMessageController>().Last().labelDesc.text;

	// The server's time answer, as the game gets it at start and at each phase.
	static void ServerTime(string date, int phase) =>
		Data.Recv(PID.PROGRESS_USER_GETTIME, HTTPRequestStates.Finished, $"{{\"date\":\"{date} {6 * phase:00}:00:00\",\"phase\":{phase}}}");

	[Fact]
	public void GoldForCrystalsFiveTimesAPhaseTheSixthRefusedAndTooFewCrystalsSendToTheShop()
	{
		ProgressManager pm = Play(270, 10);   // a saved boss stage resumes on the stage before it
		Assert.Equal(9, pm.curWave);
		ServerTime("2024-05-01", 1);
		Tab(11);
		ProgressShopBuyBox gold = Boxes<ProgressShopBuyBox>()[0];
		Assert.Equal(ProgressShopItemBox.ShopItemType.gold, gold.itemType);
		Assert.Equal(string.Format(Text(206), 5), gold.chargeLabel.text);

		double amount = ProgressFomulaManager.calculateGainGoldDestroyMonster(10, false) * 500;   // what the box shows
		Assert.Equal(NumberConverter.Convert(amount), gold.countLabel.text);
		for (int i = 0; i < 5; i++)
		{
			Tap(gold.button);
			ProgressTwoButtonPopup ask = Top<ProgressTwoButtonPopup>();
			Assert.StartsWith(string.Format(Text(177), NumberConverter.Convert(amount)), ask.descLabel.text);
			double before = Data.curHasGold;
			ask.yesButton.StandInClick();
			Assert.Equal(amount, Data.curHasGold - before, 6);
			StandInHost.Step();
		}
		Assert.Equal(20, Data.curHasCash);
		Assert.Equal(0, ObscuredPrefs.GetInt("TodayRemainGoldCharge"));
		Assert.False(gold.button.isEnabled);
		Tap(gold.button);   // the sixth: nothing opens
		Assert.Null(Top<ProgressNonButtonPopup>());

		ServerTime("2024-05-01", 2);   // the next phase brings five charges back, but 20 crystals do not buy 50
		StandInHost.RunSeconds(1f);
		Assert.True(gold.button.isEnabled);
		Assert.Equal(string.Format(Text(206), 5), gold.chargeLabel.text);
		Tap(gold.button);
		ProgressTwoButtonPopup notEnough = Top<ProgressTwoButtonPopup>();
		Assert.Equal(Text(175), notEnough.titleLabel.text);
		Tab(11);   // the page closes behind the popup
		Assert.Equal(-1, pm.uiManager.mainMenu.activePage);
		notEnough.yesButton.StandInClick();   // "go to the shop"
		Assert.Equal(5, pm.uiManager.mainMenu.activePage);
		Assert.Equal(20, Data.curHasCash);
		Assert.Equal(5, Data.todayInfo.GetChargeCountGold());
		Assert.Empty(StandInHost.Exceptions);
	}
}
