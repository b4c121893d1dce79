/*
 * Keeps per-day counters for dungeon tries and remaining gold charges, tied to a date string and
 * saved with ObscuredPrefs. InitDate loads the stored data and resets it when the stored date
 * differs from the given one. RefreshPhase performs the same reset on data already loaded and
 * reports whether it happened. A reset restores 5 gold charges, zeroes the entry count, empties
 * the try list and saves. Try counts are kept per dungeon index.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Linq;


public class TodayPlayInfo 
{
	public string todayDate=string.Empty;

	/// <summary>
	/// Holds one entry per dungeon index, each with its try count for the current date.
	/// </summary>
	public List<DungeonClearInfo> todayTryInfo = new List<DungeonClearInfo>();

	int curEnterCount = 0;
	int curRemainChargeGold = 0;

	public TodayPlayInfo()
	{

	}

	public void InitDate(string _today)
	{
		LoadTodayData();
		if(this.todayDate!=_today)
		{
			this.todayDate = _today;
			curRemainChargeGold = 5;
			curEnterCount = 0;
			todayTryInfo.Clear();
			SaveTodayData();
		}
	}

	/* 던전 데이터 자체는 기존에 하던 데로 흘러가고 다만 내가 가지고 매니저 내용만 날짜 판별해서 다시 재정의 하는 형태로 */
	public bool RefreshPhase(string _thisPhase)
	{
		if(this.todayDate!=_thisPhase)
		{
			this.todayDate = _thisPhase;
			curEnterCount = 0;
			curRemainChargeGold = 5;
			todayTryInfo.Clear();
			SaveTodayData();
			return true;
		}
		return false;
	}


	public void LoadTodayData()
	{
		this.todayDate = ObscuredPrefs.GetString("TodayDungeonDate", string.Empty);
		int todayDungeonCount = 0;

		this.todayTryInfo.Clear();

		// With nothing stored, 5 charges are assumed, which matches the value that a date reset
		// sets.
		curRemainChargeGold = ObscuredPrefs.GetInt("TodayRemainGoldCharge", 5);
		todayDungeonCount = ObscuredPrefs.GetInt("TodayDungeonCount", 0);        
        
		for(int i=0; i<todayDungeonCount; i++)
		{
			DungeonClearInfo newTryInfo = new DungeonClearInfo();
			newTryInfo.dungeonIndex = ObscuredPrefs.GetInt(string.Format("TodayDungeonInfo_Index{0}",i),0);
            newTryInfo.tryCount = ObscuredPrefs.GetInt(string.Format("TodayDungeonInfo_Try{0}",i),0);
			this.todayTryInfo.Add(newTryInfo);
		}
	}



	public void SaveTodayData()
	{
		ObscuredPrefs.SetString("TodayDungeonDate",this.todayDate);
		ObscuredPrefs.SetInt("TodayDungeonCount",this.todayTryInfo.Count);
		ObscuredPrefs.SetInt("TodayRemainGoldCharge",curRemainChargeGold);
		for(int i=0; i<this.todayTryInfo.Count; i++)
		{
			ObscuredPrefs.SetInt(string.Format("TodayDungeonInfo_Index{0}",i),this.todayTryInfo[i].dungeonIndex);
			ObscuredPrefs.SetInt(string.Format("TodayDungeonInfo_Try{0}",i),this.todayTryInfo[i].tryCount);
		}
    }
    


	public int GetChargeCountGold()
	{
		return curRemainChargeGold;
	}


	/// <summary>
	/// Never goes below zero. The data is saved even when no charge was left to remove.
	/// </summary>
	public void SetChargeGold()
	{
		if(curRemainChargeGold>0)curRemainChargeGold--;
		SaveTodayData();
	}



	/// <summary>
	/// Indices of 0 or less are ignored. The first try for a dungeon adds an entry with a count of
	/// 1, and later tries increment it. Every change is saved at once.
	/// </summary>
	public void SetDungeonTryCount(int _dungeonIndex)
	{
		if(_dungeonIndex<=0)return;

		for(int i=0; i<todayTryInfo.Count; i++)
		{
			if(todayTryInfo[i].dungeonIndex==_dungeonIndex)
			{
				todayTryInfo[i].tryCount++;
				SaveTodayData();
				return;
			}
		}
		DungeonClearInfo newInfo = new DungeonClearInfo();
		newInfo.dungeonIndex = _dungeonIndex;
		newInfo.tryCount = 1;
		todayTryInfo.Add(newInfo);

		SaveTodayData();
	}


	/// <summary>
	/// Returns 0 for indices of 0 or less and for dungeons not tried on the current date.
	/// </summary>
	public int GetDungeonTryCount(int _dungeonIndex)
	{
		if(_dungeonIndex<=0)return 0;
		for(int i=0; i<todayTryInfo.Count; i++)
		{
			if(todayTryInfo[i].dungeonIndex==_dungeonIndex)
			{
				return todayTryInfo[i].tryCount;
			}
		}
		return 0;
	}
}
