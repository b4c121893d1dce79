/*
 * Tests rewards through the loaded game scene. Play seeds main stage 2 with pet 1 summoned and
 * runs until monsters stand in battle. Tap clicks a button found by its scene path, and Toasted
 * checks whether any toast shows a given text. The tests seed counters in the saved prefs and let
 * a tap or the party move them forward. They then open the popups and check that each reward pays
 * once and that its state holds after the popup is closed and opened again. The accessory test
 * skips Play and builds its three prize widgets by hand.
 */
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// Rewards through the game scene: achievements, the monster book, the profile icon, the party balloons
// (daily quests: RewardsWithServerTests, with the server's clock).
public class RewardTests : GameTest
{

	// The game scene on main stage 2 (pet 1 summoned: taps strike), run until its first wave stands in battle.
	internal static ProgressManager Play()
	{
		// Main stage 2 with best clear 1, and pet 1 summoned, so the screen tap in the achievement
		// test strikes.
		PlayerPrefs.SetInt("cur_play_dungeon_stage", 2);
		PlayerPrefs.SetInt("cur_Main_stage", 2);
		PlayerPrefs.SetInt("Lastest_Main_Stage", 1);
		PlayerPrefs.SetInt("pet1_level", 1);
		PlayerPrefs.SetInt("cur_summoned_pet", 1);
		Program.RegisterScenes();
		StandInHost.LoadScene(GameScene.Name);
		ProgressManager pm = ProgressManager.instance;
		// Waits for at least one monster as well as the battle state, because the monster book
		// test reads the wave's monsters right away.
		Assert.True(StandInHost.RunUntil(() => pm.gameState == ProgressGameState.eBattle && pm.monsterManager.countMonster > 0, 30));
		return pm;
	}

	internal static void Tap(string button) => Program.FindButton(button).StandInClick();
	internal static bool Toasted(string text) => Object.FindObjectsOfType<ProgressToastMessageController>().Any(t => t.labelDesc.text == text);

