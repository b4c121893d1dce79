/*
 * Keeps the player's dungeon progress and stores it in ObscuredPrefs. This covers the last cleared
 * main stage, the current main stage and dungeon position, and a try/clear count for each event
 * dungeon. The per-dungeon records sit in listClearDungeon. They are saved as a count key plus
 * three indexed keys per record (index, try, clear). Both mutators save the whole state right
 * away. LoadDungeonData appends what is stored to listClearDungeon. SaveDungeonData writes every
 * field back.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// One record per dungeon index; -1 marks a record whose index was never assigned.
/// </summary>
public class DungeonClearInfo
{
	public int dungeonIndex	= -1;
	public int clearCount 	= 0;
	public int tryCount		= 0;
}

public class ProgressCoreDungeonPlayInfo
{
	public int lastestClearMainStage = 1;
	public int lastestClearMainStage_Version3 = 1;

	public int curMainStage = 0;
	public int currentDungeonIndex = 0;
	public int currentDungeonStage = 1;

	/// <summary>
	/// Searched linearly by dungeonIndex, and the first match wins; the two Set methods add an
	/// entry only when no match exists, so they create at most one record per index.
	/// </summary>
	public List< DungeonClearInfo > listClearDungeon = new List<DungeonClearInfo>();

	public int eventDungeonListCount = 0;

	public int DungeonVersion = 0;

	/// <summary>
	/// Bumps tryCount of the matching record, or adds a new record with 1 try and 0 clears, then
	/// persists everything.
	/// </summary>
	public void SetEnterEventDungeon( int _dungeonIndex )
	{
		for (int i = 0; i < listClearDungeon.Count; ++i) {
			if( listClearDungeon[ i ].dungeonIndex == _dungeonIndex )
			{
				listClearDungeon[ i ].tryCount++;
				SaveDungeonData ();
				return;
			}
		}

		DungeonClearInfo tagInfo = new DungeonClearInfo();
		tagInfo.dungeonIndex = _dungeonIndex;
		tagInfo.tryCount = 1;
		tagInfo.clearCount = 0;
		listClearDungeon.Add (tagInfo);

		SaveDungeonData ();
	}

	
	/// <summary>
	/// An existing record only gets clearCount bumped, but a new record starts at tryCount 1 and
	/// clearCount 1, so an unseen dungeon counts this clear as its first try as well.
	/// </summary>
	public void SetClearEventDungeon( int _dungeonIndex )
	{
		for (int i = 0; i < listClearDungeon.Count; ++i) {
			if( listClearDungeon[ i ].dungeonIndex == _dungeonIndex )
			{
				listClearDungeon[ i ].clearCount++;
				SaveDungeonData ();
				return;
			}
		}

		DungeonClearInfo tagInfo = new DungeonClearInfo();
		tagInfo.dungeonIndex = _dungeonIndex;
		tagInfo.tryCount = 1;
		tagInfo.clearCount = 1;
		listClearDungeon.Add (tagInfo);

		SaveDungeonData ();
	}

	/// <summary>
	/// True only when a record exists with zero clears; an index with no record returns false, not
	/// true.
	/// </summary>
	public bool IsFirstClear( int _dungeonIndex )
	{
		for (int i = 0; i < listClearDungeon.Count; ++i) {
			if( listClearDungeon[ i ].dungeonIndex == _dungeonIndex )
			{
				if( listClearDungeon[ i ].clearCount == 0 )
					return true;
				else
					return false;
			}
		}

		return false;
	}

	/// <summary>
	/// Missing keys fall back to defaults: main stages 1, dungeon index 0, dungeon stage 1, list
	/// count 0, version 0.
	/// </summary>
	public void LoadDungeonData()
	{
		lastestClearMainStage = ObscuredPrefs.GetInt ("Lastest_Main_Stage", 1);
		lastestClearMainStage_Version3 = ObscuredPrefs.GetInt ("Lastest_Main_Stage_ver3", 1);
		curMainStage = ObscuredPrefs.GetInt ("cur_Main_stage", 1);
		currentDungeonIndex = ObscuredPrefs.GetInt ("cur_play_dungeon_index", 0);
		currentDungeonStage = ObscuredPrefs.GetInt ("cur_play_dungeon_stage", 1);

		eventDungeonListCount = ObscuredPrefs.GetInt ("cur_play_event_dungeon_count", 0);

		for (int i = 0; i < eventDungeonListCount; ++i) {
			DungeonClearInfo tagInfo = new DungeonClearInfo();
			tagInfo.dungeonIndex = ObscuredPrefs.GetInt (string.Format ( "cur_play_event_dungeon_index_{0}" , i  ), 0 );
			tagInfo.tryCount = ObscuredPrefs.GetInt (string.Format ( "cur_play_event_dungeon_try_{0}" , i  ), 0 );
			tagInfo.clearCount = ObscuredPrefs.GetInt (string.Format ("cur_play_event_dungeon_clear_{0}" , i  ), 0 );

			listClearDungeon.Add( tagInfo );
		}


		DungeonVersion = ObscuredPrefs.GetInt ("core_play_dungeon_version", 0);

		int lastMain = this.lastestClearMainStage;
		int curMain = this.curMainStage;
		int curDungeon = this.currentDungeonIndex;
		int curStage = this.currentDungeonStage;
		// new Character의 경우 세팅
		if( ( lastMain== 1 ) && ( curMain == 1 ) && ( curDungeon == 0 ) && (curStage == 1) )
		{
			DungeonVersion = 3;
			this.SaveDungeonData();
		}

	}

	/// <summary>
	/// The stored count is always list.Count, and entries are written as 0..Count-1. Load reads
	/// only that many, so indexed keys beyond the count are never read back.
	/// </summary>
	public void SaveDungeonData()
	{
		ObscuredPrefs.SetInt ("Lastest_Main_Stage", lastestClearMainStage);
		ObscuredPrefs.SetInt ("Lastest_Main_Stage_ver3", lastestClearMainStage_Version3);
		ObscuredPrefs.SetInt ("cur_Main_stage", curMainStage);
		ObscuredPrefs.SetInt ("cur_play_dungeon_index", currentDungeonIndex);
		ObscuredPrefs.SetInt ("cur_play_dungeon_stage", currentDungeonStage);

		ObscuredPrefs.SetInt ("cur_play_event_dungeon_count", listClearDungeon.Count);
		for (int i = 0; i < listClearDungeon.Count; ++i)
		{
			ObscuredPrefs.SetInt (string.Format ( "cur_play_event_dungeon_index_{0}" , i  ), listClearDungeon[ i ].dungeonIndex );
			ObscuredPrefs.SetInt (string.Format ( "cur_play_event_dungeon_try_{0}" , i  ), listClearDungeon[ i ].tryCount );
			ObscuredPrefs.SetInt (string.Format ( "cur_play_event_dungeon_clear_{0}" , i  ), listClearDungeon[ i ].clearCount );
		}

		ObscuredPrefs.SetInt ("core_play_dungeon_version", DungeonVersion);
	}


	/// <summary>
	/// Returns 0 when the dungeon has no record; GetClearCountDungeon below follows the same rule.
	/// </summary>
	public int GetTryCountDungeon( int _index )
	{
		for (int i = 0; i < listClearDungeon.Count; ++i) {
			if( listClearDungeon[ i ].dungeonIndex == _index )
			{
				return listClearDungeon[ i ].tryCount;
			}
		}

		return 0;
	}

	public int GetClearCountDungeon( int _index )
	{
		for (int i = 0; i < listClearDungeon.Count; ++i) {
			if( listClearDungeon[ i ].dungeonIndex == _index )
			{
				return listClearDungeon[ i ].clearCount;
			}
		}

		return 0;
	}
}
