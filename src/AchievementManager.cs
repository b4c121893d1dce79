/*
 * Keeps lifetime play counters and the state of every achievement, and stores them with
 * ObscuredPrefs under "Achieve_" keys. LoadData restores the counters and the list of claimed
 * rewards. It then rebuilds AchievementCurrentState with one entry per row of
 * ProgressGlobalData.instance.dbAchievements, in the same order. CheckClearAchievement depends on
 * that order, because it writes AchievementCurrentState[i] for dbAchievements[i]. LoadData must
 * therefore run after the achievement table is filled and before any check. Set_TakeRewards
 * records a claim and saves it, and isAlreadyTakeReward then makes later checks skip that
 * achievement.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Linq;

public class AchievementManager
{
    /// <summary>
    /// Running totals that SaveData and LoadData persist as doubles. The gain totals are only
    /// loaded and saved here; nothing in this class compares them.
    /// </summary>
    public double gainNyanco_total = 0;
    public double gainGold_total = 0;
    public double gainCube_total = 0;

    /// <summary>
    /// CheckClearAchievement divides this by 3600 and compares the result with whole hours, so the
    /// value is counted in seconds.
    /// </summary>
    public double totalPlayTime = 0f;
    public double thisAcendingPlayTime = 0f;
    public int countAcending = 0;
    /// <summary>
    /// The tap count has no initializer, so it starts at the double default of 0 until LoadData
    /// reads it.
    /// </summary>
    public double totalTabCount;
    public double totalKilledMonster_Count = 0;
    public double totalKilledBoss_Count = 0;

    

    /// <summary>
    /// Pairs an achievement's db index with a flag. In RewardsTakeList a value above 0 means the
    /// reward was claimed; in AchievementCurrentState it means the achievement is cleared.
    /// </summary>
    public class takeInfo
    {
        public int _index;
        public int _takeInfo;
    }

    //실제 보상을 가져간것
    public List<takeInfo> RewardsTakeList = new List<takeInfo>();

    /// <summary>
    /// Positionally parallel to dbAchievements. The cleared flags are set only in memory and are
    /// never saved, so they are recomputed after each load.
    /// </summary>
    public List<takeInfo> AchievementCurrentState = new List<takeInfo>();


    public AchievementManager()
    {

    }

    

    /// <summary>
    /// Walks every unclaimed achievement and marks it cleared when its counter reaches
    /// mission_value. Returns true if any entry was marked in this pass. An entry that was already
    /// cleared is marked again, so true does not mean that something is newly cleared.
    /// </summary>
    public bool CheckClearAchievement()
    {
        bool refreshState = false;
        for (int i = 0; i < ProgressGlobalData.instance.dbAchievements.Count; i++)
        {
            if (isAlreadyTakeReward(ProgressGlobalData.instance.dbAchievements[i].index)) continue;

            if (ProgressGlobalData.instance.dbAchievements[i].mission_type == 1)
            {
                // Type 1 needs DungeonVersion 2 or higher and compares against mission_value minus
                // one. For example, a mission_value of 10 is met once lastestClearMainStage
                // reaches 9.
                if (ProgressGlobalData.instance.playInfo_CoreDungeon.DungeonVersion >= 2 &&
                    ProgressGlobalData.instance.playInfo_CoreDungeon.lastestClearMainStage >= ProgressGlobalData.instance.dbAchievements[i].mission_value - 1)
                {
                    AchievementCurrentState[i]._takeInfo = 1;
					refreshState = true;
                }
            }
            else if (ProgressGlobalData.instance.dbAchievements[i].mission_type == 2)
            {
				// The cast applies before the division, so whole seconds are divided as integers.
				// For example, 7199 seconds gives 1 hour and 7200 gives 2.
				int hourPlayTime = (int)totalPlayTime/3600;
				if(hourPlayTime>=ProgressGlobalData.instance.dbAchievements[i].mission_value)
				{
					AchievementCurrentState[i]._takeInfo = 1;
					refreshState = true;
				}
            }
            else if (ProgressGlobalData.instance.dbAchievements[i].mission_type == 3)
            {
                if (totalKilledMonster_Count >= ProgressGlobalData.instance.dbAchievements[i].mission_value)
                {
                    AchievementCurrentState[i]._takeInfo = 1;
					refreshState = true;
                }
            }
            else if (ProgressGlobalData.instance.dbAchievements[i].mission_type == 4)
            {
                if (totalKilledBoss_Count >= ProgressGlobalData.instance.dbAchievements[i].mission_value)
                {
                    AchievementCurrentState[i]._takeInfo = 1;
					refreshState = true;
                }
            }
            else if (ProgressGlobalData.instance.dbAchievements[i].mission_type == 5)
            {
                if (totalTabCount >= ProgressGlobalData.instance.dbAchievements[i].mission_value)
                {
                    AchievementCurrentState[i]._takeInfo = 1;
					refreshState = true;
                }
            }
            else if (ProgressGlobalData.instance.dbAchievements[i].mission_type == 6)
            {
                if (countAcending >= ProgressGlobalData.instance.dbAchievements[i].mission_value)
                {
                    AchievementCurrentState[i]._takeInfo = 1;
					refreshState = true;
                }
            }
            else if (ProgressGlobalData.instance.dbAchievements[i].mission_type >= 7 && ProgressGlobalData.instance.dbAchievements[i].mission_type <= 10)
            {
                // Mission types 7 to 10 map to hero indices 0 to 3. The hero's count is the number
                // of made armors plus made weapons, so 4 armors and 3 weapons meet a mission_value
                // of 7.
                int _heroIndex = (ProgressGlobalData.instance.dbAchievements[i].mission_type - 7);
                int masteryCount = ProgressGlobalData.instance.FindHeroPacket(_heroIndex).makeArmorList.Count + ProgressGlobalData.instance.FindHeroPacket(_heroIndex).makeWeaponList.Count;
				if(masteryCount >= ProgressGlobalData.instance.dbAchievements[i].mission_value)
                {
                    AchievementCurrentState[i]._takeInfo = 1;
					refreshState = true;
                }
            }
        }
		return refreshState;
    }


    


    /// <summary>
    /// Reads each counter with a default of 0. It then reads the claim list as a stored count
    /// followed by that many indexed key pairs, which is the layout SaveData writes.
    /// </summary>
    public void LoadData()
    {
		gainNyanco_total = ObscuredPrefs.GetDouble("Achieve_gainNyanco_total", 0);
		gainGold_total = ObscuredPrefs.GetDouble("Achieve_gainGold_total", 0);

		gainCube_total = ObscuredPrefs.GetDouble("Achieve_gainCube_total", 0);

		totalPlayTime = ObscuredPrefs.GetDouble("Achieve_playtime_total", 0);
        thisAcendingPlayTime = ObscuredPrefs.GetDouble("Achieve_playtime_thisacending", 0);
        countAcending = ObscuredPrefs.GetInt("Achieve_count_acending", 0);
		totalTabCount = ObscuredPrefs.GetDouble("Achieve_tapcount_total", 0);
		totalKilledMonster_Count = ObscuredPrefs.GetDouble("Achieve_kill_monster_total", 0);
		totalKilledBoss_Count = ObscuredPrefs.GetDouble("Achieve_kill_boss_total", 0);

		int dataCount = ObscuredPrefs.GetInt("Achieve_RewardCount", 0);
        for (int i = 0; i < dataCount; i++)
        {
            takeInfo _info = new takeInfo();
            _info._index = ObscuredPrefs.GetInt(string.Format("Achieve_TakeRewards_index_{0}", i), 0);
            _info._takeInfo = ObscuredPrefs.GetInt(string.Format("Achieve_TakeRewards_info_{0}", i), 0);
            RewardsTakeList.Add(_info);
        }

        // Every entry starts uncleared, because only claims are persisted. A later
        // CheckClearAchievement call restores the cleared flags from the counters.
        AchievementCurrentState.Clear();
        for (int i = 0; i < ProgressGlobalData.instance.dbAchievements.Count; i++)
        {
            takeInfo _achieveInfo = new takeInfo();
            _achieveInfo._index = ProgressGlobalData.instance.dbAchievements[i].index;
            _achieveInfo._takeInfo = 0;
            AchievementCurrentState.Add(_achieveInfo);
        }
    }



    /// <summary>
    /// Matches by db index rather than by list position, so callers can pass the table's index
    /// value directly.
    /// </summary>
    public bool isClearAchievement(int dbIndex)
    {
        for (int i = 0; i < AchievementCurrentState.Count; i++)
        {
            if (AchievementCurrentState[i]._index == dbIndex && AchievementCurrentState[i]._takeInfo > 0) return true;
        }
        return false;
    }

	public bool isAlreadyTakeReward(int dbIndex)
	{
		for (int i = 0; i < this.RewardsTakeList.Count; i++)
		{
			if (this.RewardsTakeList[i]._index == dbIndex && this.RewardsTakeList[i]._takeInfo > 0) return true;
		}
		return false;
	}

    /// <summary>
    /// Sets the flag on an existing entry for dbIndex, or appends a new claimed entry. Both paths
    /// save everything at once, so a claim is never held only in memory.
    /// </summary>
    public void Set_TakeRewards(int dbIndex)
    {
        for (int i = 0; i < RewardsTakeList.Count; i++)
        {
            if (RewardsTakeList[i]._index == dbIndex)
            {
                RewardsTakeList[i]._takeInfo = 1;
                SaveData();
                return;
            }
        }

        takeInfo info = new takeInfo();
        info._index = dbIndex;
        info._takeInfo = 1;
        RewardsTakeList.Add(info);
        SaveData();
    }


    public void SaveData()
    {
        ObscuredPrefs.SetDouble("Achieve_gainNyanco_total", gainNyanco_total);
        ObscuredPrefs.SetDouble("Achieve_gainGold_total", gainGold_total);
        ObscuredPrefs.SetDouble("Achieve_gainCube_total", gainCube_total);

        ObscuredPrefs.SetDouble("Achieve_playtime_total", totalPlayTime);
		ObscuredPrefs.SetDouble("Achieve_playtime_thisacending", thisAcendingPlayTime);
		ObscuredPrefs.SetInt("Achieve_count_acending", countAcending);
		ObscuredPrefs.SetDouble("Achieve_tapcount_total", totalTabCount);
		ObscuredPrefs.SetDouble("Achieve_kill_monster_total", totalKilledMonster_Count);
		ObscuredPrefs.SetDouble("Achieve_kill_boss_total", totalKilledBoss_Count);

		// Keys past the stored count can remain from an earlier, longer save, but LoadData stops
		// at the count and never reads them.
		ObscuredPrefs.SetInt("Achieve_RewardCount", RewardsTakeList.Count);
        for (int i = 0; i < RewardsTakeList.Count; i++)
        {
            ObscuredPrefs.SetInt(string.Format("Achieve_TakeRewards_index_{0}", i), RewardsTakeList[i]._index);
            ObscuredPrefs.SetInt(string.Format("Achieve_TakeRewards_info_{0}", i), RewardsTakeList[i]._takeInfo);
        }
    }
}