	[Fact]
	public void AchievementsCountTapsAndKillsAndAreClaimedOnceFromTheAchievementsPopup()
	{
		ObscuredPrefs.SetDouble("Achieve_tapcount_total", 4999);		// row 7: 5000 taps, 30 nyanco
		ObscuredPrefs.SetDouble("Achieve_kill_monster_total", 999);	// row 5: 1000 monsters
		PlayerPrefs.SetInt("player0_make_weapon_count", 1);			// row 9: one item made for Nemo, costume 7
		PlayerPrefs.SetInt("player0_make_weapon0_index", 3);
		ProgressManager pm = Play();
		// One tap lifts the saved 4999 to exactly 5000, the target of the tap row.
		StandInHost.Tap(new Vector2(360, 640));
		// Reaching wave 3 means the first wave died, which pushes the saved 999 kills to 1000 or
		// more.
		Assert.True(StandInHost.RunUntil(() => pm.curWave == 3, 60));	// the party kills the first wave
		Assert.Equal(5000, Data.playingInfomation.totalTabCount);
		Assert.True(Data.playingInfomation.totalKilledMonster_Count >= 1000);
		StandInHost.RunSeconds(3);
		Assert.True(pm.uiManager.mainMenu.rewardSprite.activeSelf);		// the New mark on the achievements tab

		Tap("UI Root/MainMenu/Tab/Grid/04");
		StandInHost.RunFrames(2);
		ProgressAchivementsBox[] boxes = Object.FindObjectsOfType<ProgressAchivementsBox>();
		Assert.Equal(Data.dbAchievements.Count, boxes.Length);
		ProgressAchivementsBox taps = boxes.Single(b => b.index == 7), kills = boxes.Single(b => b.index == 5), stage = boxes.Single(b => b.index == 2);
		// String 304 marks a row that is ready to take, 305 a row not reached yet, and 303 a row
		// already taken.
		Assert.Equal(Text(304), taps.labelState.text);
		Assert.Equal(Text(304), kills.labelState.text);
		Assert.Equal(Text(305), stage.labelState.text);

		double nyanco = Data.curHasNyanco;
		// Taking the tap row pays 30 nyanco, shows toast 242 and the ribbon, and saves the new
		// total. A second click on it, or a click on the unreached stage row, pays nothing.
		taps.transform.Find("Take").GetComponent<UIButton>().StandInClick();
		Assert.Equal(nyanco + 30, Data.curHasNyanco);
		Assert.Equal(Text(303), taps.labelState.text);
		Assert.True(taps.spriteCompleteRibbon.gameObject.activeSelf);
		Assert.True(Toasted(Text(242)));
		taps.transform.Find("Take").GetComponent<UIButton>().StandInClick();	// taken once
		stage.transform.Find("Take").GetComponent<UIButton>().StandInClick();	// not reached: nothing
		Assert.Equal(nyanco + 30, Data.curHasNyanco);
		Assert.Equal(nyanco + 30, ObscuredPrefs.GetDouble("cur_has_nyanco"));
		Assert.Equal(Text(305), stage.labelState.text);
		// Row 9 pays a costume. It is added to hero 0's owned list and equipped at once.
		boxes.Single(b => b.index == 9).transform.Find("Take").GetComponent<UIButton>().StandInClick();
		Assert.Equal(7, Data.FindHeroPacket(0).equipedCostumeID);	// the costume is Nemo's and he wears it
		Assert.True(Data.FindHeroPacket(0).hasCostumeList.Single(c => c.index == 7).hasCostume);

		// Closing the popup also deselects tab 4. Opening it again rebuilds the boxes, and row 7
		// still reads taken.
		pm.uiManager.GetComponentInChildren<AcheivementPopup>().closeButton.StandInClick();
		StandInHost.RunFrames(2);
		Assert.Null(Object.FindObjectOfType<AcheivementPopup>());
		Assert.False(pm.uiManager.mainMenu.mainTab.GetItem(4).isSelected);
		Tap("UI Root/MainMenu/Tab/Grid/04");
		StandInHost.RunFrames(2);
		Assert.Equal(Text(303), Object.FindObjectsOfType<ProgressAchivementsBox>().Single(b => b.index == 7).labelState.text);
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void AKilledMonsterBecomesKnownInTheBookAndItsFirstFindCrystalsAreClaimedOnce()
	{
		ProgressManager pm = Play();
		// Only the first countMonster controllers are live, and a wave may hold the same monster
		// twice, hence Take and Distinct.
		int[] wave = pm.monsterManager.currentMonsterControllers.Take(pm.monsterManager.countMonster).Select(m => m.monsterID).Distinct().ToArray();
		DestroyMonsterManager book = Data.destroyMonsterManager;
		Assert.All(wave, id => Assert.Equal(0, book.GetMonsterDestroyState(id)));
		Assert.True(StandInHost.RunUntil(() => pm.curWave == 3, 60));
		// State 1 means killed but not yet seen. DestroyMonsterCount saves how many distinct
		// monsters are known.
		Assert.All(wave, id => Assert.Equal(1, book.GetMonsterDestroyState(id)));	// new in the book, and saved
		Assert.Equal(wave.Length, ObscuredPrefs.GetInt("DestroyMonsterCount"));
		StandInHost.RunSeconds(3);
		Assert.True(pm.uiManager.rewardMonsterSprite.activeSelf);

		// Grid item 04 of the option menu opens the book. It has one slot per monster row, and
		// slots of monsters not yet killed have their button disabled.
		Tap("OptionButton");
		StandInHost.RunFrames(2);
		Tap("UI Root/Option/Grid/04");
		StandInHost.RunFrames(2);
		ProgressMonsterSlot[] slots = Object.FindObjectsOfType<ProgressMonsterSlot>();
		Assert.Equal(Data.dbMonsters.Count, slots.Length);
		int id = wave[0];
		ProgressMonsterSlot found = slots.Single(s => s.thisIndex == id);
		Assert.True(found.newSprite.gameObject.activeSelf);
		Assert.Equal("Img_UI_Mark_New", found.newSprite.spriteName);
		Assert.All(slots.Where(s => !wave.Contains(s.thisIndex)), s => Assert.False(s.thisButton.enabled));	// unknown monsters stay grey

		// Opening the info of a new monster moves it to state 2 and shows its name, note and
		// first-find reward.
		found.thisButton.StandInClick();
		StandInHost.RunFrames(2);
		Assert.Equal(2, book.GetMonsterDestroyState(id));
		MonsterInfoPopup info = Object.FindObjectOfType<MonsterInfoPopup>();
		xmlProgressMonsters monster = Data.FindMonsterInfo(id);
		Assert.Equal(monster.name, info.titleLabel.text);
		Assert.Equal(monster.info_note, info.descLabel.text);
		Assert.Equal(monster.found_reward.ToString(), info.resourceLabel.text);
		Assert.StartsWith(monster.prefab_name, ProgressMonsterModelInfoManager.instance.GetMonsterModel().name);	// its model turns in the popup

		double cash = Data.curHasCash;
		// Yes pays found_reward crystals once and sets state 3. That state is saved under a key
		// with the monster's position in the book's list. After that the label reads string 346
		// and a second click pays nothing.
		info.yesButton.StandInClick();
		Assert.Equal(cash + monster.found_reward, Data.curHasCash);
		Assert.Equal(3, book.GetMonsterDestroyState(id));
		Assert.Equal(3, ObscuredPrefs.GetInt("DestroyMonsterRewards_" + book.list.FindIndex(m => m.index == id)));
		Assert.Equal(Text(346), info.yesLabel.text);
		Assert.False(found.newSprite.gameObject.activeSelf);
		info.yesButton.StandInClick();	// once
		Assert.Equal(cash + monster.found_reward, Data.curHasCash);

		// Closing the info popup removes the turning model. When the popup opens again, its yes
		// button is disabled.
		info.noButton.StandInClick();
		StandInHost.RunFrames(2);
		Assert.Null(ProgressMonsterModelInfoManager.instance.GetMonsterModel());
		found.thisButton.StandInClick();
		StandInHost.RunFrames(2);
		info = Object.FindObjectOfType<MonsterInfoPopup>();
		Assert.False(info.yesButton.isEnabled);
		Assert.Equal(Text(346), info.yesLabel.text);
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void TheChosenProfileIconShowsInTheNicknamePopup()
	{
		// The nickname popup starts with icon 1. In the selector, icon 1 has the selector sprite
		// on, icon 5 shows its not-yet label and ignores clicks, and icon 3 can be chosen.
		ProgressManager pm = Play();
		Tap("ZenrovexRanking");
		StandInHost.RunFrames(2);
		NickNameSelectPopup nick = Object.FindObjectOfType<NickNameSelectPopup>();
		ProfileIconsManager profile = Data.profileManager;
		Assert.Equal(profile.GetIconName(1), nick.profileIcon.spriteName);

		Tap("Change Icon");
		StandInHost.RunFrames(2);
		SelectProfilePopup select = Object.FindObjectOfType<SelectProfilePopup>();
		Assert.Equal(profile.dbProfileInfo.Count, select.listIcons.Count);
		ProgressProfileIconController owned = select.listIcons.Single(i => i.thisIndex == 3), locked = select.listIcons.Single(i => i.thisIndex == 5);
		Assert.True(select.listIcons.Single(i => i.thisIndex == 1).sprSelector.enabled);
		Assert.True(locked.labelNotYet.enabled);
		Assert.NotEmpty(locked.labelNotYet.text);
		locked.GetComponent<UIButton>().StandInClick();		// not owned: ignored
		Assert.Equal(1, profile.curProfile_Index);
		owned.GetComponent<UIButton>().StandInClick();
		Assert.Equal(3, profile.curProfile_Index);
		Assert.True(owned.sprSelector.enabled);
		// After a choice, exactly one icon keeps its selector sprite on.
		Assert.Equal(1, select.listIcons.Count(i => i.sprSelector.enabled));

		select.closeButton.StandInClick();	// "select": the nickname popup shows the chosen icon
		StandInHost.RunFrames(2);
		Assert.Null(Object.FindObjectOfType<SelectProfilePopup>());
		Assert.Equal("Img_UI_Profile_Nuri", nick.profileIcon.spriteName);
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void PartyBalloonsShowTheHeroesLinesInTurnWhileTheOptionIsOn()
	{
		StandInHost.SystemLanguage = SystemLanguage.Korean;   // the rows hold English only: Korean shows it
		PlayerPrefs.SetInt("is_tutorial", 0);
		ProgressManager pm = Play();
		ProgressBalloonManager balloons = ProgressBalloonManager.instance;
		// These are the lines of the first five balloon lists. None may be empty, so a blank label
		// can never count as a line shown.
		var lines = new HashSet<string>(balloons.xmlBalloonLists.Take(5).SelectMany(l => l).Select(e => e.desc));
		Assert.DoesNotContain("", lines);
		var seen = new List<string>();
		// Records each active balloon's text unless it equals the last text recorded, and stops at
		// three. A line that stays up across frames counts once.
		StandInHost.RunUntil(() =>
		{
			foreach (ProgressBalloonController b in balloons.balloonControllers)
				if (b.gameObject.activeSelf && (seen.Count == 0 || seen[seen.Count - 1] != b.textLabel.text)) seen.Add(b.textLabel.text);
			return seen.Count >= 3;
		}, 60);
		Assert.True(seen.Count >= 3);
		Assert.All(seen, line => Assert.Contains(line, lines));

		Tap("OptionButton");
		StandInHost.RunFrames(2);
		// Item 14 turns talk off. That saves balloon_is_pause and hides every balloon at once, and
		// no balloon shows again within the 30 limit. Clicking it again clears the pref and lets
		// one show.
		Tap("UI Root/Option/Grid/14");	// talk off
		Assert.True(ObscuredPrefs.GetBool("balloon_is_pause"));
		Assert.All(balloons.balloonControllers, b => Assert.False(b.gameObject.activeSelf));
		Assert.False(StandInHost.RunUntil(() => balloons.balloonControllers.Any(b => b.gameObject.activeSelf), 30));

		Tap("UI Root/Option/Grid/14");	// on again
		Assert.False(ObscuredPrefs.GetBool("balloon_is_pause"));
		Assert.True(StandInHost.RunUntil(() => balloons.balloonControllers.Any(b => b.gameObject.activeSelf), 30));
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void AnAccessoryPrizeShowsTheAccessoryNotTheHelmetOfTheSameIndex()
	{
		// No Play here: after one step, three prize widgets are added by hand under the UI root.
		Program.RegisterScenes();
		StandInHost.LoadScene(GameScene.Name);
		StandInHost.Step();
		GameObject ui = ProgressManager.instance.uiManager.gameObject;
		var attend = NGUITools.AddChild(ui, Resources.Load<GameObject>("Progress Attend Slot")).GetComponent<ProgressAttendSlot>();
		attend.Set(ProgressPrizeType.Acce, 1);
		var mail = NGUITools.AddChild(ui, Resources.Load<GameObject>("Progress Gift Box")).GetComponent<ProgressGiftBox>();
		mail.Init(1, ((int)ProgressPrizeType.Acce).ToString(), "gift", "1", null, null, "");
		// The reward slot starts as an empty game object, so the host fills its references before
		// Set is called.
		var reward = new GameObject("Reward").AddComponent<ProgressRewardSlot>();
		StandInHost.FillBlankReferences(reward.gameObject);
		reward.Set(ProgressPrizeType.Acce, 1, false);
		// All three widgets use the prefab name of accessory row 1 with the Img_UI_ prefix. The
		// gift box also takes its title from that accessory's name.
		string icon = "Img_UI_" + Data.FindEquipItemInfo_Acce(1).prefab_name;
		Assert.Equal(new[] { icon, icon, icon }, new[] { attend.iconSprite.spriteName, mail.itemIconSprite.spriteName, reward.iconSprite.spriteName });
		Assert.Equal(Data.FindEquipItemInfo_Acce(1).name, mail.titleLabel.text);
		Assert.Empty(StandInHost.Exceptions);
	}
}
