/*
 * Tracks which profile icons are owned, the selected icon index, and the nickname. Init reads the
 * progressProfileIconInfo table, builds listProfileTaken with one entry per row in table order,
 * and records the largest icon index as maxIndex. Ownership is stored per icon index. Rows with
 * defaultProfile 1 are owned after every load, whatever value was stored. SetCurrentIndex and
 * SetCurrentNickName change memory only, and SaveProfileState persists them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 상태창의 프로필 데이터를 관리한다
/// </summary>

public class ProfileIconsManager
{
    public class dbProfile
    {
        public int index;
        public bool bHas;
    }
    public List<xmlProgressProfileInfo> dbProfileInfo;

    public int curProfile_Index = 1;

    public List<dbProfile> listProfileTaken = new List<dbProfile>();

    public string currentNickName;

    public int maxIndex = 1;


    public ProfileIconsManager()
    {

    }


    public void Init()
    {
        dbProfileInfo = MonoXmlParser.Read<xmlProgressProfileInfo>("progressProfileIconInfo", false, false);

        LoadProfileState();
        SetMaxIndex();
    }

    /// <summary>
    /// Sorts the table indices in ascending order and takes the last one. For example, indices 3, 1
    /// and 7 give a maxIndex of 7.
    /// </summary>
    private void SetMaxIndex()
    {
        List<int> listAll = new List<int>();
        for(int i=0; i<dbProfileInfo.Count; i++)
        {
            listAll.Add(dbProfileInfo[i].index);
        }
        listAll.Sort(( int a, int b)=> { return a -b; });
        maxIndex = listAll[listAll.Count - 1];
    }

    public int GetOpenedProfileCount()
    {
        int iCount = 0;
        for(int i=0; i<listProfileTaken.Count; i++)
        {
            if (listProfileTaken[i].bHas  ) iCount++;
        }
        return iCount;
    }

    /// <summary>
    /// Slots count only owned entries, in table order. With ownership flags [true, false, true],
    /// slot 0 returns the first row's index, slot 1 returns the third row's, and slot 2 returns -1.
    /// </summary>
    public int GetOpendProfileInfo_Index(int slot)
    {
        int findIndex = 0;
        for(int i=0; i<listProfileTaken.Count; i++)
        {
            if( listProfileTaken[i].bHas  )
            {
                if (slot == findIndex) return listProfileTaken[i].index;
                findIndex++;
            }
        }
        return -1;
    }

    /// <summary>
    /// Returns null when no table row has the index resolved for the slot.
    /// </summary>
    public xmlProgressProfileInfo GetOpendProfileInfo(int slot)
    {
        int dbIndex = GetOpendProfileInfo_Index(slot);
        for(int i=0; i<dbProfileInfo.Count; i++)
        {
            if (dbProfileInfo[i].index == dbIndex) return dbProfileInfo[i];
        }
        return null;
    }

    public void LoadProfileState()
    {
        if (listProfileTaken.Count > 0) listProfileTaken.Clear();
        for (int i = 0; i < dbProfileInfo.Count; i++)
        {
            dbProfile bufferProfile = new dbProfile();
            bufferProfile.index = dbProfileInfo[i].index;
            // The key is built from the icon index rather than the row position, so stored
            // ownership stays with the icon if the table is reordered.
            bufferProfile.bHas = ObscuredPrefs.GetBool(string.Format("profile_icon_{0}_has",bufferProfile.index), false);

            if(dbProfileInfo[i].defaultProfile==1)
            {
                bufferProfile.bHas = true;
            }
            listProfileTaken.Add(bufferProfile);
        }
        // With nothing stored, the selection defaults to index 1 and the nickname to "none".
        curProfile_Index = ObscuredPrefs.GetInt("current_profile_index", 1);
        currentNickName = ObscuredPrefs.GetString("current_profile_nickname", "none");
    }

    public void SetCurrentIndex(int _index)
    {
        curProfile_Index = _index;
    }

    public void SetCurrentNickName(string _name)
    {
        currentNickName = _name;
    }

    /// <summary>
    /// Marks every entry with a matching index and ignores unknown indices. The change is saved
    /// only when _instantSave is true.
    /// </summary>
    public void TakeProfileIcon(int _index, bool _instantSave)
    {
        for(int i=0; i<listProfileTaken.Count; i++)
        {
            if(listProfileTaken[i].index==_index)
            {
                listProfileTaken[i].bHas = true;
            }
        }

        if (_instantSave) SaveProfileState();
    }

    public void SaveProfileState()
    {
        for(int i=0; i<listProfileTaken.Count; i++)
        {
            ObscuredPrefs.SetBool(string.Format("profile_icon_{0}_has",listProfileTaken[i].index), listProfileTaken[i].bHas);
        }
        ObscuredPrefs.SetInt("current_profile_index", curProfile_Index);
        ObscuredPrefs.SetString("current_profile_nickname", currentNickName);
    }

    public bool bHasIcon(int _index)
    {
        for(int i=0; i<listProfileTaken.Count; i++)
        {
            if(listProfileTaken[i].index ==_index)
            {
                return listProfileTaken[i].bHas;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns an empty string when no table row has the index.
    /// </summary>
    public string GetIconName(int _index)
    {
        for(int i=0; i<dbProfileInfo.Count; i++)
        {
            if(dbProfileInfo[i].index == _index)
            {
                return dbProfileInfo[i].icon_name;
            }
        }

        return string.Empty;
    }

    public string GetCurrentIconName()
    {
        return GetIconName(curProfile_Index);
    }

}
