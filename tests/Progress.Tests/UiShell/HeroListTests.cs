using UnityEngine;
using Xunit;

// The heroes' page: four hero boxes whose icon opens the hero's popup; auto-skill from stage 200, its guide popup below.
public class HeroListTests : UiShellTest
{
	[Fact]
	public void HeroIconOpensItsPopupAndAutoSkillTogglesFromStage200()
	{
		ProgressManager pm = StartGame();
		TapTab(ProgressMainMenu.CHARACTER);
		ProgressUnitLevelUpBox[] boxes = pm.uiManager.mainMenu.basicMenu.basicGrid.GetComponentsInChildren<ProgressUnitLevelUpBox>();
		Assert.Equal(new[] { "character_info_00", "character_info_01", "character_info_02", "character_info_03" }, System.Array.ConvertAll(boxes, b => b.name));
		// Hero index 2 belongs to the third box, which is checked through boxes[2] below.
		ProgressHeroPacket archer = ProgressGlobalData.instance.GetHeroInfo(2);
		// The level-up cost is the base cost for one level reduced by the equipment discount
		// fraction. For example, a base of 100 with a discount of 0.2 shows 80.
		double cost = archer.GetLevelUP_Cost(1) * (1 - archer.GetEquipEnchant_DiscountLvUPCost());
		Assert.Equal((NumberConverter.Convert(archer.finalAttackPower), NumberConverter.Convert(cost)), (boxes[2].labelCurrentAtk.text, boxes[2].labelLevelUpGold.text));

		boxes[2].iconButton.StandInClick();
		StandInHost.RunFrames(2);
		ProgressPlayerPopup hero = Popup<ProgressPlayerPopup>();
		Assert.Equal((Text(2), "Img_UI_Class_ArcherClass01"), (hero.titleLabel.text, hero.spriteJobIcon.spriteName));
		Assert.Equal(NumberConverter.Convert(archer.finalHP), hero.healthLabel.text);
		Close(hero);
		Assert.False(ProgressPopupManager.instance.bOpenedPopup);

		Tap("AutoSkill");   // below stage 200: the guide popup
		AutoLvUpPopup guide = Popup<AutoLvUpPopup>();
		Assert.Equal(("200", Text(83)), (guide.warringLabels[0].text, guide.warringLabels[1].text));
		Assert.True(guide.pages[1].activeSelf);   // the English guide page
		Assert.False(pm.isToggleAutoSkill);
		Close(guide);

		// Setting the latest cleared stage to 200 meets the threshold, so the next tap toggles
		// auto-skill instead of opening the guide.
		ProgressGlobalData.instance.playInfo_CoreDungeon.lastestClearMainStage = 200;
		Tap("AutoSkill");
		Assert.True(pm.isToggleAutoSkill);
		Assert.Equal(Text(230), LastToast().labelDesc.text);
		Assert.Equal("Img_UI_Button_General_rollover", pm.uiManager.mainMenu.basicMenu.sprAutoSkillBG.sprite.spriteName);
		Tap("AutoSkill");
		Assert.False(pm.isToggleAutoSkill);
		Assert.Equal("Img_UI_Button_General", pm.uiManager.mainMenu.basicMenu.sprAutoSkillBG.sprite.spriteName);
		Assert.False(ProgressPopupManager.instance.bOpenedPopup);
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void QuickLevelUpTapsShowTheTimesTenButtonForFourSeconds()
	{
		ProgressBaseMenu heroes = StartGame().uiManager.mainMenu.basicMenu;
		TapTab(ProgressMainMenu.CHARACTER);
		// Taps 0.7 s apart are too slow to count as quick, so the times-ten button stays hidden.
		for (int i = 0; i < 3; i++) { Tap("AllLevelUp"); StandInHost.RunSeconds(0.7f); }   // too slow
		Assert.False(heroes.allLevelUp10.activeSelf);
		// Three taps with no time between them bring the button up.
		for (int i = 0; i < 3; i++) Tap("AllLevelUp");
		Assert.True(heroes.allLevelUp10.activeSelf);
		StandInHost.RunSeconds(3.5f);
		Tap("AllLevelUp10");   // a tap on it keeps it four seconds more
		StandInHost.RunSeconds(3.5f);
		Assert.True(heroes.allLevelUp10.activeSelf);
		// After the extra tap it is still shown at 3.5 s and gone by 4.5 s. This holds only if
		// that tap restarted its four-second timer.
		StandInHost.RunSeconds(1f);
		Assert.False(heroes.allLevelUp10.activeSelf);
		Assert.Empty(StandInHost.Exceptions);
	}
}
