/*
 * Copies the game's progress between local ObscuredPrefs and the server. Save expands the key
 * table through AllKeys, turns each key that exists locally into text by its type letter, and
 * sends the whole map as one JSON string for the current user id. Load asks the server for that
 * string. Recv, the callback for both requests, writes each listed key back, deletes listed keys
 * the save lacks, flushes prefs and rebuilds ProgressGlobalData. Callers learn how Load ended by
 * polling loadSuccessed and loadFailed, which Load clears first.
 */
using System.Collections.Generic;
using System.Globalization;
using BestHTTP;
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;
using UnityEngine;

// 서버 세이브/로드: 진행 데이터(ObscuredPrefs 키들)를 JSON 하나로 묶어 PROGRESS_USER_SAVE 로 보내고,
// PROGRESS_USER_LOAD 의 답을 다시 prefs 에 써 넣는다.
public class ProgressSaveManager : MonoBehaviour
{
	/// <summary>
	/// Lazy singleton: a component already in the scene is reused, otherwise a new GameObject is
	/// made, and only that created one gets DontDestroyOnLoad here.
	/// </summary>
	private static ProgressSaveManager mInstance = null;
	public static ProgressSaveManager instance
	{
		get
		{
			if( mInstance == null )
			{
				mInstance = FindObjectOfType<ProgressSaveManager>();
				if( mInstance == null )
				{
					GameObject go = new GameObject("ProgressSaveManager");
					mInstance = go.AddComponent<ProgressSaveManager>();
					DontDestroyOnLoad(mInstance.gameObject);
				}
			}
			return mInstance;
		}
	}

	/// <summary>
	/// Cleared by Load and set by Recv for a load answer, so both false means no load result has
	/// arrived yet.
	/// </summary>
	public bool loadSuccessed = false;
	public bool loadFailed = false;

