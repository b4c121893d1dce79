using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// The rules the hero jobs rest on, without a scene: costs, mastery limits, and how a hero's figures follow
// mastery, elite levels, crafted items, passives and badges.
public class HeroRulesTests : GameTest
{
	static ProgressGlobalData Data()
	{
		new GameObject("ProgressManager").AddComponent<ProgressManager>();	// RefreshRealtime reads its no-touch factors
		return ProgressGlobalData.instance;
	}

	[Fact]
	public void LevelUpCostGrowsWithLevelAndTheLevelUpCharmTakesItsShare()
	{
		var data = Data();
		var hero = data.GetHeroInfo(0);
		hero.InitAllStatus(true);
		Assert.Equal(20, hero.GetLevelUP_Cost(1));	// level 1 → 2: ceil(1.08^0 · 20 · curve 1)
		hero.SetLevelUP(9);
		Assert.Equal(Math.Ceiling(Math.Pow(1.08, 9 / 1.65) * 20), hero.GetLevelUP_Cost(1));
		data.BuyAcce(5);	// Trainer Badge: level-up cost −10%
		data.SetHeroEquipAcc(0, 5);
		Assert.Equal(0.1f, hero.GetEquipEnchant_DiscountLvUPCost());
		Assert.Equal(0f, hero.GetEquipEnchant_DiscountWeaponUPCost());
		Assert.Equal(5, ObscuredPrefs.GetInt("player0_equipAcc"));
	}

	[Fact]
	public void MasteryStopsAtSevenAndEliteLevelsArePricedFromTheFirstRow()
	{
		var data = Data();
		Assert.True(data.LevelUpHeroWeapon(1, 1, 6));
		Assert.False(data.LevelUpHeroWeapon(1, 1, 1));	// an item ends at level 7
		Assert.Equal(7, data.FindHeroPacket(1).weaponList[0].level);
		Assert.Equal(7, ObscuredPrefs.GetInt("player1_weapon1_level"));
		Assert.Equal(1 + (20 + 4 * 6) * 0.01, data.GetHeroInfo(1).Calculate_Equiped_AtkRatio(), 9);
		Assert.True(data.LevelUpHeroWeapon(1, 2));	// the next item starts at level 1 and takes over
		Assert.Equal(1.5, data.GetHeroInfo(1).Calculate_Equiped_AtkRatio(), 9);
		Assert.False(data.LevelUpHeroArmor(1, 1, 7));
		Assert.Equal(7, data.FindHeroPacket(1).armorList[0].level);

		Assert.Equal((100, 100, 150), (data.GetHero_PremiumEquipUpgradePrice(0), data.GetHero_PremiumEquipUpgradePrice(1), data.GetHero_PremiumEquipUpgradePrice(2)));
		Assert.Equal((0.0, 10.0, 30.0), (data.GetHero_PremiumEquipPower(0), data.GetHero_PremiumEquipPower(1), data.GetHero_PremiumEquipPower(3)));
		data.SetHero_PremiumEquipLv(2, ProgressEquipType.Bow, 3);
		data.SetHero_PremiumEquipLv(2, ProgressEquipType.Armor, 1);
		Assert.Equal((3, 1), (ObscuredPrefs.GetInt("PremiumEquipLv_Weapon_2"), ObscuredPrefs.GetInt("PremiumEquipLv_Armor_2")));

		Assert.True(data.MakeEquipment(3, ProgressEquipType.Wands, 2));
		Assert.False(data.MakeEquipment(3, ProgressEquipType.Wands, 2));	// one of each crafted item
		Assert.True(data.MakeEquipment(3, ProgressEquipType.Armor, 2));
		Assert.Single(data.FindHeroPacket(3).makeWeaponList);
	}

	[Fact]
	public void AttackFollowsEliteLevelCraftedItemsOfTheHerosOwnWeaponPassivesAndBadges()
	{
		var data = Data();
		var spearman = data.GetHeroInfo(1);
		spearman.RefreshRealtime();
		double attack = spearman.finalAttackPower, hp = spearman.finalHP;

		data.SetHero_PremiumEquipLv(1, ProgressEquipType.Spear, 2);	// elite +20%
		spearman.RefreshRealtime();
		Assert.Equal(attack * 1.2, spearman.finalAttackPower, 6);

		data.FindMakeEquipItems(ProgressEquipType.Spear, 1).powerup_ratio = 7;	// the spear table, not the sword one (5)
		data.MakeEquipment(1, ProgressEquipType.Spear, 1);
		spearman.RefreshRealtime();
		Assert.Equal(attack * 1.2 * 1.07, spearman.finalAttackPower, 6);
		Assert.Equal(1.2 * 1.07 * 1.2, spearman.weaponRatio, 9);	// Wooden Spear 1.2 × crafted × elite

		data.LevelUpPassive(5, 2);	// Tucker's Sharpness at level 2: +15%
		data.LevelUpPassive(8, 1);	// Toughness: HP +10%
		spearman.RefreshRealtime();
		Assert.Equal(attack * 1.2 * 1.07 * 1.15, spearman.finalAttackPower, 6);
		Assert.Equal(hp * 1.1, spearman.finalHP, 6);
		Assert.Equal(2, ObscuredPrefs.GetInt("player1_passiveSkill1"));

		spearman.hasCountBadge = 10;	// 10 badges count 11, at 2% each
		spearman.RefreshRealtime();
		Assert.Equal(1.22, spearman.badgePowerAttack, 9);
		data.LevelUpPassive(14, 1);	// Ada's Badge Power raises every hero's badge ratio
		spearman.RefreshRealtime();
		Assert.True(spearman.badgePowerAttack > 1.22);
	}
}
