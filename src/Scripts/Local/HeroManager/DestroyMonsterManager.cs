/*
 * Tracks a reward state for each monster in a list of index and state pairs, saved with
 * ObscuredPrefs. The state only rises. A monster absent from the list counts as 0, SetClearMonster
 * adds it at 1, SetShowBookMonster raises it to 2, and SetRewardMonster raises it to 3. Only
 * SetRewardMonster saves. The other setters change memory only, so SaveData must be called later
 * to keep their changes.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 토벌 몬스터 관련 클래스
/// </summary>

public class DestroyMonsterManager
{  
    public class DestroyMonsterInfo
    {
        public int index;
        public int rewardState;
    }
    public List<DestroyMonsterInfo> list = new List<DestroyMonsterInfo>();

    public DestroyMonsterManager()
    {
        
    }

    public void LoadData()
    {
        // Reads the stored count, then that many indexed pairs. The list is appended to, so it
        // assumes the list starts empty.
        int count = ObscuredPrefs.GetInt("DestroyMonsterCount", 0);

        for (int i = 0; i < count; ++i)
        {
            DestroyMonsterInfo data = new DestroyMonsterInfo();
            data.index = ObscuredPrefs.GetInt(string.Format("DestroyMonsterIndex_{0}",i),0);
            data.rewardState = ObscuredPrefs.GetInt(string.Format("DestroyMonsterRewards_{0}", i), 0);
            list.Add(data);
        }
    }

    public void SaveData()
    {
        ObscuredPrefs.SetInt("DestroyMonsterCount",list.Count);
        for(int i=0; i<list.Count; ++i)
        {
            ObscuredPrefs.SetInt(string.Format("DestroyMonsterIndex_{0}", i),list[i].index);
            ObscuredPrefs.SetInt(string.Format("DestroyMonsterRewards_{0}", i), list[i].rewardState);
        }
    }

    //몬스터 ID 로 현재 상태 리턴
    public int GetMonsterDestroyState(int _monsterID)
    {
        for(int i=0; i<list.Count; ++i)
        {
            if(list[i].index == _monsterID)
            {
                return list[i].rewardState;
            }
        }
        // Monsters never cleared are not in the list and report state 0.
        return 0;
    }

    //개체 처치 설정
    public void SetClearMonster(int _monsterID)
    {
        // A repeat clear leaves the existing entry untouched, so a monster already at 2 or 3 is
        // never reset to 1.
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i].index == _monsterID)
            {
                return;
            }
        }

        DestroyMonsterInfo info = new DestroyMonsterInfo();
        info.index = _monsterID;
        info.rewardState = 1;

        list.Add(info);
    }

    //개체 몬스터 도감으로 변경
    public void SetShowBookMonster(int _monsterID)
    {
        // Monsters not in the list are ignored, so a monster must be cleared before it can reach
        // state 2.
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i].index == _monsterID && list[i].rewardState < 2)
            {
                list[i].rewardState = 2;
                return;
            }
        }
    }

    //개체 보상으로 변경
    public void SetRewardMonster(int _monsterID)
    {
        // Also acts on monsters below state 2, so the book step can be skipped. The save runs even
        // when nothing changed.
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i].index == _monsterID && list[i].rewardState < 3)
            {
                list[i].rewardState = 3;
                break;
            }
        }
        SaveData();
    }

    //보상받지 않은 개체가 있는지 판별
    public bool CheckReward()
    {
        // True if any listed monster is below state 3. Monsters that were never cleared are not
        // listed and do not count.
        bool bFind = false;
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i].rewardState < 3)
            {
                bFind = true;
                break;
            }
        }
        return bFind;
    }
}