	// 저장하는 키와 타입 (i=int, b=bool, d=double, s=string).
	// {h} = 영웅 0~3, {n} = 0~999 의 번호 (있는 키만 저장한다).
	// 기기 설정(언어, 소리, 화질)과 세션 값(쿨타임, 종료 시각)은 저장하지 않는다.
	private static readonly string[] saveKeys =
	{
		// 재화
		"d:cur_has_gold", "d:cur_has_cash", "d:cur_has_cube", "d:cur_has_nyanco", "d:cur_gained_cube", "d:cur_has_ticket",
		"s:received_ticket", "i:curHasMaterialBox", "i:material{n}_count",
		// 영웅
		"i:player{h}_level", "i:player{h}_hasMedal", "i:player{h}_hasCountBadge",
		"i:player{h}_newEquipWeapon", "i:player{h}_newEquipArmor", "i:player{h}_equipHelmet", "i:player{h}_equipAcc",
		"i:player{h}_equipedCostumeID", "i:player{h}_weapon{n}_level", "i:player{h}_armor{n}_level",
		"i:player{h}_passiveSkill{n}", "i:player{h}_make_weapon_count", "i:player{h}_make_weapon{n}_index",
		"i:player{h}_make_armor_count", "i:player{h}_make_armor{n}_index",
		"i:PremiumEquipLv_Weapon_{h}", "i:PremiumEquipLv_Armor_{h}", "b:PlayerHelmet_Show_{h}", "i:EquipBalanceVersion",
		// 보유 아이템
		"b:has_costume{n}", "i:inv_helmet{n}_count", "i:inv_accessories{n}_count", "i:pet{n}_level", "i:cur_summoned_pet",
		"i:oparts{n}_level", "s:oparts_summoned_list", "i:oparts_summon_count", "i:oparts_lastest_summon", "i:oparts_version",
		"b:oparts_first_reward{n}", "i:cur_globalskill_lv_{n}", "i:cur_has_consume_item_{n}", "b:is_only_one_{n}",
		"b:isSpecialPet_{n}", "i:current_profile_index", "s:current_profile_nickname", "b:profile_icon_{n}_has",
		// 상점
		"b:is_remove_ads", "b:canRewardCats", "b:bAlreadyTakeHiddenCoupon", "s:Shop_LastestBuyDate",
		"b:Shop_BuyMaterialBox_{n}", "b:TodayBuyPackageItem_{n}", "b:BuyLimitPackageBox_{n}", "b:BuyLimitPackageMedal_{n}",
		"b:BuyLimitPackageTime_{n}", "b:buyTimeBuff_{n}", "s:buyTimeScaleDate", "s:MonthlyLastedDate",
		"i:remainDateMonthlyCrystalPack", "i:remainDateMonthlyNyancoPack", "i:remainDateMonthlyTotalPack",
		"i:remainRewardMonthlyCrystal", "i:remainRewardMonthlyNyanco", "i:remainRewardMonthlyTotal_Crystal",
		"i:remainRewardMonthlyTotal_Nyanco",
		// 던전, 스테이지, 환생
		"i:Lastest_Main_Stage", "i:Lastest_Main_Stage_ver3", "i:cur_Main_stage", "i:cur_play_dungeon_index",
		"i:cur_play_dungeon_stage", "i:core_play_dungeon_version", "i:cur_play_event_dungeon_count",
		"i:cur_play_event_dungeon_index_{n}", "i:cur_play_event_dungeon_try_{n}", "i:cur_play_event_dungeon_clear_{n}",
		"s:TodayDungeonDate", "i:TodayDungeonCount", "i:TodayRemainGoldCharge", "i:TodayDungeonInfo_Index{n}",
		"i:TodayDungeonInfo_Try{n}", "i:latestClearMainStage", "i:latestHiScore", "i:newRebirthCount",
		"i:superRebirthCount", "d:superRebirthGage", "b:isProgressSuperRebirth",
		// 업적, 도감, 일일 퀘스트, 출석
		"d:Achieve_gainCube_total", "d:Achieve_gainGold_total", "d:Achieve_gainNyanco_total", "d:Achieve_kill_boss_total",
		"d:Achieve_kill_monster_total", "d:Achieve_playtime_thisacending", "d:Achieve_playtime_total",
		"d:Achieve_tapcount_total", "i:Achieve_RewardCount", "i:Achieve_count_acending", "i:Achieve_TakeRewards_index_{n}",
		"i:Achieve_TakeRewards_info_{n}", "i:DestroyMonsterCount", "i:DestroyMonsterIndex_{n}", "i:DestroyMonsterRewards_{n}",
		"s:dailyQuest_Date", "i:dailyQuest_Count", "i:dailQuest_info_index_{n}", "i:dailQuest_info_value_{n}",
		"b:dailQuest_info_isTake_{n}", "i:lastAttendDay",
		// 튜토리얼, 프롤로그
		"b:show_prologue", "b:is_tutorial", "i:tutorial_page", "i:tutorial_sub_page", "b:is_first_dungeon",
		"b:is_item_tutorial", "b:is_shop_tutorial", "b:is_costume_tutorial", "b:is_head_or_acc_tutorial",
		"b:is_material_tutorial", "b:is_make_equipment_tutorial", "b:is_ad_tutorial", "b:is_return_tutorial",
		"b:is_after_return_tutorial", "s:read_main_script_ids",
	};

	/// <summary>
	/// Expands each saveKeys entry into real key names paired with its type letter: the letter is
	/// entry[0] and the name starts at entry[2]. {h} runs 0 to 3 and {n} 0 to 999, so
	/// "i:player{h}_weapon{n}_level" gives 4000 names from player0_weapon0_level to
	/// player3_weapon999_level, while a key without placeholders gives itself once.
	/// </summary>
	private static IEnumerable<KeyValuePair<string, char>> AllKeys()
	{
		foreach( string entry in saveKeys )
		{
			char type = entry[0];
			string pattern = entry.Substring(2);
			// A missing placeholder sets its bound to 0, so its loop runs once and Replace leaves
			// the name unchanged.
			int maxHero = pattern.Contains("{h}") ? 3 : 0;
			int maxNumber = pattern.Contains("{n}") ? 999 : 0;
			for( int h = 0; h <= maxHero; h++ )
			{
				for( int n = 0; n <= maxNumber; n++ )
				{
					yield return new KeyValuePair<string, char>( pattern.Replace("{h}", h.ToString()).Replace("{n}", n.ToString()), type );
				}
			}
		}
	}

