/*
 * Tests the badge, pet and company-skill pages. Each test seeds currencies, starts the game and
 * opens a tab by number. It then taps boxes found by index and answers confirmations with Yes or
 * No. Results are checked in the data object, in ObscuredPrefs and in the box labels.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// The badge, pet and company-skill pages (tabs 3, 9 and 8).
public class PetTests : HeroGameTest
{
	[Fact]
	public void PetsAreBoughtLevelledAndSummonedAndShowTheirPopup()
	{
		// 400 nyanco buys pet 1 and one level-up; 100 crystals are short of pet 5's 300.
		Save("cur_has_nyanco", 400);
		Save("cur_has_cash", 100);
		StartGame();
		OpenTab(9);
		ProgressPetBox Box(int index) => Find<ProgressPetBox>(b => b.thisIndex == index);
		Assert.Equal(6, Object.FindObjectsOfType<ProgressPetBox>().Length);
		Assert.Equal(ProgressPetBox.BoxType.buy, Box(1).boxType);
		Assert.Equal("100", Box(1).resourceLabel.text);

		Tap(Box(1).transform.Find("Button"));	// 100 nyanco, after a confirmation; the first pet is summoned
		Yes();
		// Buying pet 1 costs 100 nyanco (400 → 300), sets its level to 1, summons it and adds its
		// skill button.
		Assert.Equal((1, 1), (data.FindPetLevel(1), data.summonPetIndex));
		Assert.Equal((1, 1), (ObscuredPrefs.GetInt("pet1_level"), ObscuredPrefs.GetInt("cur_summoned_pet")));
		Assert.Equal(300, data.curHasNyanco);
		Assert.Equal(ProgressPetBox.BoxType.levelUp, Box(1).boxType);
		Assert.Equal("20", Box(1).resourceLabel.text);	// 20 × level
		Assert.Contains(Object.FindObjectsOfType<ProgressGlobalSkillButtonController>(), b => b.petIndex == 1);

		// A level-up from level 1 costs 20: 300 → 280.
		Tap(Box(1).transform.Find("Button"));
		Yes();
		Assert.Equal(2, data.FindPetLevel(1));
		Assert.Equal(280, data.curHasNyanco);
		Assert.Equal("Tap damage +12% of the party attack.", Box(1).petDescLabel.text);

		Tap(Box(2).transform.Find("Button"));	// a second pet is bought, then summoned
		Yes();
		// Buying pet 2 leaves pet 1 summoned; only the summon button switches to pet 2, with one
		// pet controller active afterwards.
		Assert.Equal((1, 1), (data.FindPetLevel(2), data.summonPetIndex));
		Tap(Box(2).groupSummon.GetComponentInChildren<UIButton>());
		Assert.Equal(2, data.summonPetIndex);
		Assert.Equal(2, ObscuredPrefs.GetInt("cur_summoned_pet"));
		Assert.Single(Object.FindObjectsOfType<ProgressPetController>(), p => p.gameObject.activeInHierarchy);	// one pet on the field

		Tap(Box(5).transform.Find("Button"));	// 300 crystals: the shop is offered
		Assert.Equal(Text(175), Find<ProgressTwoButtonPopup>().titleLabel.text);
		No();
		Assert.Equal(0, data.FindPetLevel(5));

		// The model exists while the popup is open and is cleared when it closes.
		Tap(Box(1).iconPicButton);	// the pet's popup: its skills at its level and its model
		var popup = Find<PetPopup>();
		Assert.Equal("Corgi", popup.titleLabel.text);
		Assert.Equal("Helping Paw Lv.2", popup.passiveTextLabel.text);
		Assert.Equal("For 30 seconds, critical damage +22%.", popup.activeDescLabel.text);
		Assert.NotNull(ProgressPetModelInfoManager.instance.GetPetModel());
		Tap(popup.closeButton);
		Assert.Null(ProgressPetModelInfoManager.instance.GetPetModel());
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void CompanySkillsAreBoughtWithCrystalsUpgradedWithNyancoAndGetTheirBattleButton()
	{
		// 400 crystals cover one 300 purchase; 15 nyanco cover the 10 upgrade but not the 20 after
		// it.
		Save("cur_has_cash", 400);
		Save("cur_has_nyanco", 15);
		StartGame();
		OpenTab(8);
		ProgressCompaySkill Box(int index) => Find<ProgressCompaySkill>(b => b.thisIndex == index);
		Assert.Equal(ProgressCompaySkill.BoxType.buy, Box(1).boxType);
		Assert.Equal("300", Box(1).resourceLabel.text);

		Tap(Box(1).transform.Find("Button"));
		Yes();
		// Box 1 is stored in slot 0 of levelGlobalSkills and in cur_globalskill_lv_0; 400 − 300 =
		// 100.
		Assert.Equal(1, data.levelGlobalSkills[0]);
		Assert.Equal(1, ObscuredPrefs.GetInt("cur_globalskill_lv_0"));
		Assert.Equal(100, data.curHasCash);
		Assert.Equal(ProgressCompaySkill.BoxType.upgrade, Box(1).boxType);
		Assert.Equal(Text(62), Box(1).buttonLabel.text);
		var button = Assert.Single(Object.FindObjectsOfType<ProgressGlobalSkillButtonController>(), b => b.index == 1);
		Assert.Equal("Img_UI_PlayerSkill_Lightning", button.iconMain.spriteName);

		Tap(Box(1).transform.Find("Button"));	// 10 nyanco × level
		Yes();
		Assert.Equal(2, data.levelGlobalSkills[0]);
		// 15 − 10 = 5.
		Assert.Equal(5, data.curHasNyanco);
		Assert.Equal("Strikes all enemies for 1200% of the party attack.", Box(1).descLabel.text);
		// With 5 of the 20 needed, no confirmation popup opens.
		Tap(Box(1).transform.Find("Button"));	// 20 needed: nothing
		Assert.Empty(Object.FindObjectsOfType<ProgressTwoButtonPopup>());

		Tap(Box(2).transform.Find("Button"));	// 300 crystals with 100: the shop is offered
		Assert.Equal(Text(175), Find<ProgressTwoButtonPopup>().titleLabel.text);
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void ABadgeIsPulledFromAnotherHeroForThirtyCrystals()
	{
		// Hero 1 holds 3 badges, shown as +6%.
		SaveInt("player1_hasCountBadge", 3);
		Save("cur_has_cash", 50);
		StartGame();
		OpenTab(3);
		ProgressBestEmployeeBox Box(int hero) => Find<ProgressBestEmployeeBox>(b => b.thisIndex == hero);
		Assert.Equal("3", Box(1).labelCount.text);
		Assert.Equal("+6%", Box(1).labelIncreasePowerRatio.text);	// 2% a badge
		Tap(Box(0).transform.Find("Give"));
		Yes();
		// The badge moves from hero 1 to hero 0 for 30 crystals: 50 → 20.
		Assert.Equal((1, 2), (data.GetHeroInfo(0).hasCountBadge, data.GetHeroInfo(1).hasCountBadge));
		Assert.Equal((1, 2), (ObscuredPrefs.GetInt("player0_hasCountBadge"), ObscuredPrefs.GetInt("player1_hasCountBadge")));
		Assert.Equal(20, data.curHasCash);
		Assert.Contains(Text(258), Toasts);
		Assert.Equal(("1", "2"), (Box(0).labelCount.text, Box(1).labelCount.text));

		Tap(Box(0).transform.Find("Give"));	// 20 crystals: the shop is offered
		Assert.Equal(Text(175), Find<ProgressTwoButtonPopup>().titleLabel.text);
		No();
		// Crystals go from 20 to 120, and emptying hero 1 leaves hero 0 as the only holder.
		data.ChangeCash(100);
		data.GetHeroInfo(1).hasCountBadge = 0;
		Tap(Box(2).transform.Find("Give"));	// only hero 0 holds one now: it goes to hero 2
		data.ChangeCash(-100);	// spent elsewhere while the question is open: the Yes takes nothing
		Yes();
		// The cash is back at 20 when Yes runs, below 30, so both badge counts stay as they were.
		Assert.Equal((1, 0, 20.0), (data.GetHeroInfo(0).hasCountBadge, data.GetHeroInfo(2).hasCountBadge, data.curHasCash));
		data.ChangeCash(100);
		Tap(Box(2).transform.Find("Give"));
		Yes();
		Assert.Equal((0, 1), (data.GetHeroInfo(0).hasCountBadge, data.GetHeroInfo(2).hasCountBadge));
		Tap(Box(2).transform.Find("Give"));	// nobody else holds one
		Assert.Equal(1, data.GetHeroInfo(2).hasCountBadge);
		// Toast 267 appears and hero 2 keeps its single badge.
		Assert.Contains(Text(267), Toasts);
		Assert.Empty(StandInHost.Exceptions);
	}
}
