/*
 * Stores the owned ooparts in ObscuredPrefs, handles summoning, leveling, rerolling and resetting
 * them against cube costs, and turns levels into effect multipliers. LoadOparts has to run first:
 * it fills both XML tables, rebuilds the list from per-index level keys plus a comma-separated
 * summoned list, and restores the counters. Every change is written back through SaveOopartsData.
 * LevelUP_Ooparts and ResetAllSummonedOOparts then call Calcaulate_AllOptions so hero stats and
 * tap attack pick up the new levels. Cubes are read from and paid into ProgressGlobalData.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

// 오파츠(유물) 관리. ProgressGlobalData.Init 에서 만들어진다.
// oopartsList: 기본 오파츠 1~3(레벨 0 = 아직 안 삼) 다음에 소환한 순서대로 소환 오파츠(레벨 1 이상).
// 효과 값은 박스가 보여주는 식: first_value + calculateFomulaValue(upgrade_value, fomula_value, 레벨-1, 1.4).
// 오파츠 번호별 효과: 1 공격력, 2 체력, 3 환생 큐브, 4 골드, 5 치명타 확률, 6 치명타 피해, 7 몬스터 체력, 8 보스 체력,
// 9 몬스터 공격력, 10 보스 공격력, 11 장비 강화 비용, 12 오프라인 골드, 13 냥코, 14 뱃지, 15 초환생 골드 유지(레벨로 직접),
// 16 영웅 스킬 레벨, 17 환생 후 골드, 18 100스테이지마다 환생 큐브, 19 방치 공격력, 20 방치 체력.
public class ProgressOopartsManager
{
	public List<xmlProgressOpartsData> dbOpartsItems = new List<xmlProgressOpartsData>();
	public List<xmlProgressOpartsRewards> dbFirstRewardInfo = new List<xmlProgressOpartsRewards>();
	/// <summary>
	/// The code relies on position: entries 0 to BASE_COUNT-1 are the base ooparts, and every later
	/// entry is a summoned one. Saving, rerolling, resetting and cube totals all depend on this.
	/// </summary>
	public List<ProgressOpartsPacket> oopartsList = new List<ProgressOpartsPacket>();

	/// <summary>
	/// Is 0 when nothing has been summoned since the last reset, so Change_SummonedOoparts finds no
	/// entry and does nothing.
	/// </summary>
	public int lastestSummonOopartIndex;
	public int oopartsVersion;
	/// <summary>
	/// Counts paid summons since the last reset. It sets the next summon cost and the summon part
	/// of Calcaulate_AllCube.
	/// </summary>
	int countSummon;

	const int BASE_COUNT = 3;

	public void LoadOparts()
	{
		dbOpartsItems = MonoXmlParser.Read<xmlProgressOpartsData>("progressOparts");
		dbFirstRewardInfo = MonoXmlParser.Read<xmlProgressOpartsRewards>("progressOpartsFirstReward");
		oopartsList = new List<ProgressOpartsPacket>();
		for (int i = 1; i <= BASE_COUNT; i++)
		{
			oopartsList.Add(new ProgressOpartsPacket { index = i, level = ObscuredPrefs.GetInt($"oparts{i}_level", 0) });
		}
		foreach (string s in ObscuredPrefs.GetString("oparts_summoned_list", "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
		{
			int index = int.Parse(s);
			// A summoned oopart is never below level 1; a missing level key also counts as 1.
			oopartsList.Add(new ProgressOpartsPacket { index = index, level = Math.Max(1, ObscuredPrefs.GetInt($"oparts{index}_level", 1)) });
		}
		countSummon = ObscuredPrefs.GetInt("oparts_summon_count", 0);
		lastestSummonOopartIndex = ObscuredPrefs.GetInt("oparts_lastest_summon", 0);
		// Defaults to 2 when nothing has been saved yet.
		oopartsVersion = ObscuredPrefs.GetInt("oparts_version", 2);
		for (int i = 0; i < dbFirstRewardInfo.Count; i++)
		{
			dbFirstRewardInfo[i].isTaken = ObscuredPrefs.GetBool($"oparts_first_reward{dbFirstRewardInfo[i].index}", false);
		}
	}

	public void SaveOopartsData()
	{
		List<string> summoned = new List<string>();
		for (int i = 0; i < oopartsList.Count; i++)
		{
			ObscuredPrefs.SetInt($"oparts{oopartsList[i].index}_level", oopartsList[i].level);
			// Only entries past the base ones go into the summoned list, so base ooparts are not
			// added a second time on load.
			if (i >= BASE_COUNT)
			{
				summoned.Add(oopartsList[i].index.ToString());
			}
		}
		// An empty list is stored as "", which LoadOparts splits into no entries.
		ObscuredPrefs.SetString("oparts_summoned_list", string.Join(",", summoned));
		ObscuredPrefs.SetInt("oparts_summon_count", countSummon);
		ObscuredPrefs.SetInt("oparts_lastest_summon", lastestSummonOopartIndex);
		ObscuredPrefs.SetInt("oparts_version", oopartsVersion);
		for (int i = 0; i < dbFirstRewardInfo.Count; i++)
		{
			ObscuredPrefs.SetBool($"oparts_first_reward{dbFirstRewardInfo[i].index}", dbFirstRewardInfo[i].isTaken);
		}
		ObscuredPrefs.Save();
	}

	public xmlProgressOpartsData FindOpartsDB(int index)
	{
		return dbOpartsItems.Find(db => db.index == index);
	}

	public ProgressOpartsPacket FindOpartsPacket(int index)
	{
		return oopartsList.Find(packet => packet.index == index);
	}

	public int GetLevel_Ooparts(int index)
	{
		ProgressOpartsPacket packet = FindOpartsPacket(index);
		return packet == null ? 0 : packet.level;
	}

	// 소환, 레벨업, 리셋
	public bool LevelUP_Ooparts(int index)
	{
		ProgressOpartsPacket packet = FindOpartsPacket(index);
		xmlProgressOpartsData db = FindOpartsDB(index);
		// Returns false without saving when the oopart is not owned, has no table row, or is
		// already at max_level. No cube is taken here.
		if (packet == null || db == null || packet.level >= db.max_level)
		{
			return false;
		}
		packet.level++;
		SaveOopartsData();
		Calcaulate_AllOptions();
		return true;
	}

	public int GetCountSummon_Ooparts() { return countSummon; }

	public double GetCost_NextSummonOoparts() { return ProgressFomulaManager.calculateCostSummonOoparts(GetCountSummon_Ooparts()); }

	List<int> RemainList()
	{
		List<int> remain = new List<int>();
		foreach (xmlProgressOpartsData db in dbOpartsItems)
		{
			// Includes table rows above BASE_COUNT that are not owned yet, in table order.
			if (db.index > BASE_COUNT && FindOpartsPacket(db.index) == null)
			{
				remain.Add(db.index);
			}
		}
		return remain;
	}

	public int GetRemainOoparts() { return RemainList().Count; }

	// 큐브를 내고 아직 없는 오파츠 하나를 레벨 1로 얻는다. 없으면 0 (큐브는 그대로).
	public int Summon_OopartsRandom()
	{
		List<int> remain = RemainList();
		double cost = GetCost_NextSummonOoparts();
		// The cost uses countSummon before it is increased, so the first summon after a reset
		// costs calculateCostSummonOoparts(0).
		if (remain.Count == 0 || ProgressGlobalData.instance.curHasCube < cost)
		{
			return 0;
		}
		ProgressGlobalData.instance.ChangeCube(-cost);
		lastestSummonOopartIndex = remain[UnityEngine.Random.Range(0, remain.Count)];
		oopartsList.Add(new ProgressOpartsPacket { index = lastestSummonOopartIndex, level = 1 });
		countSummon++;
		SaveOopartsData();
		return lastestSummonOopartIndex;
	}

	// 마지막에 소환한 것을 아직 없는 다른 것으로 바꾼다 (값은 부른 쪽이 낸다).
	public int Change_SummonedOoparts()
	{
		List<int> remain = RemainList();
		ProgressOpartsPacket packet = FindOpartsPacket(lastestSummonOopartIndex);
		// Returns the unchanged index when no oopart is left, when the latest one is not owned
		// (for example 0 after a reset), or when it sits among the base entries.
		if (remain.Count == 0 || packet == null || oopartsList.IndexOf(packet) < BASE_COUNT)
		{
			return lastestSummonOopartIndex;
		}
		// SaveOopartsData only writes keys for current entries, so the replaced index's level key
		// is cleared here.
		ObscuredPrefs.SetInt($"oparts{packet.index}_level", 0);
		lastestSummonOopartIndex = remain[UnityEngine.Random.Range(0, remain.Count)];
		// The same entry is reused, so its place in the list is kept and countSummon stays the
		// same.
		packet.index = lastestSummonOopartIndex;
		packet.level = 1;
		SaveOopartsData();
		return lastestSummonOopartIndex;
	}

	public void ResetAllSummonedOOparts(double penaltyRatio)
	{
		// The refund is computed before the list and counter are cleared, because
		// Calcaulate_AllCube reads both. Example: 1000 cubes spent with penalty 0.3 gives
		// floor(700) = 700. A ratio of 1 or more gives nothing, because of the refund > 0 check.
		double refund = Math.Floor(Calcaulate_AllCube(false) * (1.0 - penaltyRatio));
		for (int i = BASE_COUNT; i < oopartsList.Count; i++)
		{
			ObscuredPrefs.SetInt($"oparts{oopartsList[i].index}_level", 0);
		}
		oopartsList.RemoveRange(BASE_COUNT, oopartsList.Count - BASE_COUNT);
		countSummon = 0;
		lastestSummonOopartIndex = 0;
		SaveOopartsData();
		if (refund > 0)
		{
			ProgressGlobalData.instance.ChangeCube(refund);
		}
		Calcaulate_AllOptions();
	}

	public double ResetAllSummonedOOparts_OldVersion()
	{
		// ResetAllSummonedOOparts(0) already credits this full amount. The returned value is the
		// same refund, taken before the reset empties the list.
		double refund = Math.Floor(Calcaulate_AllCube(false));
		ResetAllSummonedOOparts(0);
		return refund;
	}

	// 오파츠에 들인 큐브: 소환 비용과 큐브로 한 레벨업 (includeBase 면 기본 오파츠 구입/레벨업도).
	public double Calcaulate_AllCube(bool includeBase)
	{
		double total = 0;
		// Adding the costs for n = 0 to countSummon-1 repeats each summon price in the order it
		// was paid.
		for (int n = 0; n < countSummon; n++)
		{
			total += ProgressFomulaManager.calculateCostSummonOoparts(n);
		}
		for (int i = includeBase ? 0 : BASE_COUNT; i < oopartsList.Count; i++)
		{
			xmlProgressOpartsData db = FindOpartsDB(oopartsList[i].index);
			// Only rows priced in cubes count.
			if (db == null || db.price_type != (int)ProgressPrizeType.Cube)
			{
				continue;
			}
			// Base entries above level 0 were bought at price. Summoned ones were paid through the
			// summon cost instead.
			if (i < BASE_COUNT && oopartsList[i].level > 0)
			{
				total += db.price;
			}
			// Adds the cost at each level below the current one. For example, level 3 adds the
			// costs for levels 1 and 2.
			for (int level = 1; level < oopartsList[i].level; level++)
			{
				total += ProgressFomulaManager.calculateFomulaValue(db.upgrade_cost, db.fomula_cost, level, 1.4);
			}
		}
		return total;
	}

	// 효과는 값을 그때그때 계산하므로 영웅 능력치와 탭 공격력만 다시 계산한다.
	public void Calcaulate_AllOptions()
	{
		// Heroes 0 to 3 are refreshed.
		for (int i = 0; i < 4; i++)
		{
			ProgressGlobalData.instance.FindHeroPacket(i).RefreshRealtime();
		}
		ProgressManager.instance.CalculateTapAttack();
	}

	// 가진 레벨의 효과 값 (없으면 0)
	double GetValue(int index)
	{
		int level = GetLevel_Ooparts(index);
		xmlProgressOpartsData db = FindOpartsDB(index);
		if (level <= 0 || db == null)
		{
			return 0;
		}
		// Example: first_value 5 gives 5 at level 1. At level 3 it gives 5 +
		// calculateFomulaValue(upgrade_value, fomula_value, 2, 1.4).
		double value = db.first_value;
		if (level > 1)
		{
			value += ProgressFomulaManager.calculateFomulaValue(db.upgrade_value, db.fomula_value, level - 1, 1.4);
		}
		return value;
	}

	/// <summary>
	/// The value is a percent: 20 gives 1.2 as an increase and 0.8 as a decrease. A decrease goes
	/// negative above 100.
	/// </summary>
	double Increase(int index) { return 1 + GetValue(index) / 100; }
	double Decrease(int index) { return 1 - GetValue(index) / 100; }

	// 효과 (배율: 1 = 효과 없음)
	public double GetPlayerPowerUP_Ratio() { return Increase(1); }
	public double GetPlayerHPUP_Ratio() { return Increase(2); }
	public float GetRatioGainCube() { return (float)Increase(3); }
	public double GetIncreaseGoldGain_Ratio() { return Increase(4); }
	public double GetRatio_CriticalRate() { return Increase(5); }
	public double GetRatio_CriticalPower() { return Increase(6); }
	public double GetDecreaseEnemyHP() { return Decrease(7); }
	public double GetDecreaseBossHP() { return Decrease(8); }
	public double GetDecreaseEnemyAttack_Ratio() { return Decrease(9); }
	public double GetDecreaseBossAttack_Ratio() { return Decrease(10); }
	public double GetDecreaseEquipCost() { return Decrease(11); }
	public double GetIncreaseOfflineFarming() { return Increase(12); }
	public double GetIncreaseGainNyanco_Ratio() { return Increase(13); }
	public float GetRatio_IncreaseBadgePower() { return (float)Increase(14); }
	/// <summary>
	/// The effect value is truncated and added to base skill level 1.
	/// </summary>
	public int GetHerosSkillLevel() { return 1 + (int)GetValue(16); }
	public double GetIncreaseNotouchAtk() { return Increase(19); }
	public double GetIncreaseNotouchHP() { return Increase(20); }

	// 보너스 (0 = 없음)
	public double GetAcendingGold() { return GetValue(17); }
	/// <summary>
	/// Example: stage 250 gives floor(2.5) = 2 times the effect value.
	/// </summary>
	public double GetBonusCube_ExtraStage(int stage) { return Math.Floor(stage / 100.0) * GetValue(18); }

	// 도달한 스테이지까지의 첫 클리어 큐브 중 아직 받지 않은 것. 환생 때(isAceding) 받은 것으로 표시한다.
	public double GetBonusCube_FirstClear(int stage, bool isAceding)
	{
		double total = 0;
		for (int i = 0; i < dbFirstRewardInfo.Count; i++)
		{
			// Without isAceding, the sum is only a preview and nothing is marked as taken.
			if (dbFirstRewardInfo[i].stage <= stage && !dbFirstRewardInfo[i].isTaken)
			{
				total += dbFirstRewardInfo[i].cube_count;
				if (isAceding)
				{
					dbFirstRewardInfo[i].isTaken = true;
				}
			}
		}
		if (isAceding)
		{
			// The data is saved on every ascend call, even when no reward was pending.
			SaveOopartsData();
		}
		return total;
	}
}