	/// <summary>
	/// The large native busy spinner is shown or hidden on Android only; on other platforms the
	/// request runs without it.
	/// </summary>
	public void SetActivityIndicator(bool isStart)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			if (isStart)
			{
				Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
				Handheld.StartActivityIndicator();
			}
			else
			{
				Handheld.StopActivityIndicator();
			}
		}
	}

	/// <summary>
	/// Only keys present in prefs are sent, so a value never set here is absent from the save and a
	/// later Load deletes it wherever it exists.
	/// </summary>
	public void Save()
	{
		Dictionary<string, string> data = new Dictionary<string, string>();
		foreach( KeyValuePair<string, char> key in AllKeys() )
		{
			if( ObscuredPrefs.HasKey( key.Key ) )
				data[key.Key] = GetValue( key.Key, key.Value );
		}

		SetActivityIndicator(true);
		// The payload is a flat JSON object of key to text, e.g.
		// {"cur_has_gold":"1500","is_tutorial":"false"}.
		ProgressQuerryController.instance.UserSaveData( ProgressUserAccountManager.instance.userid, JsonMapper.ToJson( data ), Recv );
	}

	public void Load()
	{
		loadSuccessed = false;
		loadFailed = false;
		SetActivityIndicator(true);
		ProgressQuerryController.instance.UserLoadData( ProgressUserAccountManager.instance.userid, Recv );
	}

	void Recv(PID pid, HTTPRequestStates state, string jsonData)
	{
		SetActivityIndicator(false);
		if( state != HTTPRequestStates.Finished )
		{
			// For a failed save this assigns false, so it also clears an earlier load failure.
			loadFailed = pid == PID.PROGRESS_USER_LOAD;		// 서버가 답하지 않았다
			return;
		}
		if( pid == PID.PROGRESS_USER_SAVE )
		{
			// The save answer is only logged; its status sets no flag.
			ProgressRecvSavePacket packet = JsonMapper.ToObject<ProgressRecvSavePacket>(jsonData);
			Debug.Log( "ProgressSaveManager Save: " + packet.status );
		}
		else if( pid == PID.PROGRESS_USER_LOAD )
		{
			ProgressLoadPacket packet = JsonMapper.ToObject<ProgressLoadPacket>(jsonData);
			// Any status but "ok", or an empty data string, counts as a failed load and leaves
			// local prefs untouched.
			if( packet.status == "ok" && !string.IsNullOrEmpty( packet.data ) )
			{
				// The map is walked through AllKeys, so server entries whose names are not in the
				// key table are ignored.
				Dictionary<string, string> data = JsonMapper.ToObject<Dictionary<string, string>>( packet.data );
				foreach( KeyValuePair<string, char> key in AllKeys() )
				{
					string value;
					if( data.TryGetValue( key.Key, out value ) )
						SetValue( key.Key, key.Value, value );
					else if( ObscuredPrefs.HasKey( key.Key ) )
						ObscuredPrefs.DeleteKey( key.Key );		// 세이브에 없는 진행 값은 지운다
				}
				// Flushes every write and deletion before the game data is rebuilt and success is
				// flagged.
				ObscuredPrefs.Save();
				ProgressGlobalData.instance.Init();		// 불러온 값으로 게임 데이터를 다시 만든다
				loadSuccessed = true;
			}
			else
			{
				loadFailed = true;
			}
		}
	}

	/// <summary>
	/// Gives text that SetValue parses back: ints and doubles in invariant culture, bools as
	/// "true"/"false", and any other letter is read as a string.
	/// </summary>
	private static string GetValue(string key, char type)
	{
		switch( type )
		{
			case 'i': return ObscuredPrefs.GetInt( key ).ToString( CultureInfo.InvariantCulture );
			case 'b': return ObscuredPrefs.GetBool( key ) ? "true" : "false";
			// The "R" format keeps enough digits to parse back to the same double, e.g. 0.1 stays
			// "0.1" and 1e20 becomes "1E+20".
			case 'd': return ObscuredPrefs.GetDouble( key ).ToString( "R", CultureInfo.InvariantCulture );
			default: return ObscuredPrefs.GetString( key );
		}
	}

	/// <summary>
	/// A bool loads as true only for the exact text "true", so "True" or "1" give false.
	/// </summary>
	private static void SetValue(string key, char type, string value)
	{
		switch( type )
		{
			case 'i': ObscuredPrefs.SetInt( key, int.Parse( value, CultureInfo.InvariantCulture ) ); break;
			case 'b': ObscuredPrefs.SetBool( key, value == "true" ); break;
			case 'd': ObscuredPrefs.SetDouble( key, double.Parse( value, CultureInfo.InvariantCulture ) ); break;
			default: ObscuredPrefs.SetString( key, value ); break;
		}
	}
}
