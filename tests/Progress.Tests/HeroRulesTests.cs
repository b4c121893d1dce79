using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// The hero rules, without a scene: how a hero's figures follow elite levels, crafted items
// (from the hero's own weapon table), passives and badges.
public class HeroRulesTests : GameTest
{
	static ProgressGlobalData DataWithManager()
	{
		new GameObject("ProgressManager").AddComponent<ProgressManager>();	// RefreshRealtime reads its no-touch factors
		return ProgressGlobalData.instance;
	}

	[Fact]
	public void AttackFollowsEliteLevelCraftedItemsOfTheHerosOwnWeaponPassivesAndBadges()
	{
		var data = DataWithManager();
		// Hero 1 is the spearman; its figures are read here as the base for the ratios below.
		var spearman = data.GetHeroInfo(1);
		spearman.RefreshRealtime();
		double attack = spearman.finalAttackPower, hp = spearman.finalHP;

		data.SetHero_PremiumEquipLv(1, ProgressEquipType.Spear, 2);	// elite +20%
		spearman.RefreshRealtime();
		// The check uses 6 decimal places, so floating rounding in the multipliers does not
		// matter.
		Assert.Equal(attack * 1.2, spearman.finalAttackPower, 6);

		data.FindMakeEquipItems(ProgressEquipType.Spear, 1).powerup_ratio = 7;	// the spear table, not the sword one (5)
		Assert.True(data.MakeEquipment(1, ProgressEquipType.Spear, 1));
		Assert.False(data.MakeEquipment(1, ProgressEquipType.Spear, 1));	// one of each crafted item
		spearman.RefreshRealtime();
		Assert.Equal(attack * 1.2 * 1.07, spearman.finalAttackPower, 6);
		Assert.Equal(1.2 * 1.07 * 1.2, spearman.weaponRatio, 9);	// Wooden Spear 1.2 × crafted × elite

		// Start at full HP. After the HP passive, current HP must rise with the maximum for the
		// next check to hold.
		spearman.curHP = hp;	// at full HP
		data.LevelUpPassive(5, 2);	// Tucker's Sharpness at level 2: +15%
		data.LevelUpPassive(8, 1);	// Toughness: HP +10%
		spearman.RefreshRealtime();
		Assert.Equal(attack * 1.2 * 1.07 * 1.15, spearman.finalAttackPower, 6);
		Assert.Equal(hp * 1.1, spearman.finalHP, 6);
		Assert.Equal(spearman.finalHP, spearman.curHP, 6);	// and it gains the added maximum
		// Passive 5 is saved under hero 1's key for skill slot 1, not under its own number.
		Assert.Equal(2, ObscuredPrefs.GetInt("player1_passiveSkill1"));

		spearman.hasCountBadge = 10;	// 10 badges count 11, at 2% each
		spearman.RefreshRealtime();
		// 1 + 11 × 0.02 = 1.22.
		Assert.Equal(1.22, spearman.badgePowerAttack, 9);
		data.LevelUpPassive(14, 1);	// Ada's Badge Power raises every hero's badge ratio
		spearman.RefreshRealtime();
		// Only the direction is checked, not an exact ratio.
		Assert.True(spearman.badgePowerAttack > 1.22);
	}
}
