/*
 * Tests the equipment tab (tab 7): each test seeds a save, starts the game, taps slots and popup
 * buttons by scene path or by a component found in the scene, and then checks both the hero data
 * in memory and the ObscuredPrefs keys that were written. Slot builds the path of one hero's
 * equipment slot. LevelBox finds a level-up box by its private boxType through reflection: in
 * these tests 1 is the mastery box, 2 the elite box and 3 the crafting box. Gold, nyanco and
 * crystals are worked out step by step, so each asserted balance follows from the seeded amount
 * and the prices.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// The equipment tab: the balance refund, mastery, elite level-up, crafting, helmets and accessories, costumes.
public class EquipmentTests : HeroGameTest
{
	const string Slots = "UI Root/MainMenu/ItemMenu/Basic/Grid/";
	/// <summary>
	/// For example, Slot(2, 1) is ".../Grid/02/grid/slot_01": hero and slot are both padded to two
	/// digits.
	/// </summary>
	static string Slot(int hero, int slot) => Slots + hero.ToString("00") + "/grid/slot_" + slot.ToString("00");
	/// <summary>
	/// boxType is a non-public instance field, so it is read by reflection and unboxed to int
	/// before the comparison.
	/// </summary>
	static ProgressItemLevelup LevelBox(int type) => Find<ProgressItemLevelup>(b => (int)typeof(ProgressItemLevelup)
		.GetField("boxType", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(b) == type);

	[Fact]
	public void TheFirstOpenRefundsTheRebalancedHelmetsAndAccessoriesOnce()
	{
		// Two helmet 10, one accessory 11, and hero 2 wearing that accessory: all items that the
		// first open refunds.
		SaveInt("inv_helmet10_count", 2);
		SaveInt("inv_accessories11_count", 1);
		SaveInt("player2_equipAcc", 11);
		StartGame();
		OpenTab(7);
		// The refund is 2 × 1500 for the helmets plus 2400 for the accessory, which makes 5400
		// nyanco.
		Assert.Equal(2 * 1500 + 2400, data.curHasNyanco);
		// EquipBalanceVersion 1 records that the refund is done; the counts go to 0 and hero 2's
		// accessory is taken off.
		Assert.Equal(1, ObscuredPrefs.GetInt("EquipBalanceVersion"));
		Assert.Equal((0, 0), (ObscuredPrefs.GetInt("inv_helmet10_count"), ObscuredPrefs.GetInt("inv_accessories11_count")));
		Assert.Equal(0, data.GetHeroInfo(2).equipAcc);
		// The exact-type match picks the plain one-button popup and not a subclass of it.
		Tap(Find<ProgressOneButtonPopup>(p => p.GetType() == typeof(ProgressOneButtonPopup)).closeButton);

		OpenTab(7);
		// Shutting and reopening the tab must not refund again: the balance stays 5400 and no
		// popup opens.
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
		// The price is 100 × (level + 1): level 1 costs 200.
		Assert.Equal("200", box.upgradeGoldLabel.text);	// 100 × (level + 1)
		Tap(box.button);
		Assert.Equal(2, data.GetHeroInfo(0).weaponList[0].level);
		Assert.Equal(9800, data.curHasGold);
		Assert.Equal(2, ObscuredPrefs.GetInt("player0_weapon1_level"));
		// Level 2 gives 10000 − 200 = 9800 gold and shows 24% as the base stat.
		Assert.Equal("24%", box.baseStatLabel.text);

		// The multi button runs until the wooden sword reaches 7 and then levels the copper sword,
		// whose step costs 350 × its next level.
		Tap(box.levelUpMultiButton);	// levels 3-7 of the wooden sword, then the copper sword's 1-5
		Assert.Equal((7, 5), (data.GetHeroInfo(0).weaponList[0].level, data.GetHeroInfo(0).weaponList[1].level));
		// 9800 − 2500 − 5250 leaves 2050 gold.
		Assert.Equal(9800 - (300 + 400 + 500 + 600 + 700) - (350 + 700 + 1050 + 1400 + 1750), data.curHasGold);
		// The level label shows the sum of both items' levels: 7 + 5 = 12.
		Assert.Equal("12", box.levelLabel.text);
		Assert.Equal(1.9, data.GetHeroInfo(0).weaponRatio, 9);	// 50 + 10 × 4 %

		// ChangeGold adds its argument, so adding −curHasGold + 2000 sets the balance to exactly
		// 2000.
		data.ChangeGold(-data.curHasGold + 2000);	// the next step costs 350 × 6 = 2100: too little
		Assert.False(box.button.isEnabled);
		Tap(box.button);
		Assert.Equal(5, data.GetHeroInfo(0).weaponList[1].level);
		Tap("UI Root/MainMenu/ItemMenu/LevelUp/Back");
		Assert.False(slot.slotReady_Fill.activeSelf);
		// 2200 is enough for the 2100 step, so the slot's ready glow and the box's button light up
		// at the same threshold.
		data.ChangeGold(200);	// enough: the button and the slot's "ready" glow light at the same price
		Assert.True(slot.slotReady_Fill.activeSelf);
		Tap(Slot(0, 0));
		Assert.True(LevelBox(1).button.isEnabled);
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void TheLastItemEndsAtLevelSevenAndArmorMasteryRaisesHP()
	{
		// All twenty weapons of hero 3 are at 7, so there is nothing left to level.
		for (int i = 1; i <= 20; i++) SaveInt("player3_weapon" + i + "_level", 7);
		Save("cur_has_gold", 1e9);
		StartGame();
		OpenTab(7);
		Tap(Slot(3, 0));
		var box = LevelBox(1);
		// At the end of the list the label reads Max, and neither button spends any of the 1e9
		// gold.
		Assert.Equal("Max", box.levelUpLabel.text);
		Tap(box.button);
		Tap(box.levelUpMultiButton);
		Assert.Equal(1e9, data.curHasGold);
		Assert.Equal(7, data.GetHeroInfo(3).weaponList[19].level);

		Tap("UI Root/MainMenu/ItemMenu/LevelUp/Back");
		double hp = data.GetHeroInfo(3).finalHP;
		Tap(Slot(3, 1));
		Tap(LevelBox(1).button);
		// Armor mastery is saved under player3_armor1_level and raises finalHP.
		Assert.Equal(2, ObscuredPrefs.GetInt("player3_armor1_level"));
		Assert.True(data.GetHeroInfo(3).finalHP > hp);
		Assert.Equal(Text(361), LevelBox(1).nameLabel.text);
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void EliteLevelsAreBoughtWithCrystalsUpToEleven()
	{
		Save("cur_has_cash", 250 + 550);
		SaveInt("PremiumEquipLv_Armor_2", 10);
		StartGame();
		OpenTab(7);
		// The elite price is 100 at level 0 and 100 + (level − 1) × 50 after that: level 1 → 100,
		// level 2 → 150, level 10 → 550.
		Tap(Slot(2, 1));	// Nuri's armor at elite level 10: the last one costs 100 + 9 × 50
		Assert.Equal("550", LevelBox(2).upgradeGoldLabel.text);
		Tap(LevelBox(2).button);
		Yes();
		Assert.Equal(11, ObscuredPrefs.GetInt("PremiumEquipLv_Armor_2"));
		Assert.Equal("Max", LevelBox(2).levelUpLabel.text);
		Assert.False(LevelBox(2).button.isEnabled);
		// Of 800 crystals, 550 are spent, leaving 250; level 11 is the top, so the button goes
		// off.
		Assert.Equal(250, data.curHasCash);

		Tap("UI Root/MainMenu/ItemMenu/LevelUp/Back");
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
		// Each elite level multiplies attack by 1.1, and the mastery box's total shows 20% × 1.1 =
		// 22%.
		Assert.Equal(attack * 1.1, data.GetHeroInfo(1).finalAttackPower, 6);
		Assert.Equal("22%", LevelBox(1).totalStatLabel.text);	// the mastery box: 20% × 1.1
		Assert.Equal(Text(273), elite.levelUpLabel.text);
		Assert.Equal("100", elite.upgradeGoldLabel.text);

		Tap(elite.button);
		Yes();
		Assert.Equal(2, data.GetHero_PremiumEquipLv(1, ProgressEquipType.Spear));
		// 150 − 100 leaves 50 crystals, less than the next step's 150.
		Assert.Equal(50, data.curHasCash);
		Tap(elite.button);	// 150 crystals needed: the shop is offered
		Assert.Equal(Text(175), Find<ProgressTwoButtonPopup>().titleLabel.text);
		No();
		Assert.Empty(StandInHost.Exceptions);
	}
	[Fact]
	public void CraftingTakesNyancoOrCrystalsAndMaterialsAndTheCraftedLookCanBeWorn()
	{
		// Enough for the first two crafts: nyanco for one, crystals for the other, and materials
		// for both.
		Save("cur_has_nyanco", 150);
		Save("cur_has_cash", 500);
		SaveInt("material1_count", 5);
		SaveInt("material2_count", 6);
		SaveInt("material5_count", 3);
		StartGame();
		OpenTab(7);
		Tap(Slot(0, 0));
		Tap(LevelBox(3).button);
		var popup = Find<MakeEquipmentPopup>();
		// The popup opens on the first item not yet crafted, which costs 100 nyanco.
		Assert.Equal("100", popup.nyancoPriceLabel.text);	// the first item not crafted yet is chosen
		// The held/needed count is wrapped in a color tag, white when enough is held.
		Assert.Equal("[ffffff]5/5[-]", popup.materialGrid.GetComponentInChildren<ProgressMaterialSlot>().countLabel.text);
		double attack = data.GetHeroInfo(0).finalAttackPower;

		Tap("By Nyanco");
		Yes();
		Assert.Contains(Text(509), Toasts);
		Assert.Equal(new[] { 1 }, data.GetHeroInfo(0).makeWeaponList.Select(m => m.index));
		// 150 − 100 leaves 50 nyanco, and all five of material 1 are used up.
		Assert.Equal((50.0, 0), (data.curHasNyanco, data.GetMaterialCount(1)));
		// The crafted list is saved as a count plus one index key per entry.
		Assert.Equal((1, 1), (ObscuredPrefs.GetInt("player0_make_weapon_count"), ObscuredPrefs.GetInt("player0_make_weapon0_index")));

		Assert.Equal("200", popup.nyancoPriceLabel.text);	// then the next one: 200 nyanco are too many
		Tap("By Nyanco");
		Yes();
		Assert.Contains(Text(515), Toasts);
		// A failed buy leaves the crafted list as it was.
		Assert.Single(data.GetHeroInfo(0).makeWeaponList);
		Tap("By Crystal");
		Yes();
		Assert.Equal(2, data.GetHeroInfo(0).makeWeaponList.Count);
		// The crystal craft takes 400 of the 500 crystals, 5 of material 2 (6 → 1) and all 3 of
		// material 5.
		Assert.Equal((100.0, 1, 0), (data.curHasCash, data.GetMaterialCount(2), data.GetMaterialCount(5)));

		Assert.False(popup.makeNyancoButton.isEnabled);	// the third needs materials not held
		Assert.False(popup.makeCrystalButton.isEnabled);
		var made = popup.equipmentGrid.GetComponentsInChildren<ProgressMakeWeaponBox>();
		// isMaked marks the first two items as crafted and the third as not.
		Assert.Equal(new[] { true, true, false }, made.Take(3).Select(b => b.isMaked));
		Tap(made[1].button);	// wear the look of the second crafted sword
		// Wearing a crafted look saves its id and swaps the model under the hero.
		Assert.Equal(3, ObscuredPrefs.GetInt("player0_newEquipWeapon"));
		Assert.StartsWith("Prefab_Sword03", pm.playerCharacters[0].objList_EquipWeapon.Last().name);
		Assert.Equal(Text(489), made[1].buttonLabel.text);

		Tap(popup.closeButton);	// the crafting box and the hero's attack show the +15%
		Assert.Equal("+15%", LevelBox(3).numberLabel.text);
		// RefreshRealtime recomputes the hero before attack is compared with the +15%.
		data.GetHeroInfo(0).RefreshRealtime();
		Assert.Equal(attack * 1.15, data.GetHeroInfo(0).finalAttackPower, 6);
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void HelmetsAndAccessoriesAreBoughtWithNyancoUpToFourAndEquippedWithTheirOptions()
	{
		// Three of helmet 2 are owned and all three are worn by heroes 1–3, so none is free for
		// hero 0.
		Save("cur_has_nyanco", 1000);
		SaveInt("inv_helmet2_count", 3);
		for (int i = 1; i <= 3; i++) SaveInt("player" + i + "_equipHelmet", 2);
		StartGame();
		OpenTab(7);
		Tap(Slot(0, 2));
		ProgressItemBox Box(int index) => Find<ProgressItemBox>(b => b.currentIndex == index);
		// The inventory label shows the owned count over 4 × the number of helmet kinds, since
		// each kind is capped at 4.
		Assert.Equal("3/" + 4 * data.packetInventoryHelmet.Count, Find<ProgressItemMenu>().invEquipCountLabel.text);
		Assert.Equal(ProgressItemBox.BoxType.buy, Box(1).boxType);
		Assert.Equal("100", Box(1).resourceLabel.text);
		Assert.Equal(ProgressItemBox.BoxType.buy, Box(2).boxType);	// all three worn by the others: a fourth may be bought
		double hp = data.GetHeroInfo(0).finalHP;

		Tap(Box(1).button);
		Yes();
		Assert.Equal(900, data.curHasNyanco);
		Assert.Equal((1, 1), (ObscuredPrefs.GetInt("inv_helmet1_count"), ObscuredPrefs.GetInt("player0_equipHelmet")));
		Assert.Equal(Text(67), Box(1).buttonLabel.text);
		Assert.StartsWith("Prefab_Helmet01", pm.playerCharacters[0].parentHead.transform.Cast<Transform>().Single().name);
		// 1.08 is four helmets owned (one helmet 1 and three helmet 2) at 2% each.
		Assert.Equal(1.08, data.GetHeroInfo(0).equipEnchantHP, 9);	// +2% HP per helmet owned (four)
		Assert.True(data.GetHeroInfo(0).finalHP > hp);

		Tap(Box(1).button);	// unequip
		Assert.Equal(0, data.GetHeroInfo(0).equipHelmet);
		Assert.Equal(ProgressItemBox.BoxType.equip, Box(1).boxType);
		Tap(Box(2).button);
		Yes();
		// The second buy costs 150: 900 − 150 = 750, and helmet 2 reaches the cap of 4.
		Assert.Equal((4, 2), (data.packetInventoryHelmet[1].count, data.GetHeroInfo(0).equipHelmet));
		Assert.Equal(750, data.curHasNyanco);
		// At the cap, a direct buy call opens no confirmation.
		pm.EquipmentBuy(0, ProgressEquipType.Helmet, 2, 150);	// four is the most
		Assert.Empty(Object.FindObjectsOfType<ProgressTwoButtonPopup>());

		Tap("UI Root/MainMenu/ItemMenu/Equip/Back");
		Tap(Slot(0, 3));	// accessories: the Trainer Badge takes 10% off the level-up cost
		Assert.Equal("0/" + 4 * data.packetInventoryAcc.Count, Find<ProgressItemMenu>().invEquipCountLabel.text);
		// 750 − 300 leaves 450.
		data.ChangeNyanco(-300);	// 450: less than the price (300) is left after the buy
		Tap(Box(5).button);
		Yes();
		Assert.Equal(5, data.GetHeroInfo(0).equipAcc);
		Assert.True(Box(5).button.isEnabled);	// it can still be taken off
		Assert.Equal(0.1f, data.GetHeroInfo(0).GetEquipEnchant_DiscountLvUPCost());
		OpenTab(6);
		// The hero's level-up price of 20 drops by the badge's 10%; the float 0.1f is widened to
		// double so the text matches what the game computes.
		Assert.Equal(NumberConverter.Convert(20 - 20 * (double)0.1f), Find<ProgressUnitLevelUpBox>(b => b.CharacterID == 0).labelLevelUpGold.text);
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void CostumesAreBoughtWornAndTakenOffAndAllOwnedOnesCount()
	{
		Save("cur_has_nyanco", 600);
		Save("cur_has_cash", 600);
		StartGame();
		OpenTab(7);
		Tap(Slot(0, 4));
		ProgressCostumeBox Box(int index) => Find<ProgressCostumeBox>(b => b.thisIndex == index);
		Assert.Equal(ProgressCostumeBox.BoxType.buy, Box(1).boxType);
		// Costume 2's price is above the 600 nyanco held, so its button is off.
		Assert.False(Box(2).button.isEnabled);	// 800 nyanco: too many
		double attack = data.GetHeroInfo(0).finalAttackPower;

		Tap(Box(1).button);	// 500 nyanco, then worn at once
		Yes();
		// 600 − 500 leaves 100 nyanco, and the new costume is worn at once.
		Assert.Equal(100, data.curHasNyanco);
		Assert.Equal(1, data.GetHeroInfo(0).equipedCostumeID);
		Assert.Equal((1, 1), (ObscuredPrefs.GetInt("has_costume1"), ObscuredPrefs.GetInt("player0_equipedCostumeID")));
		Assert.Equal(ProgressCostumeBox.BoxType.unequip, Box(1).boxType);
		Assert.Equal(0, pm.playerCharacters[0].curCostumeID);
		// Wearing costume 1 multiplies attack by 1.1.
		Assert.Equal(attack * 1.1, data.GetHeroInfo(0).finalAttackPower, 6);	// Attack +10%

		Tap(Box(1).button);	// off: the option stays, it counts for every costume owned
		// Taking it off sets both ids to −1, yet the attack bonus stays.
		Assert.Equal((-1, -1), (data.GetHeroInfo(0).equipedCostumeID, pm.playerCharacters[0].curCostumeID));
		Assert.Equal(ProgressCostumeBox.BoxType.equip, Box(1).boxType);
		Assert.Equal(attack * 1.1, data.GetHeroInfo(0).finalAttackPower, 6);

		Tap(Box(6).button);	// a crystal one: 500 crystals
		Yes();
		Assert.Equal(100, data.curHasCash);
		Assert.Equal(6, data.GetHeroInfo(0).equipedCostumeID);
		// With costumes 1 and 6 owned, attack is ×1.25 of the starting value.
		Assert.Equal(attack * 1.25, data.GetHeroInfo(0).finalAttackPower, 6);

		// Nuri's summer outfit shoots water balls; taken off, her arrows come back
		string Shot() => pm.playerCharacters[2].etls.etlAttack.eventTrack[0].Param1;
		data.ChangeCash(400);
		// The first call shuts the tab and the second opens it again on the heroes' slots.
		OpenTab(7);	// shut, then open again on the heroes' slots
		OpenTab(7);
		Tap(Slot(2, 4));
		Tap(Box(305).button);
		Yes();
		Assert.Equal("VFX_WaterBall", Shot());
		Tap(Box(305).button);
		Assert.Equal(-1, pm.playerCharacters[2].curCostumeID);
		Assert.Equal("VFX_Arrow", Shot());
		Assert.Empty(StandInHost.Exceptions);
	}
}
