using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// The battle's extras in the game scene: hero, company and pet skills, buffs, the game-speed buff, tap attack,
// the gold UFO, offline gold, the no-touch mode and the story dialogs.
public class ExtrasTests : GameTest
{
	static ProgressGlobalData Data => ProgressGlobalData.instance;
	static ProgressBuffManager Buffs => ProgressBuffManager.instance;

	// The game scene on a saved main stage (clear record: the stage before, or `cleared`), run until its wave fights.
	static ProgressManager Play(int stage, int cleared = -1)
	{
		PlayerPrefs.SetInt("cur_play_dungeon_stage", stage);
		PlayerPrefs.SetInt("cur_Main_stage", stage);
		PlayerPrefs.SetInt("Lastest_Main_Stage", cleared < 0 ? stage - 1 : cleared);
		Program.RegisterScenes();
		StandInHost.LoadScene(GameScene.Name);
		ProgressManager pm = ProgressManager.instance;
		Assert.True(StandInHost.RunUntil(() => InBattle(pm), 30));
		StandInHost.Step();   // the wave's monsters start
		return pm;
	}

	static bool InBattle(ProgressManager pm) =>
		pm.gameState == ProgressGameState.eBattle && pm.monsterManager.countMonster > 0 && pm.monsterManager.currentMonsterControllers[0].isAlive();

	static ProgressMonsterController[] Monsters(ProgressManager pm) => pm.monsterManager.currentMonsterControllers.Take(pm.monsterManager.countMonster).ToArray();

	static ProgressGlobalSkillButtonController SkillButton(ProgressManager pm, int index) =>
		pm.parentGlobalSkillButtons.GetComponentsInChildren<ProgressGlobalSkillButtonController>().Single(b => b.index == index);

	static ProgressBuffStateIconController BuffIcon(ProgressManager pm, int index) =>
		pm.uiManager.parentBuffIcons.GetComponentsInChildren<ProgressBuffStateIconController>().SingleOrDefault(i => i.index == index);

	[Fact]
	public void ATappedReadySkillIsQueuedAndPlayedAndItsCooldownRestartsTheAutoSkillToggleFiresThemAll()
	{
		ProgressManager pm = Play(2, 250);
		ProgressPlayerController lancer = pm.playerCharacters[1];
		ProgressPlayerSkillIconController icon = lancer.skillIcons[1];
		Assert.True(icon.IsReadySkill());

		icon.GetComponent<UIButton>().StandInClick();
		Assert.True(icon.objReserved.activeSelf);
		Assert.True(StandInHost.RunUntil(() => lancer.state == progressPlayerState.skills, 10));
		Assert.False(icon.IsReadySkill());
		Assert.InRange(icon.GetCooltime(), icon.maxCooltime - 0.1f, icon.maxCooltime);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<AutoDestroy>());   // the second skill's cut-in
		icon.GetComponent<UIButton>().StandInClick();                         // cooling down: not queued
		Assert.False(icon.objReserved.activeSelf);

		pm.uiManager.mainMenu.basicMenu.OnClickAutoSkill();   // the hero page's auto-skill toggle
		Assert.True(pm.isToggleAutoSkill);
		ProgressPlayerSkillIconController[] icons = pm.playerCharacters.SelectMany(p => p.skillIcons).ToArray();
		Assert.True(StandInHost.RunUntil(() => icons.All(i => !i.IsReadySkill()), 20));
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void CompanySkillsAndTheSummonedPetsSkillStrikeOrBuffFromTheirButtonsAndShowTheirCooldown()
	{
		for (int i = 0; i < 3; i++) PlayerPrefs.SetInt("cur_globalskill_lv_" + i, 1);
		PlayerPrefs.SetInt("pet2_level", 1);
		PlayerPrefs.SetInt("cur_summoned_pet", 2);
		ProgressManager pm = Play(2);
		Assert.Equal(new[] { 1, 2, 3, 5 }, pm.parentGlobalSkillButtons.GetComponentsInChildren<ProgressGlobalSkillButtonController>().Select(b => b.index).OrderBy(i => i));

		// 1: lightning, 30/30/40 % of 10x the party's attack on every monster within 1.5 s
		double damage = pm.totalHeroAttack * pm.GetPowerCompanySkill_1();
		ProgressMonsterController[] monsters = Monsters(pm);
		foreach (ProgressMonsterController m in monsters) m.curHP = m.maxHP = damage * 100;   // a tough wave
		SkillButton(pm, 1).GetComponent<UIButton>().StandInClick();
		StandInHost.RunSeconds(1.6f);
		Assert.All(monsters, m => Assert.InRange(damage * 100 - m.curHP, damage * 0.9, damage * 1.3));

		// 2, 3: critical and skill buffs for active_time; 5: the owl's skill, buff 9 + pet for its activatedtime
		foreach (int i in new[] { 2, 3, 5 }) SkillButton(pm, i).GetComponent<UIButton>().StandInClick();
		StandInHost.RunFrames(2);
		Assert.InRange(Buffs.GetRemainTime(2), 29, 30);
		Assert.InRange(Buffs.GetRemainTime(3), 29, 30);
		Assert.InRange(Buffs.GetRemainTime(11), 29, 30);
		Assert.True(pm.GetCompanySkill_CriticalRate() > 1);
		Assert.Equal("Img_UI_Buff_Critical", BuffIcon(pm, 2).sprite_Main.spriteName);

		Assert.Equal("09:58", SkillButton(pm, 1).label_RemainTime.text);   // 10 minutes
		Assert.Equal("14:59", SkillButton(pm, 2).label_RemainTime.text);
		Assert.Equal("19:59", SkillButton(pm, 3).label_RemainTime.text);
		Assert.Equal("04:59", SkillButton(pm, 5).label_RemainTime.text);   // the pet skill's 300 s
		float cool = SkillButton(pm, 2).GetCooltime();
		SkillButton(pm, 2).GetComponent<UIButton>().StandInClick();        // cooling down: nothing
		Assert.Equal(cool, SkillButton(pm, 2).GetCooltime());
		Assert.InRange(Buffs.GetRemainTime(2), 29, 30);

		StandInHost.RunSeconds(30f);   // the buffs run out; their icons go
		Assert.Equal(0, Buffs.GetRemainTime(2));
		Assert.Null(BuffIcon(pm, 2));
		Assert.Equal(1, pm.GetCompanySkill_CriticalRate());
		Assert.Empty(StandInHost.Exceptions);
	}
}
