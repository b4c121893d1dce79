/*
 * Each test saves prefs first, and StartGame turns them into the save the game scene loads from.
 * The test then opens the heroes tab or a popup, taps buttons through HeroGameTest, and lets
 * frames or seconds of play run. Results are checked in ProgressGlobalData, in the prefs and in
 * the labels on screen. Every test ends by asserting that the host recorded no exception.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// The heroes tab: level-up (one, party, ×10, auto), revival, passive skills, the hero popup; the party info popup.
public class HeroTests : HeroGameTest
{
	/// <summary>
	/// Single fails the test if no active box, or more than one, shows this hero.
	/// </summary>
	ProgressUnitLevelUpBox Box(int hero) => Find<ProgressUnitLevelUpBox>(b => b.CharacterID == hero);
	/// <summary>
	/// This is the name of the only object under the hero's head mount, which tells which head
	/// prefab is attached.
	/// </summary>
	static string Head(ProgressPlayerController hero) => hero.parentHead.transform.Cast<Transform>().Single().name;
	int[] Levels => Enumerable.Range(0, 4).Select(i => data.GetHeroInfo(i).level).ToArray();

	[Fact]
	public void LevelUpWithGoldOneThePartyAndTenTimes()
	{
		Save("cur_has_gold", 10000);
		StartGame();
		OpenTab(6);
		// A level 1 hero's first level-up costs 20 gold.
		Assert.Equal("20", Box(0).labelLevelUpGold.text);

		Tap(Box(0).buttonLevelUp);
		Assert.Equal(new[] { 2, 1, 1, 1 }, Levels);
		// The price leaves both the wallet and the saved gold.
		Assert.Equal(9980, data.curHasGold);
		Assert.Equal(9980, ObscuredPrefs.GetDouble("cur_has_gold"));
		Assert.Equal("2", Box(0).labelCurrentLevel.text);
		// 1.08^(1/1.65) is about 1.047, times 20 about 20.9, rounded up to 21.
		Assert.Equal("21", Box(0).labelLevelUpGold.text);	// ceil(1.08^(1/1.65)·20)

		// The sum is taken at levels 2, 1, 1, 1, before the tap, so it matches one level for each
		// hero.
		double party = Enumerable.Range(0, 4).Sum(i => data.GetHeroInfo(i).GetLevelUP_Cost(1));	// each hero's own price curve
		Tap("AllLevelUp");	// the lowest level first, each hero once
		Assert.Equal(new[] { 3, 2, 2, 2 }, Levels);
		Assert.Equal(9980 - party, data.curHasGold);
		Assert.Null(Program.FindButton("AllLevelUp10"));
		Tap("AllLevelUp");
		Tap("AllLevelUp");	// the third quick tap shows ×10
		Tap("AllLevelUp10");
		// Two more party taps give 5, 4, 4, 4, and ×10 adds ten levels to each.
		Assert.Equal(new[] { 15, 14, 14, 14 }, Levels);
		StandInHost.RunSeconds(4f);
		Assert.Null(Program.FindButton("AllLevelUp10"));

		data.ChangeGold(-data.curHasGold);	// no gold: the button goes gray and a tap changes nothing
		StandInHost.RunSeconds(0.6f);
		Assert.False(Box(1).buttonLevelUp.isEnabled);
		Tap(Box(1).buttonLevelUp);
		// Calling ClickLevelUP directly is refused as well, so the gold check does not rest on the
		// gray button alone.
		Assert.False(pm.ClickLevelUP(1));
		Assert.Equal(14, data.GetHeroInfo(1).level);
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void AutoLevelUpLevelsThePartyWhileItsBuffRuns()
	{
		Save("cur_has_gold", 5000);
		StartGame();
		// In battle for 2 s with gold but no buff, no hero gains a level.
		pm.gameState = ProgressGameState.eBattle;
		StandInHost.RunSeconds(2f);
		Assert.Equal(new[] { 1, 1, 1, 1 }, Levels);

		ProgressBuffManager.instance.InsertBuff(5, 3f, 3f);	// the shop's auto level-up item, for 3 s
		StandInHost.RunSeconds(1.1f);
		int[] levels = Levels;
		Assert.True(levels.Min() > 1);
		Assert.True(levels.Max() - levels.Min() <= 1);	// the lowest level first, as long as the gold lasts
		Assert.True(data.curHasGold < 5000);
		StandInHost.RunSeconds(3f);
		data.ChangeGold(1e6);	// the buff has ended: gold alone levels nobody
		levels = Levels;
		StandInHost.RunSeconds(2f);
		// Two further seconds leave every level as it was.
		Assert.Equal(levels, Levels);
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void ADeadHeroIsRevivedForTenCrystals()
	{
		// Stage 15 is the saved stage, heroes 1 and 2 start with 0 HP, and there are 25 crystals.
		SaveInt("cur_play_dungeon_stage", 15);
		Save("cur_player_hp_1", 0.0);
		Save("cur_player_hp_2", 0.0);
		Save("cur_has_cash", 25);
		StartGame();
		OpenTab(6);
		var hero = data.GetHeroInfo(1);
		Assert.True(Box(1).isDead);

		// still walking to the battle point: the revive is refused with a toast and costs nothing
		Tap("UI Root/MainMenu/BaseMenu/basicGrid/character_info_01/groupRivival/buttonRivival");
		Yes();
		Assert.Contains(Text(239), Toasts);
		Assert.Equal(25, data.curHasCash);

		// This waits up to 10 s of play for hero 1's controller to reach the dead state.
		Assert.True(StandInHost.RunUntil(() => pm.playerCharacters[1].state == progressPlayerState.dead, 10f));
		Tap("UI Root/MainMenu/BaseMenu/basicGrid/character_info_01/groupRivival/buttonRivival");
		Yes();
		Assert.Equal(hero.finalHP, hero.curHP);
		Assert.NotEqual(progressPlayerState.dead, pm.playerCharacters[1].state);
		// The revive cost 10, leaving 25 − 10 = 15, which is also saved.
		Assert.Equal(15, data.curHasCash);
		Assert.Equal(15, ObscuredPrefs.GetDouble("cur_has_cash"));
		Assert.False(Box(1).isDead);

		data.ChangeCash(-10);	// 5 left: the second fallen hero's revive offers the shop instead
		Tap("UI Root/MainMenu/BaseMenu/basicGrid/character_info_02/groupRivival/buttonRivival");
		// Five crystals are fewer than the 10 needed, so the popup shows the shop offer, and No
		// leaves the hero dead and the crystals untouched.
		Assert.Equal(Text(175), Find<ProgressTwoButtonPopup>().titleLabel.text);
		No();
		Assert.True(Box(2).isDead);
		Assert.Equal(5, data.curHasCash);
		Assert.Empty(StandInHost.Exceptions);
	}
	[Fact]
	public void PassiveSkillsAreBoughtAndUpgradedWithCubesAndTheStatsFollow()
	{
		Save("cur_has_cube", 100);
		StartGame();
		OpenTab(6);
		double attack = data.GetHeroInfo(0).finalAttackPower;
		Tap(Box(0).skillUpButtonObj.transform);
		var popup = Find<UnitSkillManagerPopup>();
		var boxes = popup.GetComponentsInChildren<ProgressUnitSkillManageBox>();
		Assert.Equal(new[] { 1, 2, 3, 4 }, boxes.Select(b => b.skillIndex));	// Nemo's four, by order
		var sharpness = boxes[0];
		Assert.Equal(Text(65), sharpness.buttonLabel.text);
		// Buying a passive skill costs 20 cubes.
		Assert.Equal("20", sharpness.costLabel.text);

		Tap(sharpness.button);	// buy for 20 cubes, after a confirmation
		Yes();
		Assert.Equal(1, data.GetHeroInfo(0).FindPassive(1).level);
		// 100 − 20 = 80 cubes are left.
		Assert.Equal(80, data.curHasCube);
		StandInHost.RunSeconds(3f);	// the popup refreshes its boxes
		Assert.Equal(Text(273), sharpness.buttonLabel.text);
		Assert.Equal("10", sharpness.costLabel.text);	// upgrade: 10 × level
		Tap(sharpness.button);
		Yes();
		Assert.Equal(2, data.GetHeroInfo(0).FindPassive(1).level);
		Assert.Equal(2, ObscuredPrefs.GetInt("player0_passiveSkill1"));
		// The level 1 upgrade cost 10, leaving 70.
		Assert.Equal(70, data.curHasCube);

		Tap(popup.closeButton);	// closing refreshes the heroes: attack +15%
		Assert.Equal(attack * 1.15, data.GetHeroInfo(0).finalAttackPower, 6);
		// The box shows the new attack in the same notation.
		Assert.Equal(NumberConverter.Convert(data.GetHeroInfo(0).finalAttackPower), Box(0).labelCurrentAtk.text);

		data.ChangeCube(-65);	// 5 cubes: an upgrade for 20 is not offered
		Tap(Box(0).skillUpButtonObj.transform);
		Tap(Find<UnitSkillManagerPopup>().GetComponentsInChildren<ProgressUnitSkillManageBox>()[0].button);
		// No confirmation popup opens for an upgrade the player cannot pay.
		Assert.Empty(Object.FindObjectsOfType<ProgressTwoButtonPopup>());
		Assert.Equal(2, data.GetHeroInfo(0).FindPassive(1).level);
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void TheHeroPopupShowsTheStatsAndShowsOrHidesTheHelmet()
	{
		// Hero 1 owns one helmet of index 1 and wears it.
		SaveInt("inv_helmet1_count", 1);
		SaveInt("player1_equipHelmet", 1);
		StartGame();
		OpenTab(6);
		Tap("UI Root/MainMenu/BaseMenu/basicGrid/character_info_01/iconButton");
		var popup = Find<ProgressPlayerPopup>();
		var hero = data.GetHeroInfo(1);
		Assert.Equal(Text(1), popup.titleLabel.text);
		Assert.Equal(NumberConverter.Convert(hero.finalAttackPower), popup.attackLabel.text);
		// The first labels hold the base figures, before any ratio.
		Assert.Equal(NumberConverter.Convert(hero.baseAttackPower), popup.label_numberAttacks[0].text);
		Assert.Equal(NumberConverter.Convert(hero.baseHP), popup.label_numberHPs[0].text);
		Assert.Equal("+20%", popup.label_numberAttacks[1].text);	// the wooden spear
		GameObject model = ProgressPlayerModelInfoManager.instance.GetModelObject(1);
		Assert.NotNull(model);
		// The check mark is on, meaning the helmet is shown.
		Assert.True(popup.checkSprite.gameObject.activeSelf);

		Tap("Show Helmet");	// hide: the hero and the model lose the helmet; the choice is saved
		Assert.False(popup.checkSprite.gameObject.activeSelf);
		Assert.False(data.playerHelmetShow[1]);
		// The default here is 1, so reading 0 proves the key was written.
		Assert.Equal(0, ObscuredPrefs.GetInt("PlayerHelmet_Show_1", 1));
		// Both the hero on the field and the popup's model switch to the plain head.
		Assert.StartsWith("Prefab_ProgressHeroHead", Head(pm.playerCharacters[1]));
		Assert.StartsWith("Prefab_ProgressHeroHead", Head(model.GetComponent<ProgressPlayerController>()));
		Tap("Show Helmet");
		Assert.True(data.playerHelmetShow[1]);
		// Shown again, the hero's head is named after the helmet's prefab.
		Assert.StartsWith("Prefab_" + data.FindEquipItemInfo_Helmet(1).prefab_name, Head(pm.playerCharacters[1]));

		Tap(popup.closeButton);
		// Closing the popup removes its model.
		Assert.Null(ProgressPlayerModelInfoManager.instance.GetModelObject(1));
		Assert.Empty(StandInHost.Exceptions);
	}
	[Fact]
	public void ThePartyInfoPopupShowsThePartysFigures()
	{
		// The save sets hero 0 to level 12, gives hero 2 four badges, gives hero 1 a crafted
		// weapon of index 2, adds accessory 3, puts pet 3 at level 5 and sets a global skill
		// level.
		SaveInt("player0_level", 12);
		SaveInt("player2_hasCountBadge", 4);
		SaveInt("player1_make_weapon_count", 1);
		SaveInt("player1_make_weapon0_index", 2);
		SaveInt("inv_accessories3_count", 1);
		SaveInt("pet3_level", 5);
		SaveInt("cur_globalskill_lv_1", 2);
		StartGame();
		Tap("InfoButton");
		var popup = Find<TeamInfoPopup>();
		Assert.Equal(Text(10), popup.titleLabel.text);
		Assert.Equal(new[] { "12", "1", "1", "1" }, popup.levelLabel.Select(l => l.text));
		Assert.Equal("X 4", popup.bageLabel[2].text);
		Assert.Equal(Enumerable.Range(0, 4).Select(i => NumberConverter.Convert(data.GetHeroInfo(i).finalAttackPower)), popup.atkLabel.Select(l => l.text));
		Assert.Equal(NumberConverter.Convert(data.GetHeroInfo(3).finalHP), popup.hpLabel[3].text);
		ProgressSlot[] Slots(Component grid) => grid.GetComponentsInChildren<ProgressSlot>();
		// In hero 1's weapon grid only the second slot, the crafted index 2, is owned.
		Assert.Equal(new[] { false, true, false }, Slots(popup.weaponGrid[1]).Take(3).Select(s => s.bHas));	// Tucker's crafted spear
		Assert.All(Slots(popup.weaponGrid[0]), s => Assert.False(s.bHas));
		Assert.Equal(data.FindCostumeByJob(3).Count, Slots(popup.costumeGrid[3]).Length);
		Assert.Equal(new[] { 3 }, Slots(popup.acceGrid).Where(s => s.bHas).Select(s => s.index));
		Assert.Equal("Lv.5", Slots(popup.petGrid).Single(s => s.index == 3).levelLabel.text);
		Assert.Equal("Lv.2", Slots(popup.globalSkillGrid).Single(s => s.index == 2).levelLabel.text);
		// The top stage is the last cleared main stage plus one, in two digits.
		Assert.Equal((data.playInfo_CoreDungeon.lastestClearMainStage_Version3 + 1).ToString("00"), popup.topStageLabel[1].text);
		// With no rebirths, the count shows 00.
		Assert.Equal("00", popup.rebirthTimeLabel[1].text);
		Assert.Equal("オフラインモード", popup.userkeyLabel.text);	// not logged in
		Assert.Empty(StandInHost.Exceptions);
	}
}
