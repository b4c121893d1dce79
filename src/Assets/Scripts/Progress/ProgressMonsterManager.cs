/*
 * Loads and tracks one wave of up to three monsters. LoadMonsterGroup_NormalDungeon and
 * LoadMonsterGroup_EventDungeon each pick a monster group and a level, then hand them to
 * LoadGroup, which clears the previous wave, places and initialises each monster, and sums the
 * wave's HP. currentMonsterControllers and countMonster are shared by every method: only the first
 * countMonster entries are read. The wave queries and actions (isDestroyAllMonster, SetClearInfo,
 * SetGlobalSkill, CalculateGroupHPInfo) see only what the last LoadGroup filled in.
 */
using System.Collections.Generic;
using UnityEngine;

// 한 웨이브의 몬스터 무리를 관리한다 (ProgressManager 와 같은 오브젝트에 붙는다).
// 몬스터 표(ProgressGlobalData)에서 무리를 골라 prefab_name 의 프리팹을 만들고, 자리를 잡고, 초기화한다.
public class ProgressMonsterManager : MonoBehaviour
{
	[System.NonSerialized]
	public ProgressMonsterController[] currentMonsterControllers = new ProgressMonsterController[3];	// 실행 중에만 채워진다
	/// <summary>
	/// Counts the filled entries at the front of currentMonsterControllers. Slots whose id is 0 or
	/// less are skipped, so entries are packed and do not match formation slots: ids {0, 7, 9} fill
	/// indexes 0 and 1.
	/// </summary>
	public int countMonster;

	/// <summary>
	/// Sums over the current wave, recomputed by CalculateGroupHPInfo at the end of LoadGroup.
	/// </summary>
	public double totalHP_Max;
	public double totalHP_Cur;

	public float slotSpace = 1.8f;			// 같은 줄의 몬스터 간격
	public float lineSpace = 2.2f;			// 앞줄과 뒷줄 간격
	public float bossDeadDelay = 2.0f;		// 보스가 쓰러지는 연출을 기다리는 시간

	// 대열(fomation)별 슬롯 0~2 의 자리: (줄, 옆 방향 칸)
	static readonly ProgressFomationLine[][] fomationLines = new ProgressFomationLine[][] {
		new ProgressFomationLine[] { ProgressFomationLine.fomationNear, ProgressFomationLine.fomationNear, ProgressFomationLine.fomationNear },
		new ProgressFomationLine[] { ProgressFomationLine.fomationNear, ProgressFomationLine.fomationFar, ProgressFomationLine.fomationFar },
		new ProgressFomationLine[] { ProgressFomationLine.fomationNear, ProgressFomationLine.fomationNear, ProgressFomationLine.fomationFar },
	};
	/// <summary>
	/// Offsets along the side axis, in units of slotSpace. In formation 1, slot 2 sits 0.5 × 1.8 =
	/// 0.9 to the side and, being on the far line, 2.2 further back.
	/// </summary>
	static readonly float[][] fomationSides = new float[][] {
		new float[] { 0.0f, -1.0f, 1.0f },
		new float[] { 0.0f, -0.5f, 0.5f },
		new float[] { -0.5f, 0.5f, 0.0f },
	};

	// 메인 던전: 고정 무리(progress_fixed_monsterlist)가 있으면 그것, 아니면 그 스테이지에 나올 수 있는 무리 중 하나.
	// 10 스테이지마다 보스 무리.
	public void LoadMonsterGroup_NormalDungeon(int _stage, Vector3 _position, Vector3 _direction)
	{
		bool isBoss = ProgressManager.instance.IsBossStage(0, _stage);

		xmlProgressMonsterGroups group = null;
		// A value of 0 or more is the id of the stage's fixed group.
		int fixedGroup = ProgressGlobalData.instance.Check_HasFixedMonsterList(_stage);
		if (fixedGroup >= 0)
		{
			group = isBoss ? ProgressGlobalData.instance.GetMonsterGroupInfoBoss(fixedGroup) : ProgressGlobalData.instance.GetMonsterGroupInfo(fixedGroup);
		}

		// Covers both a stage with no fixed group and a fixed id that the lookup does not find.
		if (group == null)
		{
			group = PickGroup(isBoss ? ProgressGlobalData.instance.dbMonsterGroups_Boss : ProgressGlobalData.instance.dbMonsterGroups, _stage);
		}

		LoadGroup(group, _stage, isBoss, _position, _direction);
	}

