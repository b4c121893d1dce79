using CodeStage.AntiCheat.ObscuredTypes;
using System.Linq;
using UnityEngine;
using Xunit;

// The reward rules, without a scene: achievement counters and claims, daily quests, the monster book record.
public class RewardRulesTests : GameTest
{
	/// <summary>
	/// Saving before Reset lets the reload read what was written. The returned instance replaces
	/// the old one, and references to the old one go stale.
	/// </summary>
	static ProgressGlobalData Restart() { ObscuredPrefs.Save(); StandInHost.Reset(); return ProgressGlobalData.instance; }

	[Fact]
	public void AchievementsClearByTheirCountersAndAreTakenOnce()
	{
		var data = ProgressGlobalData.instance;
		var a = data.playingInfomation;
		Assert.False(a.CheckClearAchievement());
		a.totalKilledMonster_Count = 1000;	// row 5: 1000 monsters
		a.totalTabCount = 4999;				// row 7: 5000 taps, one short
		a.totalPlayTime = 3600;				// row 4: 1 hour
		// 60 is past stage 50, yet row 1 clears only once DungeonVersion is 3.
		data.playInfo_CoreDungeon.lastestClearMainStage = 60;	// row 1: stage 50, but only on the new dungeon version
		data.playInfo_CoreDungeon.DungeonVersion = 1;
		data.FindHeroPacket(1).makeWeaponList.Add(new ProgressMakeItemPacket());	// row 10: one item made for Tucker
		Assert.True(a.CheckClearAchievement());
		// Row 2 is not reached and row 7 is one tap short. Rows 6 and 9 have no counter set.
		Assert.Equal(new[] { false, false, true, true, false, false, false, true }, new[] { 1, 2, 4, 5, 6, 7, 9, 10 }.Select(a.isClearAchievement));
		data.playInfo_CoreDungeon.DungeonVersion = 3;
		a.CheckClearAchievement();
		Assert.True(a.isClearAchievement(1));

		a.Set_TakeRewards(5);
		Assert.True(a.isAlreadyTakeReward(5));
		data = Restart();	// counts and taken rewards are kept; the cleared marks come again from the counts, the taken row stays out
		a = data.playingInfomation;
		Assert.Equal(1000, a.totalKilledMonster_Count);
		Assert.False(a.isClearAchievement(4));
		a.CheckClearAchievement();
		Assert.True(a.isClearAchievement(4));
		Assert.False(a.isClearAchievement(5));
		Assert.True(a.isAlreadyTakeReward(5));
		Assert.False(a.isAlreadyTakeReward(4));
	}

	[Fact]
	public void DailyQuestsComeOncePerDayUpToThreeAndAreClaimedOnce()
	{
		var q = ProgressGlobalData.instance.dailyQuestManager;
		// A date string that is already seen adds no quest.
		q.CheckNewQuest("2024-01-01");
		q.CheckNewQuest("2024-01-01");	// same day: nothing more
		Assert.Single(q.curListQuest);
		q.CheckNewQuest("2024-01-02");
		q.CheckNewQuest("2024-01-03");
		q.CheckNewQuest("2024-01-04");	// three at most
		Assert.Equal(3, q.curListQuest.Count);
		Assert.Equal(3, q.curListQuest.Select(d => d.questIndex).Distinct().Count());
		Assert.All(q.curListQuest, d => Assert.InRange(d.questIndex, 1, 7));	// before the first rebirth only quests 1..7

		var first = q.curListQuest[0];
		int need = q.GetInfo(first.questIndex).quest_value;
		for (int kind = 1; kind <= 10; kind++)
			if (kind != first.questIndex && q.curListQuest.TrueForAll(d => d.questIndex != kind)) Count(q, kind, need);
		Assert.False(q.isClearQuestAnything());	// play of other kinds counts for none of them
		Count(q, first.questIndex, need - 1);
		Assert.False(q.isClearQuest(0));
		Count(q, first.questIndex, 1);
		Assert.True(q.isClearQuest(0));
		// Taking the reward clears the quest's cleared mark.
		q.TakeRewardComplete(0);
		Assert.False(q.isClearQuest(0));
		Assert.False(q.isClearQuestAnything());

		q = Restart().dailyQuestManager;	// a taken quest is not loaded again
		Assert.Equal(2, q.curListQuest.Count);
		Assert.DoesNotContain(q.curListQuest, d => d.questIndex == first.questIndex);
		q.CheckNewQuest("2024-01-05");
		Assert.Equal(3, q.curListQuest.Count);
		Assert.Equal("2024-01-05", ObscuredPrefs.GetString("dailyQuest_Date"));
	}

	static void Count(DailyQuestManager q, int kind, int n)
	{
		switch (kind)
		{
			case 1: q.AddCountKillBoss(n); break;
			case 2: q.AddCountKillGoblin(n); break;
			case 3: q.AddCountSpecialRevive(n); break;
			case 4: q.AddCountTapAttack(n); break;
			// AddCountClearDungeon takes no count, so it is called once per clear.
			case 5: for (int i = 0; i < n; i++) q.AddCountClearDungeon(); break;
			case 6: q.AddCountKillBoss_SpecialAttack(n); break;
			case 7: q.AddCountLevelup(n); break;
			case 8: q.AddCountTakeCube(n); break;
			case 9: q.AddCountMasteryWeapon(n); break;
			case 10: q.AddCountMasteryArmor(n); break;
		}
	}

	[Fact]
	public void MonsterBookRecordsAFirstKillAndPaysItOnce()
	{
		var book = ProgressGlobalData.instance.destroyMonsterManager;
		// The states run 0 unknown, 1 new, 2 seen, 3 paid.
		Assert.Equal(0, book.GetMonsterDestroyState(2));
		book.SetClearMonster(2);
		// A second kill of the same monster adds no entry.
		book.SetClearMonster(2);
		Assert.Single(book.list);
		Assert.Equal(1, book.GetMonsterDestroyState(2));	// new
		Assert.True(book.CheckReward());
		book.SetShowBookMonster(2);
		Assert.Equal(2, book.GetMonsterDestroyState(2));	// seen in the book, crystals waiting
		book.SetRewardMonster(2);
		book.SetClearMonster(2);	// killed again: stays paid
		book.SetShowBookMonster(2);
		Assert.Equal(3, book.GetMonsterDestroyState(2));
		Assert.False(book.CheckReward());
		book.SetClearMonster(3);
		// Monster 3 reaches the reloaded book only through this save.
		book.SaveData();
		book = Restart().destroyMonsterManager;
		Assert.Equal(3, book.GetMonsterDestroyState(2));
		Assert.Equal(1, book.GetMonsterDestroyState(3));
	}
}
