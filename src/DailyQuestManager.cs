/*
 * Holds up to three active daily quests, draws them at random from the progressdailyquest table,
 * and saves them with ObscuredPrefs. Init loads the table and the saved quest list. CheckNewQuest
 * adds one quest when it sees a new date. Gameplay calls the AddCount methods, which route through
 * CheckAndAccumValue to the held quest with the matching index and then save. Rewards are claimed
 * by list position through TakeRewardComplete. ClearTakeRewards and LoadDailyQuestInfo both drop
 * claimed entries, which shifts the positions of the rest.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Linq;

public class DailyQuestManager 
{
	public List<DailyQuestData> curListQuest = new List<DailyQuestData>();
	public string lastestTakeDate = string.Empty;
	public List<xmlProgressDailyQuest> dbQuestInfo;

	public int curQuestCount = 0;


    public class DailyQuestData
    {
        public bool isTakeReward;
		public int questIndex;
		public int curCountValue;
    }


	public DailyQuestManager()
	{

	}

	/// <summary>
	/// Adds to every held quest with this index and saves only when at least one matched. Progress
	/// for a quest that is not currently held is discarded rather than stored.
	/// </summary>
	void CheckAndAccumValue(int _index, int _value)
	{
		bool bSave=false;
		for(int i=0; i<curListQuest.Count; i++)
		{
			if(curListQuest[i].questIndex == _index)
			{
				curListQuest[i].curCountValue +=_value;
				bSave = true;
			}
		}
		if(bSave)SaveDailyQuestInfo();
	}


	/// <summary>
	/// Each AddCount method forwards a fixed quest index (1 here, 2 for goblins, and so on) to
	/// CheckAndAccumValue. These numbers must match the index column of the quest table.
	/// </summary>
	public void AddCountKillBoss(int _count=1)
	{
		CheckAndAccumValue(1, _count);
	}
	public void AddCountKillGoblin(int _count=1)
	{
		CheckAndAccumValue(2, _count);
	}

	public void AddCountKillBoss_SpecialAttack(int _count=1)
	{
		CheckAndAccumValue(6, _count);
	}

	public void AddCountSpecialRevive(int _count=1)
	{
		CheckAndAccumValue(3, _count);
	}

	public void AddCountLevelup(int _count=1)
	{
		CheckAndAccumValue(7, _count);
	}

	public void AddCountTapAttack(int _count=1)
	{
		CheckAndAccumValue(4, _count);
	}

	public void AddCountClearDungeon()
	{
		CheckAndAccumValue(5, 1);
	}

	public void AddCountTakeCube(int _count=1)
	{
		CheckAndAccumValue(8, _count);
	}

	public void AddCountMasteryWeapon(int _count=1)
	{
		CheckAndAccumValue(9, _count);
	}

	public void AddCountMasteryArmor(int _count=1)
	{
		CheckAndAccumValue(10, _count);
	}

	/// <summary>
	/// When the date changes but three quests are already held, the method returns before it
	/// updates lastestTakeDate. A later call with the same date then tries again, for example after
	/// ClearTakeRewards frees a slot.
	/// </summary>
	public void CheckNewQuest(string _newDate)
	{
		if(this.lastestTakeDate!=_newDate)
		{
			if(this.curListQuest.Count>=3)return;
			this.lastestTakeDate = _newDate;
			if(this.TakeQuest()) SaveDailyQuestInfo();
		}
	}


	/// <summary>
	/// Draws a random quest index that is not already held and appends it with zero progress. While
	/// countAcending is 0 or less, the draw is limited to indices 1 to 7. It returns false after
	/// 101 draws that all hit held quests.
	/// </summary>
	public bool TakeQuest()
	{
		int quest_maxIndex = this.dbQuestInfo.Count;

		if(ProgressGlobalData.instance.playingInfomation.countAcending <=0)
		{
			quest_maxIndex = 7;
		}


		int searchCount = 0;
		while(true)
		{
			// Random.Range with int bounds excludes the upper bound, hence the +1. For example,
			// with 10 table rows, Range(1, 11) yields 1 to 10.
			int questIndex = UnityEngine.Random.Range(1, quest_maxIndex+1);
			bool bFind = false;
			for(int i=0; i<curListQuest.Count; i++)
			{
				if(questIndex==curListQuest[i].questIndex)
				{
					bFind = true;
					break;
				}
			}
			if(!bFind)
			{
				DailyQuestData newQuest = new DailyQuestData();
				newQuest.questIndex = questIndex;
				newQuest.curCountValue = 0;
				newQuest.isTakeReward = false;
				curListQuest.Add(newQuest);
				break;
			}
			searchCount++;
			if(searchCount>100)
			{
				return false;
			}
		}
		return true;
	}


	public void ClearTakeRewards()
	{
		// Iterates backward so that RemoveAt does not shift entries that have not been visited
		// yet.
		for(int i=this.curListQuest.Count-1; i>=0; i--)
		{
			if(this.curListQuest[i].isTakeReward) this.curListQuest.RemoveAt(i);
		}

		SaveDailyQuestInfo();
	}

	/// <summary>
	/// Writes the count, the date, then three indexed keys per quest. LoadDailyQuestInfo must read
	/// exactly the same key strings.
	/// </summary>
	public void SaveDailyQuestInfo()
	{
		ObscuredPrefs.SetInt("dailyQuest_Count",this.curListQuest.Count);
		ObscuredPrefs.SetString("dailyQuest_Date",this.lastestTakeDate);
		for(int i=0; i<this.curListQuest.Count; i++)
		{
			ObscuredPrefs.SetInt(string.Format("dailQuest_info_index_{0}",i), this.curListQuest[i].questIndex);
			ObscuredPrefs.SetInt(string.Format("dailQuest_info_value_{0}",i), this.curListQuest[i].curCountValue);
			ObscuredPrefs.SetBool(string.Format("dailQuest_info_isTake_{0}",i), this.curListQuest[i].isTakeReward);
		}
	}

	public void LoadDailyQuestInfo()
	{
		int count = ObscuredPrefs.GetInt("dailyQuest_Count", 0);
		this.lastestTakeDate = ObscuredPrefs.GetString("dailyQuest_Date", string.Empty);
		if(this.curListQuest.Count>0)this.curListQuest.Clear();
		for(int i=0; i<count; i++)
		{
			DailyQuestData newData = new DailyQuestData();
			newData.curCountValue = ObscuredPrefs.GetInt(string.Format("dailQuest_info_value_{0}", i),0);
			newData.questIndex = ObscuredPrefs.GetInt(string.Format("dailQuest_info_index_{0}",i),0);
			newData.isTakeReward = ObscuredPrefs.GetBool(string.Format("dailQuest_info_isTake_{0}", i), false);
			// Entries with index 0 or a claimed reward are skipped, so the loaded list can be
			// shorter than the stored count.
			if(newData.questIndex>0 && !newData.isTakeReward) this.curListQuest.Add(newData);
		}
	}

	public void Init()
	{
		this.dbQuestInfo = MonoXmlParser.Read<xmlProgressDailyQuest>("progressdailyquest", false, false);

		LoadDailyQuestInfo();
    }


    public xmlProgressDailyQuest GetInfo(int _index)
    {
        return GetDB(_index);
    }


    /// <summary>
    /// _questArry is a position in curListQuest, not a quest index.
    /// </summary>
    public int GetCurrentStateValue(int _questArry)
    {
        return curListQuest[_questArry].curCountValue;
    }


	xmlProgressDailyQuest GetDB(int _index)
	{
		return this.dbQuestInfo.Find((xmlProgressDailyQuest db)=>db.index==_index);
	}

	public void TakeRewardComplete(int _arry)
	{
		this.curListQuest[_arry].isTakeReward = true;
		SaveDailyQuestInfo();
	}
	
	/// <summary>
	/// A quest counts as cleared when its progress reaches the table's quest_value and it is
	/// unclaimed. For example, a value of 30 with progress 30 returns true. Positions at or past
	/// the list end return false.
	/// </summary>
	public bool isClearQuest(int _arry)
	{
		if(this.curListQuest.Count <= _arry)
		{
			return false;
		}
		xmlProgressDailyQuest quest = GetDB( this.curListQuest[_arry].questIndex );
		if(this.curListQuest[_arry].curCountValue >= quest.quest_value && !this.curListQuest[_arry].isTakeReward)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Applies the same test as isClearQuest to every held quest and stops at the first cleared
	/// one.
	/// </summary>
	public bool isClearQuestAnything()
	{
		for(int i=0; i<this.curListQuest.Count; i++)
		{
			xmlProgressDailyQuest quest = GetDB( this.curListQuest[i].questIndex );		
			if(this.curListQuest[i].curCountValue >= quest.quest_value && !this.curListQuest[i].isTakeReward)
			{
				return true;
			}
		}
		return false;
	}
}
