using System.Collections.Generic;

// 오파츠(유물) 관리. ProgressGlobalData.Init 에서 만들어진다.
// 지금은 테이블만 읽고 기본 오파츠 3개(1~3, 레벨 0)를 둔다. 효과는 중립값(배율 1, 보너스 0), 소환/레벨업/리셋은 아무것도 하지 않는다.
public class ProgressOopartsManager
{
	public List<xmlProgressOpartsData> dbOpartsItems = new List<xmlProgressOpartsData>();
	public List<xmlProgressOpartsRewards> dbFirstRewardInfo = new List<xmlProgressOpartsRewards>();
	public List<ProgressOpartsPacket> oopartsList = new List<ProgressOpartsPacket>();

	public int lastestSummonOopartIndex;
	public int oopartsVersion;

	public void LoadOparts()
	{
		dbOpartsItems = MonoXmlParser.Read<xmlProgressOpartsData>("progressOparts");
		dbFirstRewardInfo = MonoXmlParser.Read<xmlProgressOpartsRewards>("progressOpartsFirstReward");
		oopartsList = new List<ProgressOpartsPacket>();
		for (int i = 1; i <= 3; i++)
		{
			oopartsList.Add(new ProgressOpartsPacket { index = i, level = 0 });
		}
	}

	public void SaveOopartsData()
	{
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
	public bool LevelUP_Ooparts(int index) { return false; }
	public int GetCountSummon_Ooparts() { return 0; }
	public double GetCost_NextSummonOoparts() { return ProgressFomulaManager.calculateCostSummonOoparts(GetCountSummon_Ooparts()); }
	public int Summon_OopartsRandom() { return 0; }
	public int Change_SummonedOoparts() { return lastestSummonOopartIndex; }
	public int GetRemainOoparts() { return 0; }
	public void ResetAllSummonedOOparts(double penaltyRatio) { }
	public double ResetAllSummonedOOparts_OldVersion() { return 0; }
	public double Calcaulate_AllCube(bool includeBase) { return 0; }
	public void Calcaulate_AllOptions() { }

	// 효과 (배율: 1 = 효과 없음)
	public double GetPlayerPowerUP_Ratio() { return 1; }
	public double GetPlayerHPUP_Ratio() { return 1; }
	public float GetRatio_IncreaseBadgePower() { return 1; }
	public float GetRatioGainCube() { return 1; }
	public double GetRatio_CriticalRate() { return 1; }
	public double GetRatio_CriticalPower() { return 1; }
	public double GetIncreaseGainNyanco_Ratio() { return 1; }
	public double GetIncreaseGoldGain_Ratio() { return 1; }
	public double GetIncreaseOfflineFarming() { return 1; }
	public double GetIncreaseNotouchAtk() { return 1; }
	public double GetIncreaseNotouchHP() { return 1; }
	public double GetDecreaseEnemyHP() { return 1; }
	public double GetDecreaseBossHP() { return 1; }
	public double GetDecreaseEnemyAttack_Ratio() { return 1; }
	public double GetDecreaseBossAttack_Ratio() { return 1; }
	public double GetDecreaseEquipCost() { return 1; }
	public int GetHerosSkillLevel() { return 1; }

	// 보너스 (0 = 없음)
	public double GetBonusCube_FirstClear(int stage, bool isAceding) { return 0; }
	public double GetBonusCube_ExtraStage(int stage) { return 0; }
	public double GetAcendingGold() { return 0; }
}
