/*
 * Each test works through the ProgressGlobalData singleton, whose first read loads every table and
 * the saved progress from ObscuredPrefs. Persistence is proven by writing prefs or calling the
 * Change methods, calling ObscuredPrefs.Save, then using Restart to drop the world and read
 * instance again. The base class gives each test its own empty prefs folder, so a fresh instance
 * starts from default progress. The parser and number-notation tests call MonoXmlParser and
 * NumberConverter directly and restore any static setting they change.
 */
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// Game data: start-up load, the wallet, the string table, and the parser, number notation and tables they rest on.
public class GameDataTests : GameTest
{
	// A restart: the world goes, the prefs are read back from their file, the first read of instance loads all again.
	static ProgressGlobalData Restart() { StandInHost.Reset(); return ProgressGlobalData.instance; }

	[Fact]
	public void StartUpLoadsTablesAndSavedProgress()
	{
		// With no saved prefs, each of the four heroes starts with only its first weapon and first
		// armor at level 1.
		var data = ProgressGlobalData.instance;
		Assert.Equal(4, data.packetHeroList.Count);
		foreach (var hero in data.packetHeroList)
		{
			Assert.Equal(1, hero.weaponList[0].level);
			Assert.Equal(1, hero.armorList[0].level);
			Assert.All(hero.weaponList.Skip(1), w => Assert.Equal(0, w.level));
		}
		data.SaveHero();	// a full save of heroes, inventory and a daily quest is read back without fault too
		data.SaveInventory();
		data.dailyQuestManager.CheckNewQuest("2024-05-01");
		// These keys are the ones the loader reads back, and Save must come before Restart because
		// Restart rereads prefs from their file.
		ObscuredPrefs.SetInt("player0_level", 5);
		ObscuredPrefs.SetDouble("cur_has_gold", 123);
		ObscuredPrefs.SetInt("pet1_level", 2);
		ObscuredPrefs.SetInt("player0_make_weapon_count", 2);	// the same made item twice: kept once
		ObscuredPrefs.SetInt("player0_make_weapon0_index", 3);
		ObscuredPrefs.SetInt("player0_make_weapon1_index", 3);
		ObscuredPrefs.Save();
		data = Restart();
		Assert.Equal(4, data.packetHeroList.Count);
		Assert.Equal(5, data.FindHeroPacket(0).level);
		Assert.Equal(123, data.curHasGold);
		Assert.Equal(2, data.FindPetLevel(1));
		Assert.Single(data.FindHeroPacket(0).makeWeaponList);
		// The quest created before the restart is the only quest in the list after the reload.
		Assert.Single(data.dailyQuestManager.curListQuest);
		// The host recorded no exception during the load, the saves or the reload.
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void WalletChangesAreSavedAndSurviveAReload()
	{
		// No game scene builder yet: the least the HUD calls need, a ProgressManager with a UI manager of blanks.
		var manager = new GameObject("ProgressManager").AddComponent<ProgressManager>();
		var ui = manager.uiManager = new GameObject("UI Root").AddComponent<ProgressUIManager>();
		// Blank objects are put into the null references of the UI root and the dungeon menu, so
		// the HUD updates that the Change calls trigger have labels to write to and read back.
		StandInHost.FillBlankReferences(ui.gameObject);
		StandInHost.FillBlankReferences(ui.mainMenu.dungeonMenu.gameObject);
		var data = ProgressGlobalData.instance;
		data.ChangeGold(1500);
		data.ChangeMaterial(3, 4);
		data.ChangeMaterial(99, 1);	// unknown material: ignored
		data.ChangeCash(45);
		data.ChangeCube(10);
		data.ChangeNyanco(6);
		data.ChangeClearTicket(2);
		data.ChangeGainedCube(7);
		data.ChangeMaterialBox(1);
		// 1500 gold is 1.5 thousands, and A is the first thousands letter.
		Assert.Equal("1.50A", ui.labelGold.text);
		Assert.Equal("45", ui.labelCash.text);
		Assert.Equal("6", ui.labelNyanCo.text);
		Assert.Equal("X 2", ui.mainMenu.dungeonMenu.ticketBox.countLabel.text);
		// The cube amount is written to prefs right away, before any restart.
		Assert.Equal(10, ObscuredPrefs.GetDouble("cur_has_cube"));
		Assert.Empty(StandInHost.Exceptions);

		data = Restart();
		// All six amounts survive the restart, so each Change call saved its own key.
		Assert.Equal(new double[] { 1500, 45, 10, 6, 2, 7 }, new[] { data.curHasGold, data.curHasCash, data.curHasCube, data.curHasNyanco, data.curClearTicket, data.gainedCube });
		Assert.Equal(4, data.GetMaterialCount(3));
		Assert.Equal(0, data.GetMaterialCount(99));
		Assert.Equal(1, data.GetCountMaterialBox());
	}

	[Fact]
	public void StringTableAnswersInTheChosenLanguage()
	{
		StandInHost.SystemLanguage = SystemLanguage.Korean;	// no saved choice: the system language decides
		Assert.Equal("새 게임", ProgressStringSet.instance.GetString(210));
		// The language taken from the system is stored at first use as the saved choice.
		Assert.Equal((int)GameLanguege.kr, ObscuredPrefs.GetInt("progress_languege"));
		Assert.Equal("Retry", ProgressStringSet.instance.GetString(187));	// no Korean text: English
		// ChangeLang switches the table's answers at once, without a restart.
		ProgressGlobalData.instance.ChangeLang(GameLanguege.jp);
		Assert.Equal("ニューゲーム", ProgressStringSet.instance.GetString(210));
		ObscuredPrefs.Save();
		StandInHost.SystemLanguage = SystemLanguage.English;
		Restart();
		Assert.Equal("ニューゲーム", ProgressStringSet.instance.GetString(210));	// the saved choice wins
		ProgressGlobalData.instance.ChangeLang(GameLanguege.en);
		Assert.Equal("New Game", ProgressStringSet.instance.GetString(210));
		// An index outside the table gives an empty text rather than an exception.
		Assert.Equal("", ProgressStringSet.instance.GetString(-5));
	}

#pragma warning disable CS0649
	/// <summary>
	/// Probe covers the member kinds the parser meets: fields of several primitive types, a
	/// settable property, a property with a private setter and a get-only one. s starts as "unset"
	/// so that untouched members can be seen keeping their initial values.
	/// </summary>
	class Probe { public int i; public long l; public float f; public double d; public bool b, t; public string s = "unset"; public int P { get; set; } public int Hidden { get; private set; } public string Name => "fixed"; }
#pragma warning restore CS0649

	[Fact]
	public void ParserFillsMembersByNameAndSkipsTheRest()
	{
		// These values are static, so they are saved here and restored in finally for later tests.
		string path = StandInHost.ResourcesPath, culture = CultureInfo.CurrentCulture.Name;
		try
		{
			StandInHost.ResourcesPath = Directory.CreateDirectory(Path.Combine(dataPath, "res")).FullName;
			File.WriteAllText(Path.Combine(StandInHost.ResourcesPath, "probe.xml"), "<rows><!-- c --><row i=\"-3\" I=\"8\" l=\"620000000000\" f=\"1.5\" d=\"2.5E10\" b=\"1\" t=\"true\" s=\"a &amp; b\" P=\"7\" Hidden=\"9\" Name=\"x\" extra=\"z\"/><row/></rows>");
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");	// decimal comma: the tables still read with points
			var rows = MonoXmlParser.Read<Probe>("probe", false, false);
			Assert.Equal(2, rows.Count);
			var r = rows[0];
			Assert.Equal((-3, 620000000000L, 1.5f, 2.5e10, true, true, "a & b", 7), (r.i, r.l, r.f, r.d, r.b, r.t, r.s, r.P));
			// Neither Hidden nor Name is written through.
			Assert.Equal((0, "fixed"), (r.Hidden, r.Name));
			// An empty row still yields an object, left at its defaults.
			Assert.Equal((0, false, "unset"), (rows[1].i, rows[1].b, rows[1].s));
			// A missing table yields an empty list, not null.
			Assert.NotNull(MonoXmlParser.Read<Probe>("no_such_table"));
			Assert.Empty(MonoXmlParser.Read<Probe>("no_such_table"));
		}
		finally { StandInHost.ResourcesPath = path; CultureInfo.CurrentCulture = new CultureInfo(culture); }
	}

	[Fact]
	public void NumbersShowPlainBelowAThousandThenInLetteredThousands()
	{
		// Digits past the shown precision are cut off, not rounded: 999.99 shows 999 and 1005
		// shows 1.00A. After Z (1e78, the 26th letter) two letters follow, so 1e81 is AA and
		// 1e159, the 53rd step, is BA.
		string[] shown = new double[] { 0, 999.99, 1000, 1005, 12345, 999999, 1e6, 4.35e6, 1e78, 1e81, 1e84, 1e159, double.PositiveInfinity }.Select(NumberConverter.Convert).ToArray();
		Assert.Equal(new[] { "0", "999", "1.00A", "1.00A", "12.3A", "999A", "1.00B", "4.35B", "1.00Z", "1.00AA", "1.00AB", "1.00BA", "Infinity" }, shown);
	}

	[Fact]
	public void TablesHoldEveryRowTheCodeNeeds()
	{
		var data = ProgressGlobalData.instance;
		// Every instance field whose name starts with db counts as a table and is cast to IList,
		// so adding or dropping such a field changes the expected 34.
		var tables = typeof(ProgressGlobalData).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(f => f.Name.StartsWith("db")).ToList();
		Assert.Equal(34, tables.Count);
		Assert.All(tables, f => Assert.True(((IList)f.GetValue(data)).Count > 0, f.Name));
		for (int i = 0; i < 4; i++)
		{
			var hero = data.FindHeroPacket(i);
			Assert.NotNull(data.FindHeroInfo(i));
			// Hero i owns active skills 2i+1 and 2i+2, so hero 3 owns skills 7 and 8.
			Assert.NotNull(data.FindHeroSkill(i * 2 + 1));
			Assert.NotNull(data.FindHeroSkill(i * 2 + 2));
			Assert.True(hero.passiveLevel.Count >= 4);
			// Passive 4i+2 belongs to hero i, so passive 6 belongs to hero 1.
			Assert.Equal(i, data.FindPassiveSKill(i * 4 + 2).character);
			Assert.NotEmpty(data.FindCostumeByJob(i));
			Assert.Equal((20, 1), (hero.weaponList.Count, hero.weaponList[0].index));
		}
		Assert.All(Enumerable.Range(1, 6), p => Assert.NotNull(data.FindPetData(p)));
		Assert.All(Enumerable.Range(1, 12), s => Assert.NotNull(data.FindPetSkill(s)));
		Assert.All(Enumerable.Range(1, 3), s => Assert.NotNull(data.FindGlobalSkills(s)));
		Assert.All(Enumerable.Range(1, 13), m => Assert.NotNull(data.FindMaterial(m)));
		// Each order from 1 to the row count resolves, so the orders have no gaps.
		Assert.All(Enumerable.Range(1, data.dbAchievements.Count), o => Assert.NotNull(data.FindAchievementsDB_order(o)));
		Assert.True(data.dbEquipItems_Helmet.Count >= 11 && data.dbEquipItems_Acce.Count >= 11);
		// The check covers every monster group plus each offline dungeon's boss group, and all
		// three monster ids of each group must exist.
		var groups = data.dbMonsterGroups.Concat(data.dbOfflineDungeons.Select(d => data.GetMonsterGroupInfoBoss(d.boss_group))).ToList();
		Assert.All(groups, g => Assert.All(new[] { g.monster1_id, g.monster2_id, g.monster3_id }, id => Assert.NotNull(data.FindMonsterInfo(id))));
		Assert.True(MonoXmlParser.Read<xmlProgressDailyQuest>("progressdailyquest").Count >= 7);
	}
}
