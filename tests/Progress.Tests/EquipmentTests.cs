using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// The equipment tab: the balance refund, mastery, elite level-up, crafting, helmets and accessories, costumes.
public class EquipmentTests : HeroGameTest
{
	const string Slots = "UI Root/MainMenu/ItemMenu/Basic/Grid/";
	static string Slot(int hero, int slot) => Slots + hero.ToString("00") + "/grid/slot_" + slot.ToString("00");
	static ProgressItemLevelup LevelBox(int type) => Find<ProgressItemLevelup>(b => (int)typeof(ProgressItemLevelup)
		.GetField("boxType", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(b) == type);

	[Fact]
	public void TheFirstOpenRefundsTheRebalancedHelmetsAndAccessoriesOnce()
	{
		SaveInt("inv_helmet10_count", 2);
		SaveInt("inv_accessories11_count", 1);
		SaveInt("player2_equipAcc", 11);
		StartGame();
		OpenTab(7);
		Assert.Equal(2 * 1500 + 2400, data.curHasNyanco);
		Assert.Equal(1, ObscuredPrefs.GetInt("EquipBalanceVersion"));
		Assert.Equal((0, 0), (ObscuredPrefs.GetInt("inv_helmet10_count"), ObscuredPrefs.GetInt("inv_accessories11_count")));
		Assert.Equal(0, data.GetHeroInfo(2).equipAcc);
		Tap(Find<ProgressOneButtonPopup>(p => p.GetType() == typeof(ProgressOneButtonPopup)).closeButton);

		OpenTab(7);
		OpenTab(7);
		Assert.Equal(5400, data.curHasNyanco);
		Assert.Empty(Object.FindObjectsOfType<ProgressOneButtonPopup>());
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void MasteryRaisesAnItemToSevenThenTheNextOneAndTenAtATime()
	{
		Save("cur_has_gold", 10000);
		StartGame();
		OpenTab(7);
		var slot = Find<ProgressItemSlot>(s => s.playerID == 0 && s.type == ProgressEquipType.Sword);
		Assert.Equal("+20[ACACAC]%[-]", slot.abillLabel.text);

		Tap(Slot(0, 0));
		var box = LevelBox(1);
		Assert.Equal("200", box.upgradeGoldLabel.text);	// 100 × (level + 1)
		Tap(box.button);
		Assert.Equal(2, data.GetHeroInfo(0).weaponList[0].level);
		Assert.Equal(9800, data.curHasGold);
		Assert.Equal(2, ObscuredPrefs.GetInt("player0_weapon1_level"));
		Assert.Equal("24%", box.baseStatLabel.text);

		Tap(box.levelUpMultiButton);	// levels 3-7 of the wooden sword, then the copper sword's 1-5
		Assert.Equal((7, 5), (data.GetHeroInfo(0).weaponList[0].level, data.GetHeroInfo(0).weaponList[1].level));
		Assert.Equal(9800 - (300 + 400 + 500 + 600 + 700) - (350 + 700 + 1050 + 1400 + 1750), data.curHasGold);
		Assert.Equal("12", box.levelLabel.text);
		Assert.Equal(1.9, data.GetHeroInfo(0).weaponRatio, 9);	// 50 + 10 × 4 %

		data.ChangeGold(-data.curHasGold + 2000);	// the next step costs 350 × 6 = 2100: too little
		Assert.False(box.button.isEnabled);
		Tap(box.button);
		Assert.Equal(5, data.GetHeroInfo(0).weaponList[1].level);
		Tap("UI Root/MainMenu/ItemMenu/LevelUp/Back");
		Assert.False(slot.slotReady_Fill.activeSelf);
		data.ChangeGold(200);	// enough: the button and the slot's "ready" glow light at the same price
		Assert.True(slot.slotReady_Fill.activeSelf);
		Tap(Slot(0, 0));
		Assert.True(LevelBox(1).button.isEnabled);
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void TheLastItemEndsAtLevelSevenAndArmorMasteryRaisesHP()
	{
		for (int i = 1; i <= 20; i++) SaveInt("player3_weapon" + i + "_level", 7);
		Save("cur_has_gold", 1e9);
		StartGame();
		OpenTab(7);
		Tap(Slot(3, 0));
		var box = LevelBox(1);
		Assert.Equal("Max", box.levelUpLabel.text);
		Tap(box.button);
		Tap(box.levelUpMultiButton);
		Assert.Equal(1e9, data.curHasGold);
		Assert.Equal(7, data.GetHeroInfo(3).weaponList[19].level);

		Tap("UI Root/MainMenu/ItemMenu/LevelUp/Back");
		double hp = data.GetHeroInfo(3).finalHP;
		Tap(Slot(3, 1));
		Tap(LevelBox(1).button);
		Assert.Equal(2, ObscuredPrefs.GetInt("player3_armor1_level"));
		Assert.True(data.GetHeroInfo(3).finalHP > hp);
		Assert.Equal(Text(361), LevelBox(1).nameLabel.text);
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void EliteLevelsAreBoughtWithCrystalsUpToEleven()
	{
		Save("cur_has_cash", 250);
		StartGame();
		OpenTab(7);
		Tap(Slot(1, 0));
		var elite = LevelBox(2);
		Assert.Equal("100", elite.upgradeGoldLabel.text);
		Assert.Equal(Text(272), elite.levelUpLabel.text);
		double attack = data.GetHeroInfo(1).finalAttackPower;

		Tap(elite.button);
		var popup = Find<ProgressPremiumLevelupPopup>();
		Assert.Equal(Text(28), popup.titleLabel.text);
		Yes();
		Assert.Equal(1, data.GetHero_PremiumEquipLv(1, ProgressEquipType.Spear));
		Assert.Equal(1, ObscuredPrefs.GetInt("PremiumEquipLv_Weapon_1"));
		Assert.Equal(150, data.curHasCash);
		Assert.Equal(attack * 1.1, data.GetHeroInfo(1).finalAttackPower, 6);
		Assert.Equal("22%", LevelBox(1).totalStatLabel.text);	// the mastery box: 20% × 1.1
		Assert.Equal(Text(273), elite.levelUpLabel.text);
		Assert.Equal("100", elite.upgradeGoldLabel.text);

		Tap(elite.button);
		Yes();
		Assert.Equal(2, data.GetHero_PremiumEquipLv(1, ProgressEquipType.Spear));
		Assert.Equal(50, data.curHasCash);
		Tap(elite.button);	// 150 crystals needed: the shop is offered
		Assert.Equal(Text(175), Find<ProgressTwoButtonPopup>().titleLabel.text);
		No();

		data.SetHero_PremiumEquipLv(1, ProgressEquipType.Spear, 11);
		elite.Refresh();
		elite.RefreshButton();
		Assert.Equal("Max", elite.levelUpLabel.text);
		elite.OnClickLevelup();
		Assert.Contains(Text(274), Toasts);
		Assert.Empty(StandInHost.Exceptions);
	}
}