	// 이벤트 던전: stage_count 웨이브째에 boss_group, 그 전에는 monster_group1..3 을 차례로. 레벨은 추천 레벨부터 웨이브마다 1씩.
	public void LoadMonsterGroup_EventDungeon(int _dungeonIndex, int _wave, Vector3 _position, Vector3 _direction)
	{
		xmlProgressDungeonData dungeon = ProgressGlobalData.instance.FindDungeonData(_dungeonIndex);
		bool isBoss = ProgressManager.instance.IsBossStage(_dungeonIndex, _wave);
		// With recommend_level 20, wave 3 gets level 22.
		int level = dungeon.recommend_level + _wave - 1;

		xmlProgressMonsterGroups group;
		if (isBoss)
		{
			group = ProgressGlobalData.instance.GetMonsterGroupInfoBoss(dungeon.boss_group);
		}
		else
		{
			List<int> groups = new List<int>();
			if (dungeon.monster_group1 > 0) groups.Add(dungeon.monster_group1);
			if (dungeon.monster_group2 > 0) groups.Add(dungeon.monster_group2);
			if (dungeon.monster_group3 > 0) groups.Add(dungeon.monster_group3);

			// Cycles through the listed groups. With groups {5, 8}, wave 3 gives (3 - 1) % 2 = 0,
			// so group 5.
			group = ProgressGlobalData.instance.GetMonsterGroupInfo(groups[(_wave - 1) % groups.Count]);
		}

		LoadGroup(group, level, isBoss, _position, _direction);
	}

	xmlProgressMonsterGroups PickGroup(List<xmlProgressMonsterGroups> _groups, int _stage)
	{
		// Keeps only groups allowed by this stage. If none qualify, any group of the list may be
		// drawn; the integer Random.Range excludes its upper bound.
		List<xmlProgressMonsterGroups> candidates = _groups.FindAll((xmlProgressMonsterGroups db) => db.encountStageMin <= _stage);
		if (candidates.Count == 0)
		{
			candidates = _groups;
		}

		return candidates[Random.Range(0, candidates.Count)];
	}

