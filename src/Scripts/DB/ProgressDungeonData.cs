/*
 * Plain data for dungeon progress: a timed buff, a scripted event tied to a stage, and a dungeon's
 * stage counters.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProgressInstantBuffActions
{
	public bool bActive;
	public float remainTimer;
	public float rate;

	public ProgressInstantBuffType type;

	public ProgressInstantBuffActions(ProgressInstantBuffType _type, float _rate, float _remainTime)
	{
		bActive = true;
		rate = _rate;
		remainTimer = _remainTime;
		type = _type;
	}

	/// <summary>
	/// Counts down by scaled frame time on each call and switches the buff off at zero or below;
	/// once inactive it stays inactive.
	/// </summary>
	public void Update()
	{
		if (bActive) 
		{
			remainTimer -= Time.deltaTime;
			
			if( remainTimer <= 0 )
			{
				bActive = false;
			}
		}
	}
}

public class ProgressEventTrigger
{
	public int eventStage;
	public int scriptID;

	public bool bAlreadyViewed;
}

public class ProgressDungeonData
{
	public string name;
	public uint dungeonID;
	public uint maxStages;
	public uint curStage;
	public uint pivotStage;

	public List<ProgressEventTrigger> eventList;
}
