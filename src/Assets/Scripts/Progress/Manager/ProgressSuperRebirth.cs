/*
 * Keeps the rebirth counters and a super-rebirth gauge measured in percent, and saves them through
 * ObscuredPrefs. Each Rebirth adds 30, 20 or 10 to the gauge depending on whether it is the first
 * rebirth or a new high stage, and GetRatioPreview returns the same amount ahead of time.
 * SuperRebirth spends 100 of the gauge when enough is stored, grants a 300-second time-scale buff
 * and sets the in-progress flag. Load reads ProgressGlobalData.instance, so that instance must
 * exist first.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;


public class ProgressSuperRebirth
{
    /// <summary>
    /// Saved under the key "latestClearMainStage"; both rebirth methods set it to the current
    /// dungeon stage.
    /// </summary>
    public int  superRebirthClearMainStage;	
	public double superRebirthGage;  		
    public int superRebirthCount;

    public int rebirthCount;

    /// <summary>
    /// Set to true by SuperRebirth and cleared by Rebirth.
    /// </summary>
    public bool isProgressSuperRebirth = false;

    public int latestHiScore = 0;


    /// <summary>
    /// Becomes true once the gauge reaches 100, and the gauge may go above that.
    /// </summary>
    public bool isSuperRebirth
    {
        get
        {
            return superRebirthGage >= 100;
        }
    }

    public void Load()
    {
        superRebirthClearMainStage = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("latestClearMainStage", 0);
        superRebirthGage = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetDouble("superRebirthGage", 0.0);
        superRebirthCount = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("superRebirthCount", 0);
        rebirthCount = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("newRebirthCount", 0);
        isProgressSuperRebirth =  CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("isProgressSuperRebirth", false);

        // When nothing is saved, the high score defaults to the current clear stage, so no Rebirth
        // gets the +20 until the player goes past that stage.
        latestHiScore = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("latestHiScore", ProgressGlobalData.instance.playInfo_CoreDungeon.lastestClearMainStage_Version3);
    }

    public void Save()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("latestClearMainStage", superRebirthClearMainStage);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetDouble("superRebirthGage", superRebirthGage);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("superRebirthCount", superRebirthCount);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("newRebirthCount", rebirthCount);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("isProgressSuperRebirth", isProgressSuperRebirth);

        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("latestHiScore", latestHiScore);
    }

    public void SuperRebirth()
    {
        // With the gauge at 130, this leaves 30 and adds one super rebirth. Below 100 the call
        // still counts as a rebirth and grants the buff.
        if(superRebirthGage >= 100)
        {
            superRebirthGage -= 100.0;
            ++superRebirthCount;
        }

        ++rebirthCount;

        superRebirthClearMainStage = ProgressGlobalData.instance.playInfo_CoreDungeon.currentDungeonStage;

        ProgressManager.instance.timeScaleBuff.AddBuffTime(0.0, 300.0f, false);
        isProgressSuperRebirth = true;

        Save();
    }

    /// <summary>
    /// Checks rebirthCount before any increment, so 0 here matches the rebirthCount == 1 branch in
    /// Rebirth.
    /// </summary>
    public double  GetRatioPreview()
    {
        if(rebirthCount == 0)
        {
            return 30.0;
        }
        else if(ProgressGlobalData.instance.playInfo_CoreDungeon.lastestClearMainStage_Version3 > latestHiScore)
        {
            return 20.0;
        }
        else
        {
            return 10.0;
        }
    }

    public void Rebirth()
    {
        ++rebirthCount;

        // Example: the first rebirth adds 30. A later one at stage 50 with a high score of 40 adds
        // 20 and raises the high score to 50. A later one with no new high adds 10.
        if (rebirthCount == 1)
        {
            superRebirthGage += 30.0;
        }
        else if (ProgressGlobalData.instance.playInfo_CoreDungeon.lastestClearMainStage_Version3 > latestHiScore)
        {
            latestHiScore = ProgressGlobalData.instance.playInfo_CoreDungeon.lastestClearMainStage_Version3;
            superRebirthGage += 20.0;
        }
        else
        {
            superRebirthGage += 10.0;
        }

        superRebirthClearMainStage = ProgressGlobalData.instance.playInfo_CoreDungeon.currentDungeonStage;

        isProgressSuperRebirth = false;

        Save();

    }

    /// <summary>
    /// Clamped ratio for display: a gauge of 45 gives 0.45, and 130 gives 1.0.
    /// </summary>
    public double GetRage()
    {
        double rage = superRebirthGage / 100.0;
        if (rage >= 1.0)
            return 1.0;
        else
            return rage;
    }
}