	void LoadGroup(xmlProgressMonsterGroups _group, int _level, bool _isBoss, Vector3 _position, Vector3 _direction)
	{
		// Resets countMonster to 0, so the new monsters fill the array from index 0.
		DestroyAll();

		// 보스 이름은 바로 다음의 보스 경고에서 쓰인다
		if (_isBoss)
		{
			ProgressManager.instance.SetCurrentBossName(_group.name, _group.desc);
		}

		// A horizontal axis perpendicular to the facing direction, used to spread monsters
		// sideways.
		Vector3 side = Vector3.Cross(Vector3.up, _direction);
		side.Normalize();

		// A formation number outside the tables falls back to formation 0.
		int fomation = (_group.fomation >= 0 && _group.fomation < fomationLines.Length) ? _group.fomation : 0;
		int[] ids = new int[] { _group.monster1_id, _group.monster2_id, _group.monster3_id };

		for (int slot = 0; slot < ids.Length; slot++)
		{
			if (ids[slot] <= 0)
				continue;

			xmlProgressMonsters info = ProgressGlobalData.instance.FindMonsterInfo(ids[slot]);
			ProgressFomationLine line = fomationLines[fomation][slot];

			// 몬스터들은 영웅 쪽(_direction)을 보고 선다. 뒷줄은 영웅에게서 더 멀다
			Vector3 position = _position + side * (fomationSides[fomation][slot] * slotSpace);
			if (line == ProgressFomationLine.fomationFar)
			{
				// Monsters face _direction, so subtracting it moves the far line behind the near
				// line.
				position -= _direction * lineSpace;
			}

			GameObject monsterObject = Instantiate(Resources.Load(info.prefab_name)) as GameObject;
			monsterObject.transform.position = position;
			monsterObject.transform.forward = _direction;

			// On a boss wave, slot 0 is a boss, and so is any monster whose table row marks it as
			// one.
			bool isBossMonster = _isBoss && (slot == 0 || info.isBoss == 1);

			ProgressMonsterController monster = monsterObject.GetComponent<ProgressMonsterController>();
			// countMonster is passed before it is incremented, so it is this monster's index in
			// the array.
			monster.InitMonster(info.id, _level, info.atk_curve, info.hp_curve, countMonster, line, isBossMonster, info.isFlying == 1);
			monster.attackType = info.atkType_Converted;
			monster.attackAttribute = info.atkAttribute_Converted;
			monster.hasSkill = info.has_skill_id > 0;

			// 프리팹에 타임라인이 없으면 공격 속성에 맞는 것을 쓴다
			if (monster.etlAttack == null || monster.etlAttack.isEmpty)
			{
				monster.etlAttack = EventTimeLine.ForMonster(info.atkAttribute_Converted, false);
			}
			if (monster.etlSkill_01 == null || monster.etlSkill_01.isEmpty)
			{
				monster.etlSkill_01 = EventTimeLine.ForMonster(info.atkAttribute_Converted, true);
			}

			monster.DonePosition();

			currentMonsterControllers[countMonster] = monster;
			countMonster++;
		}

		CalculateGroupHPInfo();
	}

	// 이전 무리를 지운다
	public void DestroyAll()
	{
		for (int i = 0; i < countMonster; i++)
		{
			if (currentMonsterControllers[i] != null)
			{
				currentMonsterControllers[i].DestroyAll();
			}
			currentMonsterControllers[i] = null;
		}
		countMonster = 0;
	}

	// 모두 쓰러졌는지 (eDead). 보스는 쓰러지는 연출을 조금 더 기다린다
	public bool isDestroyAllMonster(bool _isBoss)
	{
		// An empty wave (countMonster 0) counts as fully destroyed.
		for (int i = 0; i < countMonster; i++)
		{
			if (!currentMonsterControllers[i].isDead())
			{
				return false;
			}

			// A dead boss still counts as present until its deadTimer reaches bossDeadDelay.
			if (_isBoss && currentMonsterControllers[i].isBossMonster && currentMonsterControllers[i].deadTimer < bossDeadDelay)
			{
				return false;
			}
		}

		return true;
	}

	// 무리를 다 잡았다: 몬스터 도감에 처치 기록
	public void SetClearInfo()
	{
		for (int i = 0; i < countMonster; i++)
		{
			ProgressGlobalData.instance.destroyMonsterManager.SetClearMonster(currentMonsterControllers[i].monsterID);
		}
		ProgressGlobalData.instance.destroyMonsterManager.SaveData();
	}

	// 회사 스킬(번개)을 살아있는 몬스터 모두에게
	public void SetGlobalSkill(int _index, double _damage)
	{
		for (int i = 0; i < countMonster; i++)
		{
			if (currentMonsterControllers[i].isAlive())
			{
				currentMonsterControllers[i].HitMeGlobalSkill(_index, _damage);
			}
		}
	}

	public void CalculateGroupHPInfo()
	{
		totalHP_Max = 0;
		totalHP_Cur = 0;
		for (int i = 0; i < countMonster; i++)
		{
			totalHP_Max += currentMonsterControllers[i].maxHP;
			totalHP_Cur += currentMonsterControllers[i].curHP;
		}
	}
}
