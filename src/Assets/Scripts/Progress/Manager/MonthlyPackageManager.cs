/*
 * Tracks three monthly packs (crystal, nyanco and a combined total pack) as remaining-day counters
 * plus pending reward amounts, and persists all of them through ObscuredPrefs. The constructor
 * loads saved state. CheckLogin, called with a date string, counts each active pack down by the
 * days elapsed since the stored date and adds that pack's per-day reward to its pending amount.
 * The BuyPackage methods start a pack and immediately pay out through the matching TakeReward
 * method. The TakeReward methods credit the player via ProgressGlobalData, show a toast, zero the
 * pending amount and save.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;


public class MonthlyPackageManager
{
    /// <summary>
    /// Per-day amounts (100) are added by CheckLogin for each active pack; the first-time amounts
    /// (600) are added once by the BuyPackage methods. Each value is cast to int where it is used.
    /// </summary>
    enum DefineValue
    {
        eCrystalPerDay = 100,
        eNyancoPerDay = 100,
        eTotalPack_CrystalPerDay = 100,
        eTotalPack_NyancoPerData = 100,
        eFirstCrystalPerDay = 600,
        eFirstNyancoPerDay = 600,
        eFirstTotalPackCrystal = 600,
        eFirstTotalPackNyanco = 600

    }

    /// <summary>
    /// Days left on each pack. A pack counts as active while its value is above 0, and CheckLogin
    /// clamps it at 0 after subtracting.
    /// </summary>
    public int remainDateMonthlyCrystalPack = 0;
    public int remainDateMonthlyNyancoPack = 0;
    public int remainDateMonthlyTotalPack = 0;

    /// <summary>
    /// Accrued rewards not yet credited. They add up across logins until the matching TakeReward
    /// method pays them out and resets them to 0.
    /// </summary>
    public int remainRewardMonthlyCrystal = 0;
    public int remainRewardMonthlyNyanco = 0;
    public int remainRewardMonthlyTotal_Crystal = 0;
    public int remainRewardMonthlyTotal_Nyanco = 0;

    /// <summary>
    /// Empty means no login has been recorded yet. Otherwise the value must be parseable by
    /// DateTime.Parse when a different date is passed to CheckLogin.
    /// </summary>
    public string LastedLoginDate = string.Empty;


    /// <summary>
    /// Fields hold the stored values as soon as an instance exists, so no separate load call is
    /// needed.
    /// </summary>
    public MonthlyPackageManager()
    {
        LoadState();
    }

   /// <summary>
   /// True if any of the four pending amounts is positive, which includes both halves of the total
   /// pack.
   /// </summary>
   public bool isRemainReward()
    {
        if (remainRewardMonthlyCrystal > 0 || remainRewardMonthlyNyanco > 0 || remainRewardMonthlyTotal_Crystal > 0 || remainRewardMonthlyTotal_Nyanco > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The first call only records the date and saves. Repeat calls with the same string return
    /// without saving. A new date moves the packs forward.
    /// </summary>
    public void CheckLogin(string _todayDate)
    {
        if (LastedLoginDate == string.Empty)
        {
            LastedLoginDate = _todayDate;

            SaveState();

            return;
        }

        if (_todayDate == LastedLoginDate)
        {
            return;
        }


        // Both strings go through DateTime.Parse, which throws on text it cannot read; in that
        // case nothing is changed or saved.
        DateTime currentLoginDate = System.DateTime.Parse(_todayDate);
        DateTime lastdLoginDate_Time = System.DateTime.Parse(LastedLoginDate);

        TimeSpan resultTimeSpan = currentLoginDate - lastdLoginDate_Time;

        // The new date is stored even when the difference is zero or negative, so a date earlier
        // than the stored one grants no reward but still replaces it.
        LastedLoginDate = _todayDate;

        int diffDate = 1;

        // Whole days only; a gap of 1 day 23 hours gives 1.
        diffDate = resultTimeSpan.Days;


        if(diffDate > 0)
        {
            if(remainDateMonthlyCrystalPack > 0)
            {
                remainDateMonthlyCrystalPack -= diffDate;
                if(remainDateMonthlyCrystalPack < 0)
                {
                    remainDateMonthlyCrystalPack = 0;
                }

                // Only one day's reward is added however many days passed. For example, 29 days
                // left and a gap of 3 days gives 26 days left and 100 more pending.
                remainRewardMonthlyCrystal += (int)DefineValue.eCrystalPerDay;
            }

            if(remainDateMonthlyNyancoPack > 0)
            {
                remainDateMonthlyNyancoPack -= diffDate;

                if (remainDateMonthlyNyancoPack < 0)
                {
                    remainDateMonthlyNyancoPack = 0;
                }

                remainRewardMonthlyNyanco += (int)DefineValue.eNyancoPerDay;
            }

            if(remainDateMonthlyTotalPack > 0)
            {
                remainDateMonthlyTotalPack -= diffDate;

                if (remainDateMonthlyTotalPack < 0)
                {
                    remainDateMonthlyTotalPack = 0;
                }

                remainRewardMonthlyTotal_Crystal += (int)DefineValue.eTotalPack_CrystalPerDay;
                remainRewardMonthlyTotal_Nyanco += (int)DefineValue.eTotalPack_NyancoPerData;
            }
        }

        SaveState();

        return;
    }

    /// <summary>
    /// Each field is written under its own key, with the date under "MonthlyLastedDate". LoadState
    /// reads the same keys.
    /// </summary>
    public void SaveState()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("MonthlyLastedDate", LastedLoginDate);

        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("remainDateMonthlyCrystalPack", remainDateMonthlyCrystalPack);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("remainDateMonthlyNyancoPack", remainDateMonthlyNyancoPack);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("remainDateMonthlyTotalPack", remainDateMonthlyTotalPack);

        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("remainRewardMonthlyCrystal", remainRewardMonthlyCrystal);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("remainRewardMonthlyNyanco", remainRewardMonthlyNyanco);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("remainRewardMonthlyTotal_Crystal", remainRewardMonthlyTotal_Crystal);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("remainRewardMonthlyTotal_Nyanco", remainRewardMonthlyTotal_Nyanco);
    }

    /// <summary>
    /// Missing keys give an empty date and zero counters, the same as a fresh install.
    /// </summary>
    public void LoadState()
    {
        LastedLoginDate = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("MonthlyLastedDate", string.Empty);

        remainDateMonthlyCrystalPack = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("remainDateMonthlyCrystalPack", 0);
        remainDateMonthlyNyancoPack = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("remainDateMonthlyNyancoPack", 0);
        remainDateMonthlyTotalPack = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("remainDateMonthlyTotalPack", 0);

        remainRewardMonthlyCrystal = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("remainRewardMonthlyCrystal", 0);
        remainRewardMonthlyNyanco = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("remainRewardMonthlyNyanco", 0);
        remainRewardMonthlyTotal_Crystal = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("remainRewardMonthlyTotal_Crystal", 0);
        remainRewardMonthlyTotal_Nyanco = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("remainRewardMonthlyTotal_Nyanco", 0);
    }



    /// <summary>
    /// Credits the whole pending amount, which may include several logins' worth, and formats it
    /// into string 495 for the toast.
    /// </summary>
    public void TakeReward_Crystal()
    {
        ProgressGlobalData.instance.ChangeCash(remainRewardMonthlyCrystal);
        ProgressManager.instance.ShowToastMessage(string.Format(ProgressStringSet.instance.GetString(495), remainRewardMonthlyCrystal), 0);

        remainRewardMonthlyCrystal = 0;
 
        SaveState();
    }

    public void TakeReward_Nyanco()
    {

        ProgressGlobalData.instance.ChangeNyanco(remainRewardMonthlyNyanco);
        ProgressManager.instance.ShowToastMessage(string.Format(ProgressStringSet.instance.GetString(486), remainRewardMonthlyNyanco), 0);

        remainRewardMonthlyNyanco = 0;

        SaveState();
    }

    public void TakeReward_Total()
    {
        // Nyanco is credited before cash. The toast string 485 receives crystal as argument 0 and
        // nyanco as argument 1.
        ProgressGlobalData.instance.ChangeNyanco(remainRewardMonthlyTotal_Nyanco);
        ProgressGlobalData.instance.ChangeCash(remainRewardMonthlyTotal_Crystal);
        ProgressManager.instance.ShowToastMessage(string.Format(ProgressStringSet.instance.GetString(485), remainRewardMonthlyTotal_Crystal, remainRewardMonthlyTotal_Nyanco), 0);

        remainRewardMonthlyTotal_Crystal = 0;
        remainRewardMonthlyTotal_Nyanco = 0;

        SaveState();
    }

    public void BuyPackage_Crystal()
    {
        // Sets the counter to 29 and pays out at once. Any amount already pending is paid along
        // with the 600; for example, 200 pending gives a payout of 800.
        remainDateMonthlyCrystalPack = 29;
        remainRewardMonthlyCrystal += (int)DefineValue.eFirstCrystalPerDay;
        TakeReward_Crystal();
    }

    public void BuyPackage_Nyanco()
    {
        remainDateMonthlyNyancoPack = 29;
        remainRewardMonthlyNyanco += (int)DefineValue.eFirstNyancoPerDay;
        TakeReward_Nyanco();
    }

    public void BuyPackage_TotalPack()
    {
        remainDateMonthlyTotalPack = 29;
        remainRewardMonthlyTotal_Crystal += (int)DefineValue.eFirstTotalPackCrystal;
        remainRewardMonthlyTotal_Nyanco += (int)DefineValue.eFirstTotalPackNyanco;
        TakeReward_Total();
    }

}
