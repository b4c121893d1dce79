/*
 * Holds the game's shared progress state in one Unity object that survives scene loads: static XML
 * tables, per-hero records, helmet, accessory, pet, shop and material records, currencies and
 * daily purchase flags. The instance property finds or creates the object on first use and runs
 * Init. Init parses the tables before building hero and item records from them, then restores
 * saved values from ObscuredPrefs. Mutating methods change the in-memory record and write the
 * matching ObscuredPrefs key; several also refresh UI through ProgressManager. Server time drives
 * the daily state: Recv sets serverTime and the next quarter-day boundary, Update ticks it once a
 * second and asks the server again after the boundary passes, and each reply resets daily
 * purchases, tickets and time buffs when the date changes.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using SA.Common.Models;
using SA.Common.Pattern;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ProgressGlobalData : MonoBehaviour
{
	/// <summary>
	/// Backing field for instance; it stays null until the property is first read.
	/// </summary>
	private static ProgressGlobalData mInstance;

	public List<xmlProgressEquipEnchantString> dbEquipEnchantStrings;

	public List<xmlProgressDungeonData> dbOfflineDungeons;

	public List<xmlProgressMonsters> dbMonsters;

	public List<xmlProgressMonsterGroups> dbMonsterGroups;

	/// <summary>
	/// Monster groups for boss stages, looked up by groupID separately from the regular groups
	/// above.
	/// </summary>
	public List<xmlProgressMonsterGroups> dbMonsterGroups_Boss;

	/// <summary>
	/// Equipment tables per kind. LoadHero builds each hero's weaponList from the weapon table for
	/// its job index and every hero's armorList from this armor table.
	/// </summary>
	private List<xmlProgressEquipItems> dbEquipItems_Armor;

	private List<xmlProgressEquipItems> dbEquipItems_Sword;

	private List<xmlProgressEquipItems> dbEquipItems_Spear;

	private List<xmlProgressEquipItems> dbEquipItems_Wand;

	private List<xmlProgressEquipItems> dbEquipItems_Bow;

	public List<xmlProgressEquipItems> dbEquipItems_Acce;

	public List<xmlProgressEquipItems> dbEquipItems_Helmet;

	public List<xmlProgressCostumeItems> dbCostumeItems;

	private List<xmlProgressShopData> dbShopItems;

	public List<xmlProgressPetData> dbPetItems;

	private List<xmlProgressHeroData> dbHeroData;

	private List<xmlProgressHeroSkills> dbHeroSkills;

	private List<xmlProgressPetSkillData> dbPetSkills;

	public List<xmlProgressAchievements> dbAchievements;

	private List<xmlProgressStoryBookData> dbStoryBooks;

	/// <summary>
	/// The four hero records, indexed 0 to 3 by job. Most hero methods index this list directly, so
	/// a playerID outside 0..3 throws.
	/// </summary>
	private List<ProgressHeroPacket> packetList_hero;

	private List<xmlProgressFixedMonsterList> dbFixedMonsterList;

	public List<xmlProgressGlobalSkills> dbGlobalSkillList;

	public List<xmlProgressBuffIconInfo> dbBuffIconInfoList;

	public List<xmlProgressDialogNameTable> dbDialogNameTable;

	public List<xmlProgressPremiumLvUP_Equip> dbPremiumLvUP_Equip;

	public List<xmlProgressHeroPassiveSkills> dbHeroPassiveSkills;

	public List<xmlProgressMakeEquipItems> dbMakeSword;

	public List<xmlProgressMakeEquipItems> dbMakeSpear;

	public List<xmlProgressMakeEquipItems> dbMakeBow;

	public List<xmlProgressMakeEquipItems> dbMakeWand;

	public List<xmlProgressMakeEquipItems> dbMakeArmor;

	public List<xmlMaterial> dbMaterial;

	public MonthlyPackageManager monthlyPackageManager;

	public List<xmlServerString> dbServerString;

	public List<xmlProgressCutinText> dbCutinText;

	/// <summary>
	/// Owned counts for helmets and accessories, one record per table row in table order, built by
	/// LoadInventory.
	/// </summary>
	private List<ProgressInvItemPacket> packetList_InventoryHelmet;

	private List<ProgressInvItemPacket> packetList_InventoryAcc;

	private List<ProgressPetPacket> packetList_Pets;

	private ProgressShopPacket pakcet_ShopItems;

	/// <summary>
	/// Owned material counts, one record per row of dbMaterial, built by LoadMaterialItems and
	/// matched by index.
	/// </summary>
	private List<ProgressMaterialPacket> packet_MaterialItems;

	public bool gettingServerTime;

	private bool g_SoundOn;

	/// <summary>
	/// Index of the summoned pet. LoadSummonedPet reads -1 when nothing is saved, and BuyPet fills
	/// it only while it is -1.
	/// </summary>
	private int g_summonPetIndex;

	public bool BurninSafeMode;

	public bool startMovieTime;

	public bool startMovieTime2;

	/// <summary>
	/// Seconds left on the two ad cooldowns. Update counts them down in unscaled time while
	/// startMovieTime or startMovieTime2 is set.
	/// </summary>
	public float movieAdLeftTime;

	public float movieAdLeftTime2;

	public bool isSpecialPet_1;

	public bool isSpecialPet_5;

	public bool isSpecialPet_Equip_1;

	public bool isSpecialPet_Equip_5;

	public ProgressOopartsManager oopartsManager;

	/// <summary>
	/// Cubes earned during the current run. AcendingData turns them into owned cubes and then
	/// zeroes this field.
	/// </summary>
	public double mGainedCube;

	public double mCurHasCube;

	public double mCurHasNyanco;

	private double mCurHasCash;

	private double mCurHasGold;

	private double mClearTicket;

	public int mCurHasMaterialBox;

	public bool isOfflineMode;

	public bool isCloseGiftPopup;

	/// <summary>
	/// Results of PreviewAcendingData. They are floored so that the first-clear bonus, the ooparts
	/// bonus and mGainedCube add up to previewGainedTotalCube.
	/// </summary>
	public double previewGainedBonusCube_First;

	public double previewGainedBonusCube_Ooparts;

	public double previewGainedTotalCube;

	/// <summary>
	/// bSyncServerTime lets Update tick serverTime locally. bWaitServer marks a time request in
	/// flight, so the boundary check sends only one request.
	/// </summary>
	public bool bSyncServerTime;

	public bool bWaitServer;

	/// <summary>
	/// Whole seconds from serverTime to targetTime, recomputed on each one-second tick in Update.
	/// </summary>
	public long updateTimeSec;

	public bool isSafeEnd;

	public bool isSyncServerTime;

	private bool isSysncUpdateTime;

	public int EquipBalanceVersion;

	/// <summary>
	/// Blacklist state from the server. Recv writes 2 or 3 and persists it, and the value 2 opens
	/// the blocking popup.
	/// </summary>
	public int isBlackUser;

	public bool bAlreadyTakeHiddenCoupon;

	public bool buyLimitPackageMedal_1;

	public bool buyLimitPackageMedal_2;

	public bool buyLimitPackageTime_1;

	public bool buyLimitPackageTime_2;

	public bool buyLimitPackageBox_1;

	public bool buyLimitPackageBox_2;

	public bool buyTimeBuff_1;

	public bool buyTimeBuff_2;

	public string buyTimeScaleDate;

	/// <summary>
	/// Server date as yyyy-MM-dd, set by Recv. The daily resets compare saved dates against it.
	/// </summary>
	public string todayDateOnly = string.Empty;

	/// <summary>
	/// Server date plus phase, written as date-phase. It is exposed through globalDate and passed
	/// to todayInfo.RefreshPhase.
	/// </summary>
	private string mGlobalDate = string.Empty;

	/// <summary>
	/// Server phase from the last time reply; -1 until Recv sets it.
	/// </summary>
	private int timePhase = -1;

	public TodayPlayInfo todayInfo = new TodayPlayInfo();

	public ProgressCoreDungeonPlayInfo playInfo_CoreDungeon = new ProgressCoreDungeonPlayInfo();

	public ProgressSuperRebirth superRebirth = new ProgressSuperRebirth();

	private GameLanguege languege = GameLanguege.none;

	public int batterySafeMode = 2;

	/// <summary>
	/// Value exposed as rivivalCash; this code never changes it from 10.
	/// </summary>
	private double mRivivalCash = 10.0;

	/// <summary>
	/// Levels of the three global skills, saved by array index under the cur_globalskill_lv_ keys.
	/// </summary>
	public int[] levelGlobalSkills = new int[3];

	/// <summary>
	/// Helmet visibility for each of the four heroes, indexed by job. Keys that are missing load as
	/// true.
	/// </summary>
	public bool[] playerHelmetShow = new bool[4];

	/// <summary>
	/// Premium equipment levels for the four heroes, indexed by hero. 0 means not bought, as
	/// GetHero_PremiumEquipPower and the price method treat it.
	/// </summary>
	public int[] premiumEquipLv_Armor = new int[4];

	public int[] premiumEquipLv_Weapon = new int[4];

	public AchievementManager playingInfomation = new AchievementManager();

	public SystemResolutionManager resolutionManager = new SystemResolutionManager();

	public DestroyMonsterManager destroyMonsterManager = new DestroyMonsterManager();

	public DailyQuestManager dailyQuestManager = new DailyQuestManager();

	/// <summary>
	/// Server clock as kept locally. Recv sets it, and Update adds one second for each unscaled
	/// second while syncing.
	/// </summary>
	public DateTime serverTime = default(DateTime);

	/// <summary>
	/// Next quarter-day boundary: 06:00, 12:00, 18:00 or the following midnight. Passing it
	/// triggers a new time request.
	/// </summary>
	public DateTime targetTime = default(DateTime);

	/// <summary>
	/// Countdown to the next one-second tick of serverTime; Update resets it to 1 after each tick.
	/// </summary>
	public float WaitASec = 1f;

	public float WaitAMin = 60f;

	/// <summary>
	/// Base multipliers per badge for attack and HP. setRatioPerBadge rebuilds both from 2.0, and
	/// getRatioPerBadge scales them by the ooparts badge ratio.
	/// </summary>
	public double ratioPerBadge = 2.0;

	public double ratioPerBadgeHP = 2.0;

	public ProfileIconsManager profileManager = new ProfileIconsManager();

	/// <summary>
	/// Daily purchase flags for four material boxes and four package items. The Is/Set methods
	/// address them 1-based, and Recv clears all eight when the date changes.
	/// </summary>
	public bool[] TodayBuyMaterialBox = new bool[4];

	public bool[] TodayBuyPackageItem = new bool[4];

	/// <summary>
	/// Date of the last daily purchase. The package and material box state share it under one saved
	/// key.
	/// </summary>
	public string LastestBuyDate = string.Empty;

	/// <summary>
	/// Date for which the daily clear ticket was last granted; Recv grants one ticket whenever this
	/// differs from today.
	/// </summary>
	public string lastestReceivedTicket = string.Empty;

	public static ProgressGlobalData instance
	{
		get
		{
			// On the first read this finds an existing component in the scene, or creates a new
			// GameObject with one. It then calls Init and marks the object to survive scene loads.
			// Awake is empty, so a component placed in the scene holds no loaded state until this
			// property is first read.
			if (mInstance == null)
			{
				mInstance = (UnityEngine.Object.FindObjectOfType(typeof(ProgressGlobalData)) as ProgressGlobalData);
				if (mInstance == null)
				{
					GameObject gameObject = new GameObject("ProgressGlobalData");
					mInstance = gameObject.AddComponent<ProgressGlobalData>();
				}
				mInstance.Init();
				UnityEngine.Object.DontDestroyOnLoad(mInstance);
			}
			return mInstance;
		}
	}

	public List<ProgressHeroPacket> packetHeroList
	{
		get
		{
			return packetList_hero;
		}
		private set
		{
			packetList_hero = value;
		}
	}

	public List<ProgressInvItemPacket> packetInventoryHelmet
	{
		get
		{
			return packetList_InventoryHelmet;
		}
		private set
		{
			packetList_InventoryHelmet = value;
		}
	}

	public List<ProgressInvItemPacket> packetInventoryAcc
	{
		get
		{
			return packetList_InventoryAcc;
		}
		private set
		{
			packetList_InventoryAcc = value;
		}
	}

	public string globalDate => mGlobalDate;

	public List<ProgressPetPacket> packetPet
	{
		get
		{
			return packetList_Pets;
		}
		private set
		{
			packetList_Pets = value;
		}
	}

	public ProgressShopPacket packetShop
	{
		get
		{
			return pakcet_ShopItems;
		}
		private set
		{
			pakcet_ShopItems = value;
		}
	}

	public List<ProgressMaterialPacket> packetMaterialItems => packet_MaterialItems;

	public bool bSoundOn
	{
		get
		{
			return g_SoundOn;
		}
		private set
		{
			g_SoundOn = value;
		}
	}

	public int summonPetIndex
	{
		get
		{
			return g_summonPetIndex;
		}
		private set
		{
			g_summonPetIndex = value;
		}
	}

	public GameLanguege lang
	{
		get
		{
			// Reads the saved language once. If none is saved, it picks Korean or Japanese from
			// the device language and English for anything else. ChangeLang stores the choice, so
			// later launches skip the detection.
			if (languege == GameLanguege.none)
			{
				languege = (GameLanguege)ObscuredPrefs.GetInt("progress_languege", (int)GameLanguege.none);
				if (languege == GameLanguege.none)
				{
					if (Application.systemLanguage == SystemLanguage.Korean)
					{
						ChangeLang(GameLanguege.kr);
					}
					else if (Application.systemLanguage == SystemLanguage.Japanese)
					{
						ChangeLang(GameLanguege.jp);
					}
					else
					{
						ChangeLang(GameLanguege.en);
					}
				}
			}
			return languege;
		}
	}

	public double gainedCube => mGainedCube;

	public double curHasGold => mCurHasGold;

	public double curHasCash => mCurHasCash;

	public double curClearTicket => mClearTicket;

	public double curHasNyanco => mCurHasNyanco;

	public double curHasCube => mCurHasCube;

	public double rivivalCash => mRivivalCash;

	/// <summary>
	/// Sets the cached language and persists it under progress_languege; the lang getter reads this
	/// same key.
	/// </summary>
	public void ChangeLang(GameLanguege lang)
	{
		languege = lang;
		ObscuredPrefs.SetInt("progress_languege", (int)languege);
	}

	/// <summary>
	/// Example: after setRatioPerBadge(0.5, 0), with an ooparts ratio of 1.2, attack gives
	/// 2*1.5*1.2 = 3.6 and HP gives 2*1*1.2 = 2.4.
	/// </summary>
	public double getRatioPerBadge(bool isAttackPower)
	{
		if (isAttackPower)
		{
			return ratioPerBadge * oopartsManager.GetRatio_IncreaseBadgePower();
		}
		return ratioPerBadgeHP * oopartsManager.GetRatio_IncreaseBadgePower();
	}

	/// <summary>
	/// Adds up the cubes spent on one passive skill per hero, then reports currencies, the ooparts
	/// cube total, ascend count, lifetime cubes and best main stage to the server. Recv handles the
	/// reply.
	/// </summary>
	public void SendMoneyCheck()
	{
		double skillCube = 0.0;
		// For hero i, the skill row is i*4+2 and its level is read from passiveLevel[1]. Level 1
		// counts only buy_cost. A level n above 1 also adds the formula value for n-1 upgrades, so
		// level 3 adds buy_cost plus the formula at 2.
		for (int i = 0; i < 4; i++)
		{
			double buy_cost = FindPassiveSKill(i * 4 + 2).buy_cost;
			if (FindHeroPacket(i).passiveLevel[1].level > 0)
			{
				skillCube += buy_cost;
				if (FindHeroPacket(i).passiveLevel[1].level > 1)
				{
					skillCube += ProgressFomulaManager.calculateFomulaValue(FindPassiveSKill(i * 4 + 2).upgrade_cost, FindPassiveSKill(i * 4 + 2).upgrade_cost_fumula, FindHeroPacket(i).passiveLevel[1].level - 1, 2.5);
				}
			}
		}
		ProgressQuerryController.instance.UserMoneyCheck(ProgressUserAccountManager.instance.userid, curHasCash, curHasNyanco, curHasCube, 0.0, oopartsManager.Calcaulate_AllCube(false), 0.0, playingInfomation.countAcending, playingInfomation.gainCube_total, playInfo_CoreDungeon.lastestClearMainStage, skillCube, Recv);
	}

	/// <summary>
	/// Asks the server for this user's blacklist state; the reply goes to Recv's
	/// PROGRESS_USER_BLACKLIST_INFO branch.
	/// </summary>
	public void SendBlackListCheck()
	{
		ProgressQuerryController.instance.BlackUserInfo(ProgressUserAccountManager.instance.GetUserKey(), Recv);
	}

	/// <summary>
	/// Both ratios grow linearly from a base of 2.0; for example, _attackRatio 0.25 gives
	/// 2*(1+0.25) = 2.5.
	/// </summary>
	public void setRatioPerBadge(double _attackRatio, double _hpRatio)
	{
		ratioPerBadge = 2.0 * (1.0 + _attackRatio);
		ratioPerBadgeHP = 2.0 * (1.0 + _hpRatio);
	}

	public void LoadGlobalSkillInfo()
	{
		for (int i = 0; i < 3; i++)
		{
			levelGlobalSkills[i] = ObscuredPrefs.GetInt($"cur_globalskill_lv_{i}", 0);
		}
	}

	public void SaveGlobalSkillInfo()
	{
		for (int i = 0; i < 3; i++)
		{
			ObscuredPrefs.SetInt($"cur_globalskill_lv_{i}", levelGlobalSkills[i]);
		}
	}

	/// <summary>
	/// Save and LoadCurrentMoney use the same five keys. The clear ticket is stored separately
	/// under cur_has_ticket.
	/// </summary>
	public void SaveCurrentMoney()
	{
		ObscuredPrefs.SetDouble("cur_has_gold", curHasGold);
		ObscuredPrefs.SetDouble("cur_has_nyanco", curHasNyanco);
		ObscuredPrefs.SetDouble("cur_has_cash", curHasCash);
		ObscuredPrefs.SetDouble("cur_has_cube", curHasCube);
		ObscuredPrefs.SetDouble("cur_gained_cube", mGainedCube);
	}

	public void LoadSummonedPet()
	{
		g_summonPetIndex = ObscuredPrefs.GetInt("cur_summoned_pet", -1);
	}

	public void SaveSummonedPet()
	{
		ObscuredPrefs.SetInt("cur_summoned_pet", g_summonPetIndex);
	}

	public void LoadCurrentMoney()
	{
		mCurHasGold = ObscuredPrefs.GetDouble("cur_has_gold", 0.0);
		mCurHasNyanco = ObscuredPrefs.GetDouble("cur_has_nyanco", 0.0);
		mCurHasCash = ObscuredPrefs.GetDouble("cur_has_cash", 0.0);
		mCurHasCube = ObscuredPrefs.GetDouble("cur_has_cube", 0.0);
		mGainedCube = ObscuredPrefs.GetDouble("cur_gained_cube", 0.0);
	}

	/// <summary>
	/// A count of 1 goes to one random hero; Random.Range with int bounds excludes 4, so the result
	/// is 0..3. Larger counts are dealt round-robin from hero 0, so 6 badges go to heroes
	/// 0,1,2,3,0,1. A count of 0 or less adds nothing, but all heroes are still saved.
	/// </summary>
	public void AddBadge(int _count)
	{
		if (_count == 1)
		{
			FindHeroPacket(UnityEngine.Random.Range(0, 4)).hasCountBadge++;
		}
		else
		{
			int heroIndex = 0;
			for (int i = 0; i < _count; i++)
			{
				FindHeroPacket(heroIndex).hasCountBadge++;
				heroIndex++;
				if (heroIndex >= 4)
				{
					heroIndex = 0;
				}
			}
		}
		SaveHero();
	}

	/// <summary>
	/// Uses only row 0 of the premium table. Level 0 gives 0; otherwise the result is firstvalue
	/// plus one levelup_value per level above 1. For example, firstvalue 10 and step 2 at level 4
	/// give 10 + 3*2 = 16.
	/// </summary>
	public double GetHero_PremiumEquipPower(int _curLevel)
	{
		if (_curLevel == 0)
		{
			return 0.0;
		}
		return dbPremiumLvUP_Equip[0].firstvalue + (_curLevel - 1) * dbPremiumLvUP_Equip[0].levelup_value;
	}

	/// <summary>
	/// Level 0 returns the first purchase price. Higher levels cost levelup_cost plus
	/// levelup_cost_step per level above 1; for example, 100 + 2*20 = 140 at level 3 with a step of
	/// 20.
	/// </summary>
	public int GetHero_PremiumEquipUpgradePrice(int _curLevel)
	{
		if (_curLevel == 0)
		{
			return dbPremiumLvUP_Equip[0].buy_cost;
		}
		return dbPremiumLvUP_Equip[0].levelup_cost + (_curLevel - 1) * dbPremiumLvUP_Equip[0].levelup_cost_step;
	}

	/// <summary>
	/// Adds up powerup_ratio over every item the hero has made. Armor reads makeArmorList, and any
	/// other type reads makeWeaponList, looked up in the make table for that type. Indices missing
	/// from the table add nothing.
	/// </summary>
	public double GetHero_PremiumMakeEquipPower(int job, ProgressEquipType type)
	{
		double powerRatio = 0.0;
		if (type == ProgressEquipType.Armor)
		{
			for (int i = 0; i < packetHeroList[job].makeArmorList.Count; i++)
			{
				xmlProgressMakeEquipItems makeItem = FindMakeEquipItems(type, packetHeroList[job].makeArmorList[i].index);
				if (makeItem != null)
				{
					powerRatio += makeItem.powerup_ratio;
				}
			}
		}
		else
		{
			for (int j = 0; j < packetHeroList[job].makeWeaponList.Count; j++)
			{
				xmlProgressMakeEquipItems makeItem = FindMakeEquipItems(type, packetHeroList[job].makeWeaponList[j].index);
				if (makeItem != null)
				{
					powerRatio += makeItem.powerup_ratio;
				}
			}
		}
		return powerRatio;
	}

	/// <summary>
	/// Any type other than Armor reads the weapon array; _heroIndex must be 0..3.
	/// </summary>
	public int GetHero_PremiumEquipLv(int _heroIndex, ProgressEquipType _equipType)
	{
		if (_equipType == ProgressEquipType.Armor)
		{
			return premiumEquipLv_Armor[_heroIndex];
		}
		return premiumEquipLv_Weapon[_heroIndex];
	}

	/// <summary>
	/// After one change, this rewrites the weapon and armor levels of all four heroes.
	/// </summary>
	public void SetHero_PremiumEquipLv(int _heroIndex, ProgressEquipType _equipType, int _level)
	{
		if (_equipType == ProgressEquipType.Armor)
		{
			premiumEquipLv_Armor[_heroIndex] = _level;
		}
		else
		{
			premiumEquipLv_Weapon[_heroIndex] = _level;
		}
		SaveHero_PremiumEquipLv();
	}

	public void SaveHero_PremiumEquipLv()
	{
		for (int i = 0; i < 4; i++)
		{
			ObscuredPrefs.SetInt($"PremiumEquipLv_Weapon_{i}", premiumEquipLv_Weapon[i]);
			ObscuredPrefs.SetInt($"PremiumEquipLv_Armor_{i}", premiumEquipLv_Armor[i]);
		}
	}

	public void LoadHero_PremiumEquipLv()
	{
		for (int i = 0; i < 4; i++)
		{
			premiumEquipLv_Weapon[i] = ObscuredPrefs.GetInt($"PremiumEquipLv_Weapon_{i}", 0);
			premiumEquipLv_Armor[i] = ObscuredPrefs.GetInt($"PremiumEquipLv_Armor_{i}", 0);
		}
	}

	/// <summary>
	/// Sets the flag in memory and in prefs; Init reads it back under the same key.
	/// </summary>
	public void SetTakenHiddenCoupon()
	{
		bAlreadyTakeHiddenCoupon = true;
		ObscuredPrefs.SetBool("bAlreadyTakeHiddenCoupon", true);
	}

	public void LoadMaterialBox()
	{
		mCurHasMaterialBox = ObscuredPrefs.GetInt("curHasMaterialBox");
	}

	/// <summary>
	/// count may be negative to consume boxes. The new total is written and flushed to storage at
	/// once.
	/// </summary>
	public void ChangeMaterialBox(int count)
	{
		mCurHasMaterialBox += count;
		ObscuredPrefs.SetInt("curHasMaterialBox", mCurHasMaterialBox);
		ObscuredPrefs.Save();
	}

	public int GetCountMaterialBox()
	{
		return mCurHasMaterialBox;
	}

	/// <summary>
	/// Adds values to the ticket balance, writes it under cur_has_ticket, updates the ticket UI and
	/// flushes prefs.
	/// </summary>
	public void ChangeClearTicket(double values)
	{
		mClearTicket += values;
		ObscuredPrefs.SetDouble("cur_has_ticket", curClearTicket);
		ProgressManager.instance.SetUI_Ticket();
		ObscuredPrefs.Save();
	}

	/// <summary>
	/// Adds values, which are negative when spending, to the balance. It then writes the balance,
	/// updates the cash display and flushes prefs to storage.
	/// </summary>
	public void ChangeCash(double values)
	{
		mCurHasCash += values;
		ObscuredPrefs.SetDouble("cur_has_cash", curHasCash);
		ProgressManager.instance.SetUI_Cash(mCurHasCash);
		ObscuredPrefs.Save();
	}

	/// <summary>
	/// Same pattern for gold. It also refreshes every UI panel through uiManager.RefreshAll before
	/// updating the gold label.
	/// </summary>
	public void ChangeGold(double values)
	{
		mCurHasGold += values;
		ObscuredPrefs.SetDouble("cur_has_gold", curHasGold);
		ProgressManager.instance.uiManager.RefreshAll();
		ProgressManager.instance.SetUI_Gold(mCurHasGold);
	}

	public void ChangeCube(double values)
	{
		// Only gains count toward the daily quest. The cast truncates, so a gain of 2.9 counts as
		// 2; spending does not reduce the count.
		if (values > 0.0)
		{
			dailyQuestManager.AddCountTakeCube((int)values);
		}
		mCurHasCube += values;
		ObscuredPrefs.SetDouble("cur_has_cube", mCurHasCube);
		ProgressManager.instance.uiManager.RefreshAll();
		ProgressManager.instance.SetUI_Cube(mCurHasCube);
		ObscuredPrefs.Save();
	}

	public void ChangeNyanco(double values)
	{
		mCurHasNyanco += values;
		ObscuredPrefs.SetDouble("cur_has_nyanco", mCurHasNyanco);
		ProgressManager.instance.uiManager.RefreshAll();
		ProgressManager.instance.SetUI_Nyanco(mCurHasNyanco);
		ObscuredPrefs.Save();
	}

	/// <summary>
	/// Changes only the run's earned cubes and their saved value; no UI is updated here.
	/// </summary>
	public void ChangeGainedCube(double values)
	{
		mGainedCube += values;
		ObscuredPrefs.SetDouble("cur_gained_cube", mGainedCube);
		ObscuredPrefs.Save();
	}

	/// <summary>
	/// Collects every material whose stage range includes _stage, bounds inclusive, and picks one
	/// uniformly. For example, stage 25 with rows 1–30 and 20–50 picks either row's index. If no
	/// row matches, it returns the first table row's index.
	/// </summary>
	public int GetMaterialReward_BossBattle(int _stage)
	{
		List<int> list = new List<int>();
		for (int i = 0; i < dbMaterial.Count; i++)
		{
			if (dbMaterial[i].taken_stage_min <= _stage && dbMaterial[i].taken_stage_max >= _stage)
			{
				list.Add(dbMaterial[i].index);
			}
		}
		if (list.Count == 0)
		{
			return dbMaterial[0].index;
		}
		return list[UnityEngine.Random.Range(0, list.Count)];
	}

	/// <summary>
	/// Changes only the first record with a matching index. An unknown index changes nothing, but
	/// every material count is still saved.
	/// </summary>
	public void ChangeMaterial(int index, int count)
	{
		for (int i = 0; i < packet_MaterialItems.Count; i++)
		{
			if (packet_MaterialItems[i].index == index)
			{
				packet_MaterialItems[i].count += count;
				break;
			}
		}
		SaveMaterial();
	}

	/// <summary>
	/// Returns 0 both for a material the player has none of and for an index not in the table.
	/// </summary>
	public int GetMaterialCount(int index)
	{
		for (int i = 0; i < packet_MaterialItems.Count; i++)
		{
			if (packet_MaterialItems[i].index == index)
			{
				return packet_MaterialItems[i].count;
			}
		}
		return 0;
	}

	private void Awake()
	{
	}

	private void Start()
	{
		// Keeps the screen awake for the whole session.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	private void OnApplicationPause(bool pauseStatus)
	{
	}

	private void Update()
	{
		// The timers use unscaled time, so time-scale changes do not slow them. On reaching zero,
		// each is clamped to 0, saved, and its flag is cleared so it stops.
		if (startMovieTime)
		{
			movieAdLeftTime -= Time.unscaledDeltaTime;
			if (movieAdLeftTime <= 0f)
			{
				movieAdLeftTime = 0f;
				SaveMovieTime();
				startMovieTime = false;
			}
		}
		if (startMovieTime2)
		{
			movieAdLeftTime2 -= Time.unscaledDeltaTime;
			if (movieAdLeftTime2 <= 0f)
			{
				movieAdLeftTime2 = 0f;
				SaveMovieTime();
				startMovieTime2 = false;
			}
		}
		// While synced, serverTime advances by one second for each second of real time, counted
		// with WaitASec.
		if (bSyncServerTime)
		{
			WaitASec -= Time.unscaledDeltaTime;
			if (WaitASec <= 0f)
			{
				WaitASec = 1f;
				serverTime = serverTime.AddSeconds(1.0);
				// Ticks are 100-nanosecond units, so multiplying by 1E-07 gives seconds. For
				// example, 3 hours left is 108000000000 ticks, or 10800 seconds.
				long ticks = instance.targetTime.Ticks - instance.serverTime.Ticks;
				double seconds = ticks * 1E-07;
				updateTimeSec = (long)seconds;
				// Once the local clock passes the boundary, one time request is sent and ticking
				// stops until Recv restarts it. If that request fails, Recv clears bWaitServer and
				// resumes ticking, and since serverTime is still past targetTime, the next tick
				// sends again.
				if (serverTime > targetTime && !bWaitServer)
				{
					SendGetDate();
					bWaitServer = true;
					bSyncServerTime = false;
				}
			}
		}
	}

	public void SetSyncUpdateTime(bool isSysncUpdateTime)
	{
	}

	private void SyncUpdateTime()
	{
	}

	/// <summary>
	/// Index 20 sets the first cooldown and 21 the second, each to 900 seconds (15 minutes). Other
	/// indices only re-save the current values. The countdown flags are not set here; Init starts
	/// them when a saved value is above 0.
	/// </summary>
	public void InitMovieAd(int index)
	{
		if (index == 20)
		{
			movieAdLeftTime = 900f;
		}
		else if (index == 21)
		{
			movieAdLeftTime2 = 900f;
		}
		SaveMovieTime();
	}

	public void SaveMovieTime()
	{
		ObscuredPrefs.SetFloat("movie_left_time", movieAdLeftTime);
		ObscuredPrefs.SetFloat("movie_left_time2", movieAdLeftTime2);
	}

	public void LoadMovieTime()
	{
		movieAdLeftTime = ObscuredPrefs.GetFloat("movie_left_time", 0f);
		movieAdLeftTime2 = ObscuredPrefs.GetFloat("movie_left_time2", 0f);
	}

	/// <summary>
	/// LoadDB must run first, because LoadHero, LoadInventory, LoadPet and LoadMaterialItems build
	/// records from the parsed tables. Each packet list is also created before its loader adds to
	/// it.
	/// </summary>
	public void Init()
	{
		LoadDB();
		oopartsManager = new ProgressOopartsManager();
		packetHeroList = new List<ProgressHeroPacket>();
		packetInventoryHelmet = new List<ProgressInvItemPacket>();
		packetInventoryAcc = new List<ProgressInvItemPacket>();
		packetPet = new List<ProgressPetPacket>();
		packetShop = new ProgressShopPacket();
		packet_MaterialItems = new List<ProgressMaterialPacket>();
		monthlyPackageManager = new MonthlyPackageManager();
		LoadHero();
		LoadInventory();
		oopartsManager.LoadOparts();
		LoadPet();
		LoadShop();
		LoadMovieTime();
		// Resumes any ad cooldown that was still running when the last session saved.
		if (movieAdLeftTime > 0f)
		{
			startMovieTime = true;
		}
		if (movieAdLeftTime2 > 0f)
		{
			startMovieTime2 = true;
		}
		LoadCurrentMoney();
		mClearTicket = ObscuredPrefs.GetDouble("cur_has_ticket", 0.0);
		lastestReceivedTicket = ObscuredPrefs.GetString("received_ticket", string.Empty);
		LoadSystemState();
		LoadPlayInfo();
		playingInfomation.LoadData();
		playInfo_CoreDungeon.LoadDungeonData();
		destroyMonsterManager.LoadData();
		LoadGlobalSkillInfo();
		LoadSummonedPet();
		todayInfo.LoadTodayData();
		// Starts from the saved day data; Recv replaces it with the server date and phase.
		mGlobalDate = todayInfo.todayDate;
		LoadPlayerHelmetState();
		LoadHero_PremiumEquipLv();
		// batterySafeMode takes whatever resolutionManager.Init returns; SetBatterySafe later
		// replaces it with SetToggle's result.
		batterySafeMode = resolutionManager.Init();
		BurninSafeMode = ObscuredPrefs.GetBool("burnin_safemode");
		EquipBalanceVersion = ObscuredPrefs.GetInt("EquipBalanceVersion");
		LoadMaterialItems();
		isBlackUser = ObscuredPrefs.GetInt("blackListInfo");
		isSpecialPet_1 = ObscuredPrefs.GetBool("isSpecialPet_1");
		isSpecialPet_5 = ObscuredPrefs.GetBool("isSpecialPet_5");
		profileManager.Init();
		LoadMaterialBoxState();
		LoadMaterialBox();
		LoadPackageBoxState();
		buyTimeBuff_1 = ObscuredPrefs.GetBool("buyTimeBuff_1");
		buyTimeBuff_2 = ObscuredPrefs.GetBool("buyTimeBuff_2");
		buyTimeScaleDate = ObscuredPrefs.GetString("buyTimeScaleDate", string.Empty);
		LoadLimitPackageState();
		bAlreadyTakeHiddenCoupon = ObscuredPrefs.GetBool("bAlreadyTakeHiddenCoupon");
		superRebirth.Load();
		dailyQuestManager.Init();
	}

	/// <summary>
	/// Only indices 1 and 5 are recognised. Each sets its flag to true and persists it; other
	/// indices do nothing.
	/// </summary>
	public void SetSpecialPet(int index)
	{
		if (index == 1)
		{
			isSpecialPet_1 = true;
			ObscuredPrefs.SetBool("isSpecialPet_1", isSpecialPet_1);
		}
		else if (index == 5)
		{
			isSpecialPet_5 = true;
			ObscuredPrefs.SetBool("isSpecialPet_5", isSpecialPet_5);
		}
	}

	public void SavePlayerHelmetState()
	{
		for (int i = 0; i < 4; i++)
		{
			ObscuredPrefs.SetBool($"PlayerHelmet_Show_{i}", playerHelmetShow[i]);
		}
	}

	/// <summary>
	/// Missing keys load as true, so helmets show by default.
	/// </summary>
	public void LoadPlayerHelmetState()
	{
		for (int i = 0; i < 4; i++)
		{
			playerHelmetShow[i] = ObscuredPrefs.GetBool($"PlayerHelmet_Show_{i}", defaultValue: true);
		}
	}

	/// <summary>
	/// Persists all four visibility flags after changing one.
	/// </summary>
	public void SetPlayerHelmetState(int jobIndex, bool _bToggle)
	{
		playerHelmetShow[jobIndex] = _bToggle;
		SavePlayerHelmetState();
	}

	/// <summary>
	/// Returns 0 both for a pet that has not been bought and for an index not in the pet table.
	/// </summary>
	public int FindPetLevel(int _index)
	{
		for (int i = 0; i < packetList_Pets.Count; i++)
		{
			if (packetList_Pets[i].index == _index)
			{
				return packetList_Pets[i].level;
			}
		}
		return 0;
	}

	private void LoadPlayInfo()
	{
	}

	/// <summary>
	/// Only raises the best cleared stage, never lowers it. A separate best is tracked for dungeon
	/// version 3. _dungeonIdx is not used.
	/// </summary>
	public void SetClearDungeon(int _dungeonIdx, int _curStage)
	{
		if (_curStage > playInfo_CoreDungeon.lastestClearMainStage)
		{
			playInfo_CoreDungeon.lastestClearMainStage = _curStage;
		}
		if (playInfo_CoreDungeon.DungeonVersion == 3 && _curStage > playInfo_CoreDungeon.lastestClearMainStage_Version3)
		{
			playInfo_CoreDungeon.lastestClearMainStage_Version3 = _curStage;
		}
	}

	/// <summary>
	/// Records the dungeon and stage now being played and saves them. Only dungeon 0 also updates
	/// curMainStage.
	/// </summary>
	public void SetPlayInfo_Dungeon(int _dungeonIdx, int _curStage)
	{
		playInfo_CoreDungeon.currentDungeonIndex = _dungeonIdx;
		playInfo_CoreDungeon.currentDungeonStage = _curStage;
		if (_dungeonIdx == 0)
		{
			playInfo_CoreDungeon.curMainStage = _curStage;
		}
		playInfo_CoreDungeon.SaveDungeonData();
	}

	private void LoadSystemState()
	{
		bSoundOn = ObscuredPrefs.GetBool("bSoundOn", defaultValue: true);
	}

	/// <summary>
	/// Starts or stops the background music to match the toggle, then persists the setting under
	/// bSoundOn.
	/// </summary>
	public void SetSoundOnOff(bool _bOn)
	{
		bSoundOn = _bOn;
		if (_bOn)
		{
			ProgressManager.instance.ResumeBGM();
		}
		else
		{
			ProgressManager.instance.StopBGM();
		}
		ObscuredPrefs.SetBool("bSoundOn", bSoundOn);
	}

	public void CheckTodayDungeonEnterInfo()
	{
		SendGetDate();
	}

	public string GetIconName_PetGlobalSkill(int _index)
	{
		return FindPetData(_index).icon_name_skill;
	}

	/// <summary>
	/// Reads each table by resource name. Monsters, helmets and accessories then run InitData on
	/// every row before anything else uses them.
	/// </summary>
	private void LoadDB()
	{
		dbEquipEnchantStrings = MonoXmlParser.Read<xmlProgressEquipEnchantString>("progressEquipEnchantString");
		dbMonsters = MonoXmlParser.Read<xmlProgressMonsters>("progressMonsters");
		for (int i = 0; i < dbMonsters.Count; i++)
		{
			dbMonsters[i].InitData();
		}
		dbMonsterGroups = MonoXmlParser.Read<xmlProgressMonsterGroups>("progressMonsterGroups");
		dbMonsterGroups_Boss = MonoXmlParser.Read<xmlProgressMonsterGroups>("progressMonsterGroups_boss");
		dbEquipItems_Armor = MonoXmlParser.Read<xmlProgressEquipItems>("progressEquip_Armor");
		dbEquipItems_Sword = MonoXmlParser.Read<xmlProgressEquipItems>("progressEquip_Sword");
		dbEquipItems_Wand = MonoXmlParser.Read<xmlProgressEquipItems>("progressEquip_Wand");
		dbEquipItems_Bow = MonoXmlParser.Read<xmlProgressEquipItems>("progressEquip_Bow");
		dbEquipItems_Acce = MonoXmlParser.Read<xmlProgressEquipItems>("progressEquip_Acce");
		dbEquipItems_Spear = MonoXmlParser.Read<xmlProgressEquipItems>("progressEquip_Spear");
		dbEquipItems_Helmet = MonoXmlParser.Read<xmlProgressEquipItems>("progressEquip_Helmet");
		dbCostumeItems = MonoXmlParser.Read<xmlProgressCostumeItems>("progressCostume");
		dbOfflineDungeons = MonoXmlParser.Read<xmlProgressDungeonData>("progressDungeonOffline");
		dbPetItems = MonoXmlParser.Read<xmlProgressPetData>("progressPets");
		for (int j = 0; j < dbEquipItems_Helmet.Count; j++)
		{
			dbEquipItems_Helmet[j].InitData();
		}
		for (int k = 0; k < dbEquipItems_Acce.Count; k++)
		{
			dbEquipItems_Acce[k].InitData();
		}
		dbShopItems = MonoXmlParser.Read<xmlProgressShopData>("progressShop");
		dbHeroData = MonoXmlParser.Read<xmlProgressHeroData>("progressHeroInfo");
		dbHeroSkills = MonoXmlParser.Read<xmlProgressHeroSkills>("progressHeroSkills");
		dbHeroPassiveSkills = MonoXmlParser.Read<xmlProgressHeroPassiveSkills>("progress_passive_info");
		dbPetSkills = MonoXmlParser.Read<xmlProgressPetSkillData>("progressPetSkills");
		dbAchievements = MonoXmlParser.Read<xmlProgressAchievements>("progress_achievements");
		dbFixedMonsterList = MonoXmlParser.Read<xmlProgressFixedMonsterList>("progress_fixed_monsterlist");
		dbGlobalSkillList = MonoXmlParser.Read<xmlProgressGlobalSkills>("progressGlobalSkills");
		dbBuffIconInfoList = MonoXmlParser.Read<xmlProgressBuffIconInfo>("progress_icon_buff");
		dbDialogNameTable = MonoXmlParser.Read<xmlProgressDialogNameTable>("progressDialogNameTable");
		dbPremiumLvUP_Equip = MonoXmlParser.Read<xmlProgressPremiumLvUP_Equip>("progressPremiumLvUP_Equip");
		dbStoryBooks = MonoXmlParser.Read<xmlProgressStoryBookData>("story_review_info");
		dbMaterial = MonoXmlParser.Read<xmlMaterial>("progress_material_table");
		dbMakeSword = MonoXmlParser.Read<xmlProgressMakeEquipItems>("progress_make_sword");
		dbMakeSpear = MonoXmlParser.Read<xmlProgressMakeEquipItems>("progress_make_spear");
		dbMakeBow = MonoXmlParser.Read<xmlProgressMakeEquipItems>("progress_make_bow");
		dbMakeWand = MonoXmlParser.Read<xmlProgressMakeEquipItems>("progress_make_wand");
		dbMakeArmor = MonoXmlParser.Read<xmlProgressMakeEquipItems>("progress_make_armor");
		dbServerString = MonoXmlParser.Read<xmlServerString>("progress_serverstring");
		dbCutinText = MonoXmlParser.Read<xmlProgressCutinText>("progress_skill_cutin_text");
	}

	/// <summary>
	/// Returns the desc of the first row with a matching index, or an empty string if none matches.
	/// </summary>
	public string GetStringCutIn(int _index)
	{
		for (int i = 0; i < dbCutinText.Count; i++)
		{
			if (dbCutinText[i].index == _index)
			{
				return dbCutinText[i].desc;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Unlike GetStringCutIn, this returns null when no row matches.
	/// </summary>
	public string GetServerString(int index)
	{
		for (int i = 0; i < dbServerString.Count; i++)
		{
			if (dbServerString[i].index == index)
			{
				return dbServerString[i].desc;
			}
		}
		return null;
	}

	public void SaveSystemBalanceVersion()
	{
		ObscuredPrefs.SetInt("EquipBalanceVersion", EquipBalanceVersion);
	}

	/// <summary>
	/// Adds levels with no cap and saves only the level key for that hero.
	/// </summary>
	public void LevelUpHero(int playerID, int upperLevel = 1)
	{
		packetHeroList[playerID].level += upperLevel;
		SaveHeroLevel(playerID);
	}

	/// <summary>
	/// Rebuilds the base status, recomputes realtime stats, then sets curHP to the resulting
	/// finalHP, so the hero restarts at full health.
	/// </summary>
	public void ResetHeroStatus(int playerID)
	{
		packetHeroList[playerID].InitAllStatus(true);
		packetHeroList[playerID].RefreshRealtime();
		packetHeroList[playerID].curHP = packetHeroList[playerID].finalHP;
	}

	public ProgressHeroPacket GetHeroInfo(int playerID)
	{
		return packetHeroList[playerID];
	}

	/// <summary>
	/// Adds upperLevel to the weapon with this index, capped at 7. Past the cap, the level is
	/// clamped to 7 and false is returned before saving or refreshing; for example, 6 + 2 becomes 7
	/// and returns false. A weapon not found also returns false. Success refreshes stats, saves the
	/// level and recomputes tap attack.
	/// </summary>
	public bool LevelUpHeroWeapon(int playerID, int index, int upperLevel = 1)
	{
		for (int i = 0; i < packetHeroList[playerID].weaponList.Count; i++)
		{
			if (packetHeroList[playerID].weaponList[i].index == index)
			{
				packetHeroList[playerID].weaponList[i].level += upperLevel;
				if (packetHeroList[playerID].weaponList[i].level > 7)
				{
					packetHeroList[playerID].weaponList[i].level = 7;
					return false;
				}
				packetHeroList[playerID].RefreshRealtime();
				SaveHeroWeaponLevel(playerID, i);
				ProgressManager.instance.CalculateTapAttack();
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Same cap and flow as LevelUpHeroWeapon, without the tap attack recalculation.
	/// </summary>
	public bool LevelUpHeroArmor(int playerID, int index, int upperLevel = 1)
	{
		for (int i = 0; i < packetHeroList[playerID].armorList.Count; i++)
		{
			if (packetHeroList[playerID].armorList[i].index == index)
			{
				packetHeroList[playerID].armorList[i].level += upperLevel;
				if (packetHeroList[playerID].armorList[i].level > 7)
				{
					packetHeroList[playerID].armorList[i].level = 7;
					return false;
				}
				packetHeroList[playerID].RefreshRealtime();
				SaveHeroArmorLevel(playerID, i);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Sets equipWeapon in memory only. EquipWeapoon sets newEquipWeapon and persists it, and
	/// LoadHero reads each from its own key.
	/// </summary>
	public void SetHeroEquipWeapon(int playerID, int index)
	{
		packetHeroList[playerID].equipWeapon = index;
		packetHeroList[playerID].RefreshRealtime();
	}

	public void EquipWeapoon(int playerID, int index)
	{
		packetHeroList[playerID].newEquipWeapon = index;
		SaveHeroEquipWeapon(playerID);
		packetHeroList[playerID].RefreshRealtime();
	}

	public void SetHeroEquipArmor(int playerID, int index)
	{
		packetHeroList[playerID].equipArmor = index;
		packetHeroList[playerID].RefreshRealtime();
	}

	public void EquipArmor(int playerID, int index)
	{
		packetHeroList[playerID].newEquipArmor = index;
		SaveHeroEquipArmor(playerID);
		packetHeroList[playerID].RefreshRealtime();
	}

	public void SetHeroEquipHelmet(int playerID, int index)
	{
		packetHeroList[playerID].equipHelmet = index;
		SaveHeroEquipHelmet(playerID);
		packetHeroList[playerID].RefreshRealtime();
	}

	public void SetHeroEquipAcc(int playerID, int index)
	{
		packetHeroList[playerID].equipAcc = index;
		SaveHeroEquipAcc(playerID);
		packetHeroList[playerID].RefreshRealtime();
	}

	/// <summary>
	/// Armor goes through the armor check; any other type is treated as a weapon. The item is made
	/// only when the hero's check passes, and false means nothing changed.
	/// </summary>
	public bool MakeEquipment(int player, ProgressEquipType type, int index)
	{
		if (type == ProgressEquipType.Armor)
		{
			if (packetHeroList[player].CheckMakeArmor(index))
			{
				packetHeroList[player].MakeArmor(index);
				return true;
			}
		}
		else if (packetHeroList[player].CheckMakeWeapon(index))
		{
			packetHeroList[player].MakeWeapon(index);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Save keys follow the pattern player{id}_..., which LoadHero reads back with the same names.
	/// </summary>
	private void SaveHeroLevel(int playerID)
	{
		ObscuredPrefs.SetInt($"player{playerID}_level", packetHeroList[playerID].level);
	}

	private void SaveHeroHasMedal(int playerID)
	{
		ObscuredPrefs.SetInt($"player{playerID}_hasMedal", packetHeroList[playerID].hasCountBadge);
	}

	private void SaveHeroWeaponLevel(int playerID, int i)
	{
		ObscuredPrefs.SetInt($"player{playerID}_weapon{packetHeroList[playerID].weaponList[i].index}_level", packetHeroList[playerID].weaponList[i].level);
	}

	private void SaveHeroArmorLevel(int playerID, int i)
	{
		ObscuredPrefs.SetInt($"player{playerID}_armor{packetHeroList[playerID].armorList[i].index}_level", packetHeroList[playerID].armorList[i].level);
	}

	private void SaveHeroCostume(int playerID, int i)
	{
		ObscuredPrefs.SetBool($"has_costume{packetHeroList[playerID].hasCostumeList[i].index}", packetHeroList[playerID].hasCostumeList[i].hasCostume);
	}

	/// <summary>
	/// The key uses the skill's sub_index, not its table index, matching how LoadHero reads passive
	/// levels.
	/// </summary>
	private void SaveHeroPassive(int playerID, int i)
	{
		xmlProgressHeroPassiveSkills passiveSkill = FindPassiveSKill(packetHeroList[playerID].passiveLevel[i].index);
		ObscuredPrefs.SetInt($"player{playerID}_passiveSkill{passiveSkill.sub_index}", packetHeroList[playerID].passiveLevel[i].level);
	}

	private void SaveHeroEquipWeapon(int playerID)
	{
		ObscuredPrefs.SetInt($"player{playerID}_newEquipWeapon", packetHeroList[playerID].newEquipWeapon);
	}

	private void SaveHeroEquipArmor(int playerID)
	{
		ObscuredPrefs.SetInt($"player{playerID}_newEquipArmor", packetHeroList[playerID].newEquipArmor);
	}

	private void SaveHeroEquipHelmet(int playerID)
	{
		ObscuredPrefs.SetInt($"player{playerID}_equipHelmet", packetHeroList[playerID].equipHelmet);
	}

	private void SaveHeroEquipAcc(int playerID)
	{
		ObscuredPrefs.SetInt($"player{playerID}_equipAcc", packetHeroList[playerID].equipAcc);
	}

	private void SaveHeroEquipCostume(int playerID)
	{
		ObscuredPrefs.SetInt($"player{playerID}_equipedCostumeID", packetHeroList[playerID].equipedCostumeID);
	}

	/// <summary>
	/// Writes every saved hero field for all four heroes, including weapon and armor levels, made
	/// items, costumes, passives, revive cooldown and badge count.
	/// </summary>
	public void SaveHero()
	{
		for (int i = 0; i < 4; i++)
		{
			ProgressHeroPacket progressHeroPacket = packetHeroList[i];
			SaveHeroLevel(i);
			SaveHeroHasMedal(i);
			SaveHeroEquipWeapon(i);
			SaveHeroEquipArmor(i);
			SaveHeroEquipHelmet(i);
			SaveHeroEquipAcc(i);
			for (int j = 0; j < progressHeroPacket.weaponList.Count; j++)
			{
				SaveHeroWeaponLevel(i, j);
			}
			SaveMakeWeapon(i);
			for (int k = 0; k < progressHeroPacket.armorList.Count; k++)
			{
				SaveHeroArmorLevel(i, k);
			}
			SaveMakeArmor(i);
			for (int l = 0; l < progressHeroPacket.hasCostumeList.Count; l++)
			{
				SaveHeroCostume(i, l);
			}
			for (int m = 0; m < progressHeroPacket.passiveLevel.Count; m++)
			{
				SaveHeroPassive(i, m);
			}
			ObscuredPrefs.SetFloat($"hero_revive_cooltime_{i}", progressHeroPacket.remainAutoReviveCooltime);
			ObscuredPrefs.SetInt($"player{i}_hasCountBadge", progressHeroPacket.hasCountBadge);
		}
	}

	/// <summary>
	/// Saves a single hero with the same keys as the all-heroes overload, except that it does not
	/// write the _hasCountBadge key.
	/// </summary>
	public void SaveHero(int job)
	{
		ProgressHeroPacket progressHeroPacket = packetHeroList[job];
		SaveHeroLevel(job);
		SaveHeroHasMedal(job);
		SaveHeroEquipWeapon(job);
		SaveHeroEquipArmor(job);
		SaveHeroEquipHelmet(job);
		SaveHeroEquipAcc(job);
		for (int i = 0; i < progressHeroPacket.weaponList.Count; i++)
		{
			SaveHeroWeaponLevel(job, i);
		}
		SaveMakeWeapon(job);
		for (int j = 0; j < progressHeroPacket.armorList.Count; j++)
		{
			SaveHeroArmorLevel(job, j);
		}
		SaveMakeArmor(job);
		for (int k = 0; k < progressHeroPacket.hasCostumeList.Count; k++)
		{
			SaveHeroCostume(job, k);
		}
		for (int l = 0; l < progressHeroPacket.passiveLevel.Count; l++)
		{
			SaveHeroPassive(job, l);
		}
		ObscuredPrefs.SetFloat($"hero_revive_cooltime_{job}", progressHeroPacket.remainAutoReviveCooltime);
	}

	/// <summary>
	/// Writes every material count, not only the one that changed.
	/// </summary>
	public void SaveMaterial()
	{
		for (int i = 0; i < packet_MaterialItems.Count; i++)
		{
			ObscuredPrefs.SetInt($"material{packet_MaterialItems[i].index}_count", packet_MaterialItems[i].count);
		}
	}

	/// <summary>
	/// Writes the list size and then one index key per slot. LoadHero reads exactly that many slots
	/// back, so any extra old slot keys are ignored.
	/// </summary>
	public void SaveMakeWeapon(int player)
	{
		ObscuredPrefs.SetInt($"player{player}_make_weapon_count", packetHeroList[player].makeWeaponList.Count);
		for (int i = 0; i < packetHeroList[player].makeWeaponList.Count; i++)
		{
			ObscuredPrefs.SetInt($"player{player}_make_weapon{i}_index", packetHeroList[player].makeWeaponList[i].index);
		}
	}

	public void SaveMakeArmor(int player)
	{
		ObscuredPrefs.SetInt($"player{player}_make_armor_count", packetHeroList[player].makeArmorList.Count);
		for (int i = 0; i < packetHeroList[player].makeArmorList.Count; i++)
		{
			ObscuredPrefs.SetInt($"player{player}_make_armor{i}_index", packetHeroList[player].makeArmorList[i].index);
		}
	}

	public ProgressHeroPacket FindHeroState(ProgressPlayerJob _job)
	{
		return packetHeroList[(int)_job];
	}

	public xmlProgressEquipEnchantString FindEquipEnchantString(int _index)
	{
		for (int i = 0; i < dbEquipEnchantStrings.Count; i++)
		{
			if (dbEquipEnchantStrings[i].index == _index)
			{
				return dbEquipEnchantStrings[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Marks every matching costume of that hero as owned and saves it. It then reprocesses costume
	/// enchants for all four heroes and refreshes the Magician character's skill cooldowns.
	/// </summary>
	public void BuyCostume(int player, int index)
	{
		for (int i = 0; i < packetHeroList[player].hasCostumeList.Count; i++)
		{
			if (packetHeroList[player].hasCostumeList[i].index == index)
			{
				packetHeroList[player].hasCostumeList[i].hasCostume = true;
				SaveHeroCostume(player, i);
			}
		}
		for (int j = 0; j < 4; j++)
		{
			packetHeroList[j].ProcessCostumeEnchant();
		}
		ProgressManager.instance.playerCharacters[(int)ProgressPlayerJob.Magician].RefreshSkillCooltime_Magician();
	}

	/// <summary>
	/// The owning hero comes from the skill row's character field. Only the first matching passive
	/// entry is raised and saved.
	/// </summary>
	public void LevelUpPassive(int index, int updateLevel = 1)
	{
		xmlProgressHeroPassiveSkills passiveSkill = FindPassiveSKill(index);
		int character = passiveSkill.character;
		for (int i = 0; i < packetHeroList[character].passiveLevel.Count; i++)
		{
			if (packetHeroList[character].passiveLevel[i].index == index)
			{
				packetHeroList[character].passiveLevel[i].level += updateLevel;
				SaveHeroPassive(character, i);
				break;
			}
		}
	}

	/// <summary>
	/// Costume enchants are processed for all four heroes before any realtime refresh runs. Only
	/// the changed hero's costume id is then saved.
	/// </summary>
	public void SetHeroCostume(int player, int index)
	{
		packetHeroList[player].equipedCostumeID = index;
		for (int i = 0; i < 4; i++)
		{
			packetHeroList[i].ProcessCostumeEnchant();
		}
		for (int j = 0; j < 4; j++)
		{
			packetHeroList[j].RefreshRealtime();
		}
		SaveHeroEquipCostume(player);
	}

	/// <summary>
	/// Each part is floored, then the ooparts bonus is recomputed as the remainder, so the three
	/// add up to the total. For example: gained 100, first 10.7, extra 5.2, ratio 1.5 gives total
	/// floor(115.9*1.5 = 173.85) = 173, first 10 and ooparts 173-10-100 = 63.
	/// </summary>
	public void PreviewAcendingData()
	{
		int curMainStage = instance.playInfo_CoreDungeon.curMainStage;
		previewGainedBonusCube_First = oopartsManager.GetBonusCube_FirstClear(curMainStage, isAceding: false);
		previewGainedBonusCube_Ooparts = oopartsManager.GetBonusCube_ExtraStage(curMainStage);
		previewGainedTotalCube = (mGainedCube + previewGainedBonusCube_First + previewGainedBonusCube_Ooparts) * oopartsManager.GetRatioGainCube();
		previewGainedBonusCube_First = Math.Floor(previewGainedBonusCube_First);
		previewGainedBonusCube_Ooparts = Math.Floor(previewGainedBonusCube_Ooparts);
		previewGainedTotalCube = Math.Floor(previewGainedTotalCube);
		previewGainedBonusCube_Ooparts = previewGainedTotalCube - previewGainedBonusCube_First - mGainedCube;
	}

	/// <summary>
	/// These reset methods only write zero or false to prefs; the in-memory records keep their
	/// values until the next load.
	/// </summary>
	public void ResetOpartsData()
	{
		for (int i = 0; i < oopartsManager.dbOpartsItems.Count; i++)
		{
			ObscuredPrefs.SetInt($"oparts{oopartsManager.dbOpartsItems[i].index}_level", 0);
		}
	}

	public void ResetPetData()
	{
		for (int i = 0; i < dbPetItems.Count; i++)
		{
			ObscuredPrefs.SetInt($"pet{dbPetItems[i].index}_level", 0);
		}
	}

	public void ResetCostumeData()
	{
		for (int i = 0; i < dbCostumeItems.Count; i++)
		{
			ObscuredPrefs.SetBool($"has_costume{dbCostumeItems[i].index}", false);
		}
	}

	/// <summary>
	/// Converts the run into owned cubes and resets the run. Cubes start as floor((gained +
	/// first-clear bonus + extra-stage bonus) * ratio); for example, floor((1000+200+50)*1.2) =
	/// 1500.
	/// </summary>
	public void AcendingData(int _curStage, bool isAcedingUsedCrystal)
	{
		double cube = mGainedCube;
		double bonusCube_FirstClear = oopartsManager.GetBonusCube_FirstClear(_curStage, isAceding: true);
		double bonusCube_ExtraStage = oopartsManager.GetBonusCube_ExtraStage(_curStage);
		cube += bonusCube_FirstClear;
		cube += bonusCube_ExtraStage;
		cube = Math.Floor(cube * oopartsManager.GetRatioGainCube());
		// On a super rebirth, cubes are multiplied by 2.5. The kept gold percent is 50 plus 0.5
		// per level of ooparts 15, so level 20 keeps 60% without crystals. Nyanco is also granted,
		// 20 or 40 with crystals.
		if (superRebirth.isSuperRebirth)
		{
			cube *= 2.5;
			double keepGoldPercent = 50.0;
			int level_Ooparts = instance.oopartsManager.GetLevel_Ooparts(15);
			keepGoldPercent += level_Ooparts * 0.5;
			if (isAcedingUsedCrystal)
			{
				mCurHasGold *= keepGoldPercent / 50.0;
				ChangeNyanco(40.0);
			}
			else
			{
				mCurHasGold *= keepGoldPercent / 100.0;
				ChangeNyanco(20.0);
			}
			dailyQuestManager.AddCountSpecialRevive();
			superRebirth.SuperRebirth();
		}
		else
		{
			// An ordinary rebirth zeroes gold, then grants the ascending gold through ChangeGold,
			// which also refreshes the UI.
			mCurHasGold = 0.0;
			ChangeGold(oopartsManager.GetAcendingGold());
			superRebirth.Rebirth();
		}
		// The crystal doubling comes after the super rebirth multiplier, so 1500 becomes 3750 and
		// then 7500.
		if (isAcedingUsedCrystal)
		{
			cube *= 2.0;
		}
		mCurHasCube += cube;
		// The owned total is rounded up after adding, and the daily quest counts the truncated
		// cube amount.
		mCurHasCube = Math.Ceiling(mCurHasCube);
		dailyQuestManager.AddCountTakeCube((int)cube);
		mGainedCube = 0.0;
		SaveCurrentMoney();
		ProgressManager.instance.SetUI_Cube(mCurHasCube);
		playInfo_CoreDungeon.currentDungeonIndex = 0;
		playInfo_CoreDungeon.currentDungeonStage = 1;
		playInfo_CoreDungeon.curMainStage = 1;
		// Dungeon progress restarts at stage 1. Data older than version 2 also resets both
		// best-stage records, and version 2 resets only the version 3 record; both end at version
		// 3.
		if (playInfo_CoreDungeon.DungeonVersion < 2)
		{
			playInfo_CoreDungeon.lastestClearMainStage = 1;
			playInfo_CoreDungeon.lastestClearMainStage_Version3 = 1;
			playInfo_CoreDungeon.curMainStage = 1;
			playInfo_CoreDungeon.DungeonVersion = 3;
		}
		else if (playInfo_CoreDungeon.DungeonVersion == 2)
		{
			playInfo_CoreDungeon.DungeonVersion = 3;
			playInfo_CoreDungeon.lastestClearMainStage_Version3 = 1;
		}
		playInfo_CoreDungeon.SaveDungeonData();
		playingInfomation.countAcending++;
		playingInfomation.gainCube_total += cube;
		playingInfomation.thisAcendingPlayTime = 0.0;
		playingInfomation.SaveData();
		// The achievement is incremented on every ascend once lifetime cubes reach 10,000,000.
		if (playingInfomation.gainCube_total >= 10000000.0)
		{
			UM_GameServiceManager.Instance.IncrementAchievement("achievev_cube1", 100f);
		}
		// Resets each hero's run state and its character's accessory power step, then resets
		// rewards and saves ooparts data before flushing.
		for (int i = 0; i < 4; i++)
		{
			packetHeroList[i].Acending();
			ProgressManager.instance.playerCharacters[i].AcceEquipPowerStep = 1;
		}
		ProgressManager.instance.ResetRewards();
		oopartsManager.SaveOopartsData();
		ObscuredPrefs.Save();
	}

	/// <summary>
	/// Builds the four hero records from the tables and saved keys. Equipment and passive lists
	/// follow table order, so table rows with no saved key get defaults.
	/// </summary>
	private void LoadHero()
	{
		for (int i = 0; i < 4; i++)
		{
			ProgressHeroPacket progressHeroPacket = new ProgressHeroPacket();
			progressHeroPacket.job = i;
			progressHeroPacket.level = ObscuredPrefs.GetInt($"player{i}_level", 1);
			progressHeroPacket.hasMedal = ObscuredPrefs.GetInt($"player{i}_hasMedal", 1);
			progressHeroPacket.equipWeapon = ObscuredPrefs.GetInt($"player{i}_equipWeapon", 1);
			progressHeroPacket.equipArmor = ObscuredPrefs.GetInt($"player{i}_equipArmor", 1);
			progressHeroPacket.newEquipWeapon = ObscuredPrefs.GetInt($"player{i}_newEquipWeapon", 1);
			progressHeroPacket.newEquipArmor = ObscuredPrefs.GetInt($"player{i}_newEquipArmor", 1);
			progressHeroPacket.equipHelmet = ObscuredPrefs.GetInt($"player{i}_equipHelmet");
			progressHeroPacket.equipAcc = ObscuredPrefs.GetInt($"player{i}_equipAcc");
			progressHeroPacket.remainAutoReviveCooltime = ObscuredPrefs.GetFloat("hero_revive_cooltime_" + i, 0f);
			progressHeroPacket.hasCountBadge = ObscuredPrefs.GetInt($"player{i}_hasCountBadge", 0);
			progressHeroPacket.weaponList = new List<ProgressEquipItemPacket>();
			progressHeroPacket.armorList = new List<ProgressEquipItemPacket>();
			progressHeroPacket.makeWeaponList = new List<ProgressMakeItemPacket>();
			progressHeroPacket.makeArmorList = new List<ProgressMakeItemPacket>();
			progressHeroPacket.hasCostumeList = new List<ProgressCostumePacket>();
			progressHeroPacket.passiveLevel = new List<ProgressPassivePacket>();
			// Job 0 uses swords, 1 spears, 2 bows and 3 wands; every hero also gets the full armor
			// list below.
			int count = 0;
			if (i == 0)
			{
				count = dbEquipItems_Sword.Count;
			}
			else if (i == 1)
			{
				count = dbEquipItems_Spear.Count;
			}
			else if (i == 2)
			{
				count = dbEquipItems_Bow.Count;
			}
			else if (i == 3)
			{
				count = dbEquipItems_Wand.Count;
			}
			for (int j = 0; j < count; j++)
			{
				ProgressEquipItemPacket progressEquipItemPacket = new ProgressEquipItemPacket();
				if (i == 0)
				{
					progressEquipItemPacket.index = dbEquipItems_Sword[j].index;
				}
				else if (i == 1)
				{
					progressEquipItemPacket.index = dbEquipItems_Spear[j].index;
				}
				else if (i == 2)
				{
					progressEquipItemPacket.index = dbEquipItems_Bow[j].index;
				}
				else if (i == 3)
				{
					progressEquipItemPacket.index = dbEquipItems_Wand[j].index;
				}
				// Only the first table item defaults to level 1, so each hero starts owning one
				// weapon; the others default to 0.
				if (j == 0)
				{
					progressEquipItemPacket.level = ObscuredPrefs.GetInt($"player{i}_weapon{progressEquipItemPacket.index}_level", 1);
				}
				else
				{
					progressEquipItemPacket.level = ObscuredPrefs.GetInt($"player{i}_weapon{progressEquipItemPacket.index}_level");
				}
				progressHeroPacket.weaponList.Add(progressEquipItemPacket);
			}
			// Made items are read back from the saved count and slots. Duplicate indices are
			// dropped, so the list holds each index at most once.
			count = ObscuredPrefs.GetInt($"player{i}_make_weapon_count");
			for (int k = 0; k < count; k++)
			{
				ProgressMakeItemPacket progressMakeItemPacket = new ProgressMakeItemPacket();
				progressMakeItemPacket.index = ObscuredPrefs.GetInt($"player{i}_make_weapon{k}_index");
				bool bAlreadyMade = false;
				for (int l = 0; l < progressHeroPacket.makeWeaponList.Count; l++)
				{
					if (progressHeroPacket.makeWeaponList[l].index == progressMakeItemPacket.index)
					{
						bAlreadyMade = true;
					}
				}
				if (!bAlreadyMade)
				{
					progressHeroPacket.makeWeaponList.Add(progressMakeItemPacket);
				}
			}
			count = dbEquipItems_Armor.Count;
			for (int m = 0; m < count; m++)
			{
				ProgressEquipItemPacket progressEquipItemPacket = new ProgressEquipItemPacket();
				progressEquipItemPacket.index = dbEquipItems_Armor[m].index;
				if (m == 0)
				{
					progressEquipItemPacket.level = ObscuredPrefs.GetInt($"player{i}_armor{progressEquipItemPacket.index}_level", 1);
				}
				else
				{
					progressEquipItemPacket.level = ObscuredPrefs.GetInt($"player{i}_armor{progressEquipItemPacket.index}_level");
				}
				progressHeroPacket.armorList.Add(progressEquipItemPacket);
			}
			count = ObscuredPrefs.GetInt($"player{i}_make_armor_count");
			for (int n = 0; n < count; n++)
			{
				ProgressMakeItemPacket progressMakeItemPacket = new ProgressMakeItemPacket();
				progressMakeItemPacket.index = ObscuredPrefs.GetInt($"player{i}_make_armor{n}_index");
				bool bAlreadyMade = false;
				for (int l = 0; l < progressHeroPacket.makeArmorList.Count; l++)
				{
					if (progressHeroPacket.makeArmorList[l].index == progressMakeItemPacket.index)
					{
						bAlreadyMade = true;
					}
				}
				if (!bAlreadyMade)
				{
					progressHeroPacket.makeArmorList.Add(progressMakeItemPacket);
				}
			}
			progressHeroPacket.equipedCostumeID = ObscuredPrefs.GetInt($"player{i}_equipedCostumeID", 0);
			// Each hero's passive entries follow the rows whose character equals the job, with
			// levels keyed by sub_index and defaulting to 0.
			List<xmlProgressHeroPassiveSkills> passiveSkills = FindPassiveSkillByCharacter(i);
			for (int j = 0; j < passiveSkills.Count; j++)
			{
				ProgressPassivePacket progressPassivePacket = new ProgressPassivePacket();
				progressPassivePacket.index = passiveSkills[j].index;
				progressPassivePacket.level = ObscuredPrefs.GetInt($"player{i}_passiveSkill{passiveSkills[j].sub_index}", 0);
				progressHeroPacket.passiveLevel.Add(progressPassivePacket);
			}
			packetHeroList.Add(progressHeroPacket);
		}
		// Costumes are attached after all four heroes exist, because this indexes packetHeroList
		// by job_type. Rows whose job_type is outside 0..3 are skipped.
		for (int i = 0; i < dbCostumeItems.Count; i++)
		{
			ProgressCostumePacket progressCostumePacket = new ProgressCostumePacket();
			progressCostumePacket.index = dbCostumeItems[i].index;
			progressCostumePacket.hasCostume = ObscuredPrefs.GetBool($"has_costume{progressCostumePacket.index}");
			if (dbCostumeItems[i].job_type >= 0 && dbCostumeItems[i].job_type < 4)
			{
				packetHeroList[dbCostumeItems[i].job_type].hasCostumeList.Add(progressCostumePacket);
			}
		}
	}

	/// <summary>
	/// Returns the total across all helmet kinds, not the number of distinct kinds.
	/// </summary>
	public int GetCountHasHelmet()
	{
		int count = 0;
		for (int i = 0; i < packetInventoryHelmet.Count; i++)
		{
			count += packetInventoryHelmet[i].count;
		}
		return count;
	}

	public int GetCountHasAcce()
	{
		int count = 0;
		for (int i = 0; i < packetInventoryAcc.Count; i++)
		{
			count += packetInventoryAcc[i].count;
		}
		return count;
	}

	/// <summary>
	/// Adds one to the first matching helmet and saves only that count; an unknown index does
	/// nothing.
	/// </summary>
	public void BuyHelmet(int index)
	{
		for (int i = 0; i < packetInventoryHelmet.Count; i++)
		{
			if (packetInventoryHelmet[i].index == index)
			{
				packetInventoryHelmet[i].count++;
				SaveHelmetCount(i);
				break;
			}
		}
	}

	public void BuyAcce(int index)
	{
		for (int i = 0; i < packetInventoryAcc.Count; i++)
		{
			if (packetInventoryAcc[i].index == index)
			{
				packetInventoryAcc[i].count++;
				SaveAccCount(i);
				break;
			}
		}
	}

	private void SaveHelmetCount(int i)
	{
		ObscuredPrefs.SetInt($"inv_helmet{packetInventoryHelmet[i].index}_count", packetInventoryHelmet[i].count);
	}

	private void SaveAccCount(int i)
	{
		ObscuredPrefs.SetInt($"inv_accessories{packetInventoryAcc[i].index}_count", packetInventoryAcc[i].count);
	}

	/// <summary>
	/// Uses the same keys as SaveHelmetCount and SaveAccCount, and rewrites all counts.
	/// </summary>
	public void SaveInventory()
	{
		for (int i = 0; i < packetInventoryHelmet.Count; i++)
		{
			ObscuredPrefs.SetInt($"inv_helmet{packetInventoryHelmet[i].index}_count", packetInventoryHelmet[i].count);
		}
		for (int j = 0; j < packetInventoryAcc.Count; j++)
		{
			ObscuredPrefs.SetInt($"inv_accessories{packetInventoryAcc[j].index}_count", packetInventoryAcc[j].count);
		}
	}

	public void LoadInventory()
	{
		for (int i = 0; i < dbEquipItems_Helmet.Count; i++)
		{
			ProgressInvItemPacket progressInvItemPacket = new ProgressInvItemPacket();
			progressInvItemPacket.index = dbEquipItems_Helmet[i].index;
			progressInvItemPacket.count = ObscuredPrefs.GetInt($"inv_helmet{progressInvItemPacket.index}_count");
			packetInventoryHelmet.Add(progressInvItemPacket);
		}
		for (int j = 0; j < dbEquipItems_Acce.Count; j++)
		{
			ProgressInvItemPacket progressInvItemPacket = new ProgressInvItemPacket();
			progressInvItemPacket.index = dbEquipItems_Acce[j].index;
			progressInvItemPacket.count = ObscuredPrefs.GetInt($"inv_accessories{progressInvItemPacket.index}_count");
			packetInventoryAcc.Add(progressInvItemPacket);
		}
	}

	public void BuyOparts(int index)
	{
	}

	public void UpgradeOparts(int index, int level)
	{
	}

	/// <summary>
	/// A first purchase and a repeat both raise the level by one. The pet is saved immediately, and
	/// if no pet is summoned yet, it becomes the summoned pet.
	/// </summary>
	public void BuyPet(int index)
	{
		ProgressPetPacket progressPetPacket = packetPet.Find((ProgressPetPacket pet) => pet.index == index);
		if (progressPetPacket != null)
		{
			if (progressPetPacket.level == 0)
			{
				progressPetPacket.level = 1;
			}
			else
			{
				progressPetPacket.level++;
			}
			SavePet(progressPetPacket);
			if (g_summonPetIndex == -1)
			{
				g_summonPetIndex = index;
			}
		}
	}

	/// <summary>
	/// Does nothing for an index missing from packetPet.
	/// </summary>
	public void LevelUpPet(int index, int level = 1)
	{
		ProgressPetPacket progressPetPacket = packetPet.Find((ProgressPetPacket pet) => pet.index == index);
		if (progressPetPacket != null)
		{
			progressPetPacket.level += level;
			SavePet(progressPetPacket);
		}
	}

	/// <summary>
	/// Changes the in-memory index only; SaveSummonedPet writes it to prefs.
	/// </summary>
	public void SummonnigPet(int index)
	{
		summonPetIndex = index;
	}

	private void SavePet(ProgressPetPacket pet)
	{
		ObscuredPrefs.SetInt($"pet{pet.index}_level", pet.level);
		ObscuredPrefs.Save();
	}

	private void LoadPet()
	{
		for (int i = 0; i < dbPetItems.Count; i++)
		{
			ProgressPetPacket progressPetPacket = new ProgressPetPacket();
			progressPetPacket.index = dbPetItems[i].index;
			progressPetPacket.level = ObscuredPrefs.GetInt($"pet{progressPetPacket.index}_level");
			packetPet.Add(progressPetPacket);
		}
	}

	public void SetRemoveAds(bool is_remove_ads)
	{
		packetShop.is_remove_ads = is_remove_ads;
		ObscuredPrefs.SetBool("is_remove_ads", packetShop.is_remove_ads);
	}

	/// <summary>
	/// Array lengths come from ProgressShopPacket. Each slot reads its own key, and missing keys
	/// give false or 0.
	/// </summary>
	public void LoadShop()
	{
		packetShop.is_remove_ads = ObscuredPrefs.GetBool("is_remove_ads");
		for (int i = 0; i < packetShop.onlyOne.Length; i++)
		{
			packetShop.onlyOne[i] = ObscuredPrefs.GetBool($"is_only_one_{i}");
		}
		for (int j = 0; j < packetShop.curHasItem.Length; j++)
		{
			packetShop.curHasItem[j] = ObscuredPrefs.GetInt("cur_has_consume_item_" + j);
		}
	}

	public void SavePackageItem()
	{
		for (int i = 0; i < packetShop.onlyOne.Length; i++)
		{
			ObscuredPrefs.SetBool($"is_only_one_{i}", packetShop.onlyOne[i]);
		}
	}

	public void SaveShopItem()
	{
		for (int i = 0; i < packetShop.curHasItem.Length; i++)
		{
			ObscuredPrefs.SetInt($"cur_has_consume_item_{i}", packetShop.curHasItem[i]);
		}
	}

	/// <summary>
	/// Reads and writes prefs on every access, with no cached field.
	/// </summary>
	public bool showPrologue
	{
		get
		{
			return ObscuredPrefs.GetBool("show_prologue");
		}
		set
		{
			ObscuredPrefs.SetBool("show_prologue", value);
		}
	}

	/// <summary>
	/// Defaults to true until a reward sets it to false.
	/// </summary>
	public bool canRewardCats
	{
		get
		{
			return ObscuredPrefs.GetBool("canRewardCats", defaultValue: true);
		}
		set
		{
			ObscuredPrefs.SetBool("canRewardCats", value);
		}
	}

	/// <summary>
	/// Grants 100 cash once by clearing canRewardCats, shows a toast and closes the open popup.
	/// </summary>
	public void RecvCash()
	{
		ChangeCash(100.0);
		canRewardCats = false;
		ProgressManager.instance.ShowToastMessage("보상으로 크리스탈 100개 받으셨습니다.", 0);
		ProgressPopupManager.instance.ClosePopup();
	}

	/// <summary>
	/// List.Find returns null when no row matches, and so do the lookups below that use it.
	/// </summary>
	public xmlProgressMonsterGroups GetMonsterGroupInfo(int _index)
	{
		return dbMonsterGroups.Find((xmlProgressMonsterGroups db) => db.groupID == _index);
	}

	public xmlProgressMonsterGroups GetMonsterGroupInfoBoss(int _index)
	{
		return dbMonsterGroups_Boss.Find((xmlProgressMonsterGroups db) => db.groupID == _index);
	}

	public xmlProgressEquipItems FindEquipItemInfo_Armor(int _index)
	{
		return dbEquipItems_Armor.Find((xmlProgressEquipItems db) => db.index == _index);
	}

	public xmlProgressEquipItems FindEquipItemInfo_Sword(int _index)
	{
		return dbEquipItems_Sword.Find((xmlProgressEquipItems db) => db.index == _index);
	}

	public xmlProgressEquipItems FindEquipItemInfo_Spear(int _index)
	{
		return dbEquipItems_Spear.Find((xmlProgressEquipItems db) => db.index == _index);
	}

	public xmlProgressEquipItems FindEquipItemInfo_Bow(int _index)
	{
		return dbEquipItems_Bow.Find((xmlProgressEquipItems db) => db.index == _index);
	}

	public xmlProgressEquipItems FindEquipItemInfo_Wand(int _index)
	{
		return dbEquipItems_Wand.Find((xmlProgressEquipItems db) => db.index == _index);
	}

	public xmlProgressEquipItems FindEquipItemInfo_Helmet(int _index)
	{
		return dbEquipItems_Helmet.Find((xmlProgressEquipItems db) => db.index == _index);
	}

	public xmlProgressEquipItems FindEquipItemInfo_Acce(int _index)
	{
		return dbEquipItems_Acce.Find((xmlProgressEquipItems db) => db.index == _index);
	}

	/// <summary>
	/// Indexes directly, so playerID must be 0..3.
	/// </summary>
	public ProgressHeroPacket FindHeroPacket(int playerID)
	{
		return packetHeroList[playerID];
	}

	public ProgressEquipItemPacket FindHeroWeaponPacket(int playerID, int index)
	{
		return packetHeroList[playerID].weaponList.Find((ProgressEquipItemPacket db) => db.index == index);
	}

	public ProgressEquipItemPacket FindHeroArmorPacket(int playerID, int index)
	{
		return packetHeroList[playerID].armorList.Find((ProgressEquipItemPacket db) => db.index == index);
	}

	public xmlProgressDungeonData FindDungeonData(int _index)
	{
		for (int i = 0; i < dbOfflineDungeons.Count; i++)
		{
			if (dbOfflineDungeons[i].index == _index)
			{
				return dbOfflineDungeons[i];
			}
		}
		return null;
	}

	public xmlProgressPetData FindPetData(int index)
	{
		return dbPetItems.Find((xmlProgressPetData db) => db.index == index);
	}

	public xmlProgressPetSkillData FindPetSkill(int _index)
	{
		return dbPetSkills.Find((xmlProgressPetSkillData db) => db.index == _index);
	}

	public xmlProgressShopData FindShopItem(int _index)
	{
		return dbShopItems.Find((xmlProgressShopData db) => db.index == _index);
	}

	public List<xmlProgressShopData> FindShopItemBytap(int tap)
	{
		return dbShopItems.FindAll((xmlProgressShopData db) => db.tap == tap);
	}

	public List<xmlProgressCostumeItems> FindCostumeByJob(int job)
	{
		return dbCostumeItems.FindAll((xmlProgressCostumeItems db) => db.job_type == job);
	}

	public xmlProgressCostumeItems FindCostume(int _index)
	{
		return dbCostumeItems.Find((xmlProgressCostumeItems db) => db.index == _index);
	}

	public xmlProgressHeroData FindHeroInfo(int _index)
	{
		return dbHeroData.Find((xmlProgressHeroData db) => db.index == _index);
	}

	public xmlProgressHeroSkills FindHeroSkill(int _index)
	{
		return dbHeroSkills.Find((xmlProgressHeroSkills db) => db.index == _index);
	}

	public xmlProgressMonsters FindMonsterInfo(int _index)
	{
		return dbMonsters.Find((xmlProgressMonsters db) => db.id == _index);
	}

	public xmlProgressAchievements FindAchievementsDB(int _index)
	{
		return dbAchievements.Find((xmlProgressAchievements db) => db.index == _index);
	}

	public xmlProgressAchievements FindAchievementsDB_order(int _order)
	{
		return dbAchievements.Find((xmlProgressAchievements db) => db.order == _order);
	}

	public xmlProgressGlobalSkills FindGlobalSkills(int _index)
	{
		return dbGlobalSkillList.Find((xmlProgressGlobalSkills db) => db.index == _index);
	}

	/// <summary>
	/// Returns the group of the first row for that stage, or -1 when the stage has no fixed list.
	/// </summary>
	public int Check_HasFixedMonsterList(int _stageNum)
	{
		for (int i = 0; i < dbFixedMonsterList.Count; i++)
		{
			if (dbFixedMonsterList[i].stage_num == _stageNum)
			{
				return dbFixedMonsterList[i].group_index;
			}
		}
		return -1;
	}

	public xmlProgressBuffIconInfo FindBuffIconInfo(int _index)
	{
		return dbBuffIconInfoList.Find((xmlProgressBuffIconInfo db) => db.index == _index);
	}

	public void SendGetDate()
	{
		ProgressQuerryController.instance.UserGetTime(Recv);
	}

	/// <summary>
	/// Saves only once serverTime has been set, that is when its ticks are non-zero. The safe-exit
	/// flag tells the next time reply to grant offline farming.
	/// </summary>
	public void SaveCurrentTime()
	{
		if (serverTime.Ticks > 0)
		{
			ObscuredPrefs.SetLong("lastTime_tick", serverTime.Ticks);
			ObscuredPrefs.SetBool("is_safetyExit", true);
		}
	}

	/// <summary>
	/// Callback for the server queries in this file; pid selects which reply is being handled.
	/// </summary>
	public void Recv(PID pid, BestHTTP.HTTPRequestStates status, string jsonData)
	{
		if (status != BestHTTP.HTTPRequestStates.Finished)
		{
			// On a failed time request made at a boundary, ticking resumes, so Update retries on
			// the next second.
			if (pid == PID.PROGRESS_USER_GETTIME && bWaitServer)
			{
				bWaitServer = false;
				bSyncServerTime = true;
			}
			return;
		}
		if (pid == PID.PROGRESS_USER_GETTIME)
		{
			ProgressServerTimePacket progressServerTimePacket = LitJson.JsonMapper.ToObject<ProgressServerTimePacket>(jsonData);
			isSyncServerTime = true;
			gettingServerTime = false;
			isSafeEnd = false;
			// The parsed time is shifted by the negated local UTC offset; with an offset of +9
			// hours, 21:00 becomes 12:00.
			serverTime = DateTime.Parse(progressServerTimePacket.date);
			TimeSpan utcOffset = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);
			serverTime = serverTime.AddHours(-utcOffset.TotalHours);
			// Picks the next boundary: 19:30 maps to the following midnight, 13:40 to 18:00, 07:00
			// to 12:00 and 03:00 to 06:00.
			if (serverTime.Hour >= 18)
			{
				targetTime = new DateTime(serverTime.Year, serverTime.Month, serverTime.Day, 0, 0, 0);
				targetTime = targetTime.AddHours(24.0);
			}
			else if (serverTime.Hour >= 12)
			{
				targetTime = new DateTime(serverTime.Year, serverTime.Month, serverTime.Day, 18, 0, 0);
			}
			else if (serverTime.Hour >= 6)
			{
				targetTime = new DateTime(serverTime.Year, serverTime.Month, serverTime.Day, 12, 0, 0);
			}
			else
			{
				targetTime = new DateTime(serverTime.Year, serverTime.Month, serverTime.Day, 6, 0, 0);
			}
			bSyncServerTime = true;
			bWaitServer = false;
			// After a safe exit, the ticks elapsed since the saved time are passed to offline
			// farming. The flag is then cleared, so the grant happens once.
			if (ObscuredPrefs.GetBool("is_safetyExit"))
			{
				long lastTimeTick = ObscuredPrefs.GetLong("lastTime_tick", serverTime.Ticks);
				ProgressManager.instance.GetOfflineFarming(serverTime.Ticks - lastTimeTick);
			}
			ObscuredPrefs.SetBool("is_safetyExit", value: false);
			// Keeps the first 10 characters of the date string, the date part, before re-parsing
			// and formatting it as yyyy-MM-dd.
			progressServerTimePacket.date = progressServerTimePacket.date.Substring(0, 10);
			todayDateOnly = DateTime.Parse(progressServerTimePacket.date).ToString("yyyy-MM-dd");
			mGlobalDate = $"{todayDateOnly}-{progressServerTimePacket.phase}";
			timePhase = progressServerTimePacket.phase;
			monthlyPackageManager.CheckLogin(todayDateOnly);
			dailyQuestManager.CheckNewQuest(todayDateOnly);
			// A new date clears all eight daily purchase flags in memory.
			if (todayDateOnly != LastestBuyDate)
			{
				LastestBuyDate = todayDateOnly;
				TodayBuyMaterialBox[0] = false;
				TodayBuyMaterialBox[1] = false;
				TodayBuyMaterialBox[2] = false;
				TodayBuyMaterialBox[3] = false;
				TodayBuyPackageItem[0] = false;
				TodayBuyPackageItem[1] = false;
				TodayBuyPackageItem[2] = false;
				TodayBuyPackageItem[3] = false;
			}
			// One clear ticket is granted per new date, and that date is saved first, so a
			// repeated reply the same day grants nothing.
			if (lastestReceivedTicket != todayDateOnly)
			{
				lastestReceivedTicket = todayDateOnly;
				ObscuredPrefs.SetString("received_ticket", lastestReceivedTicket);
				ChangeClearTicket(1.0);
			}
			// The UI refreshes only when todayInfo reports that the date-phase changed.
			if (todayInfo.RefreshPhase(mGlobalDate))
			{
				ProgressManager.instance.uiManager.RefreshAll();
			}
			// Time buffs are cleared once the saved purchase date differs from today.
			if (buyTimeScaleDate != todayDateOnly)
			{
				buyTimeBuff_1 = false;
				buyTimeBuff_2 = false;
				buyTimeScaleDate = todayDateOnly;
			}
		}
		else if (pid == PID.PROGRESS_USER_BLACKLIST_INFO)
		{
			ProgressBlackUserRecvPacket progressBlackUserRecvPacket = LitJson.JsonMapper.ToObject<ProgressBlackUserRecvPacket>(jsonData);
			// Only the values 2 and 3 change isBlackUser, and an error status changes nothing. The
			// result is persisted either way, and 2 opens the blocking popup.
			if (progressBlackUserRecvPacket.status != "error")
			{
				if (progressBlackUserRecvPacket.isblack == 2)
				{
					instance.isBlackUser = 2;
					UnityEngine.Debug.Log("Black User!!");
				}
				else if (progressBlackUserRecvPacket.isblack == 3)
				{
					instance.isBlackUser = 3;
				}
			}
			ObscuredPrefs.SetInt("blackListInfo", isBlackUser);
			if (isBlackUser == 2)
			{
				OpenBlackListPopup();
			}
		}
	}

	public void OpenBlackListPopup()
	{
		// The button handler is passed by name as a string, so renaming BlackListQuit must be
		// matched here; the popup has no close button.
		ProgressPopupManager.instance.OpenPopup("이용이 제한된 계정", "현재 고객님의 계정은 이용이 불가능한 상태입니다.\nsupport@studio.example으로 문의 주세요", this, "확인", "BlackListQuit", showCloseBtn: false);
	}

	public void BlackListQuit()
	{
		Application.Quit();
	}

	/// <summary>
	/// Any type not listed returns 0.
	/// </summary>
	public int DBEquipItemCount(ProgressEquipType type)
	{
		switch (type)
		{
		case ProgressEquipType.Sword:
			return dbEquipItems_Sword.Count;
		case ProgressEquipType.Spear:
			return dbEquipItems_Spear.Count;
		case ProgressEquipType.Bow:
			return dbEquipItems_Bow.Count;
		case ProgressEquipType.Wands:
			return dbEquipItems_Wand.Count;
		case ProgressEquipType.Armor:
			return dbEquipItems_Armor.Count;
		case ProgressEquipType.Acce:
			return dbEquipItems_Acce.Count;
		case ProgressEquipType.Costume:
			return dbCostumeItems.Count;
		default:
			return 0;
		}
	}

	/// <summary>
	/// Creates one record per material table row, with counts from saved keys defaulting to 0.
	/// </summary>
	public void LoadMaterialItems()
	{
		for (int i = 0; i < dbMaterial.Count; i++)
		{
			ProgressMaterialPacket progressMaterialPacket = new ProgressMaterialPacket();
			progressMaterialPacket.index = dbMaterial[i].index;
			progressMaterialPacket.count = ObscuredPrefs.GetInt($"material{progressMaterialPacket.index}_count");
			packet_MaterialItems.Add(progressMaterialPacket);
		}
	}

	public void SetBatterySafe()
	{
		batterySafeMode = resolutionManager.SetToggle();
	}

	/// <summary>
	/// FindAll returns an empty list when no row matches, so LoadHero then adds no passives.
	/// </summary>
	public List<xmlProgressHeroPassiveSkills> FindPassiveSkillByCharacter(int character)
	{
		return dbHeroPassiveSkills.FindAll((xmlProgressHeroPassiveSkills db) => db.character == character);
	}

	public xmlProgressHeroPassiveSkills FindPassiveSKill(int index)
	{
		return dbHeroPassiveSkills.Find((xmlProgressHeroPassiveSkills db) => db.index == index);
	}

	public List<xmlProgressStoryBookData> FindStoryBookByChapter(int chapter)
	{
		return dbStoryBooks.FindAll((xmlProgressStoryBookData db) => db.chapter == chapter);
	}

	public xmlMaterial FindMaterial(int index)
	{
		return dbMaterial.Find((xmlMaterial db) => db.index == index);
	}

	/// <summary>
	/// Returns the make table for the type, or null for any type not listed.
	/// </summary>
	public List<xmlProgressMakeEquipItems> FindMakeEquipmentList(ProgressEquipType type)
	{
		if (type == ProgressEquipType.Sword)
		{
			return dbMakeSword;
		}
		if (type == ProgressEquipType.Spear)
		{
			return dbMakeSpear;
		}
		if (type == ProgressEquipType.Bow)
		{
			return dbMakeBow;
		}
		if (type == ProgressEquipType.Wands)
		{
			return dbMakeWand;
		}
		if (type == ProgressEquipType.Armor)
		{
			return dbMakeArmor;
		}
		return null;
	}

	/// <summary>
	/// Searches only the table for the given type, and returns null for an unknown type or index.
	/// </summary>
	public xmlProgressMakeEquipItems FindMakeEquipItems(ProgressEquipType type, int index)
	{
		if (type == ProgressEquipType.Sword)
		{
			for (int i = 0; i < dbMakeSword.Count; i++)
			{
				if (dbMakeSword[i].index == index)
				{
					return dbMakeSword[i];
				}
			}
		}
		else if (type == ProgressEquipType.Spear)
		{
			for (int j = 0; j < dbMakeSpear.Count; j++)
			{
				if (dbMakeSpear[j].index == index)
				{
					return dbMakeSpear[j];
				}
			}
		}
		else if (type == ProgressEquipType.Bow)
		{
			for (int k = 0; k < dbMakeBow.Count; k++)
			{
				if (dbMakeBow[k].index == index)
				{
					return dbMakeBow[k];
				}
			}
		}
		else if (type == ProgressEquipType.Wands)
		{
			for (int l = 0; l < dbMakeWand.Count; l++)
			{
				if (dbMakeWand[l].index == index)
				{
					return dbMakeWand[l];
				}
			}
		}
		else if (type == ProgressEquipType.Armor)
		{
			for (int m = 0; m < dbMakeArmor.Count; m++)
			{
				if (dbMakeArmor[m].index == index)
				{
					return dbMakeArmor[m];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Armor searches the made-armor list and any other type the made-weapon list; it returns null
	/// when the item has not been made.
	/// </summary>
	public ProgressMakeItemPacket FindMakeEquipmentPack(int playerID, ProgressEquipType type, int index)
	{
		if (type == ProgressEquipType.Armor)
		{
			for (int i = 0; i < packetHeroList[playerID].makeArmorList.Count; i++)
			{
				if (packetHeroList[playerID].makeArmorList[i].index == index)
				{
					return packetHeroList[playerID].makeArmorList[i];
				}
			}
		}
		else
		{
			for (int j = 0; j < packetHeroList[playerID].makeWeaponList.Count; j++)
			{
				if (packetHeroList[playerID].makeWeaponList[j].index == index)
				{
					return packetHeroList[playerID].makeWeaponList[j];
				}
			}
		}
		return null;
	}

	public ProgressMaterialPacket FindMaterialPack(int index)
	{
		for (int i = 0; i < packet_MaterialItems.Count; i++)
		{
			if (packet_MaterialItems[i].index == index)
			{
				return packet_MaterialItems[i];
			}
		}
		return null;
	}

	/// <summary>
	/// _index is 1-based, so 1..4 are valid.
	/// </summary>
	public bool IsTodayBuyPackageBox(int _index)
	{
		return TodayBuyPackageItem[_index - 1];
	}

	/// <summary>
	/// Indices 1 to 6 map to the six one-time packages; any other index returns true, as if already
	/// bought.
	/// </summary>
	public bool IsBuyLimitPackage(int _index)
	{
		if (_index == 1)
		{
			return buyLimitPackageMedal_1;
		}
		if (_index == 2)
		{
			return buyLimitPackageMedal_2;
		}
		if (_index == 3)
		{
			return buyLimitPackageTime_1;
		}
		if (_index == 4)
		{
			return buyLimitPackageTime_2;
		}
		if (_index == 5)
		{
			return buyLimitPackageBox_1;
		}
		if (_index == 6)
		{
			return buyLimitPackageBox_2;
		}
		return true;
	}

	public void LoadLimitPackageState()
	{
		buyLimitPackageMedal_1 = ObscuredPrefs.GetBool("BuyLimitPackageMedal_1");
		buyLimitPackageMedal_2 = ObscuredPrefs.GetBool("BuyLimitPackageMedal_2");
		buyLimitPackageTime_1 = ObscuredPrefs.GetBool("BuyLimitPackageTime_1");
		buyLimitPackageTime_2 = ObscuredPrefs.GetBool("BuyLimitPackageTime_2");
		buyLimitPackageBox_1 = ObscuredPrefs.GetBool("BuyLimitPackageBox_1");
		buyLimitPackageBox_2 = ObscuredPrefs.GetBool("BuyLimitPackageBox_2");
	}

	public void SaveLimitPackageState()
	{
		ObscuredPrefs.SetBool("BuyLimitPackageMedal_1", buyLimitPackageMedal_1);
		ObscuredPrefs.SetBool("BuyLimitPackageMedal_2", buyLimitPackageMedal_2);
		ObscuredPrefs.SetBool("BuyLimitPackageTime_1", buyLimitPackageTime_1);
		ObscuredPrefs.SetBool("BuyLimitPackageTime_2", buyLimitPackageTime_2);
		ObscuredPrefs.SetBool("BuyLimitPackageBox_1", buyLimitPackageBox_1);
		ObscuredPrefs.SetBool("BuyLimitPackageBox_2", buyLimitPackageBox_2);
	}

	/// <summary>
	/// Marks one package as bought, then saves all six flags; an unknown index only re-saves.
	/// </summary>
	public void SetBuyLimitPackageBox(int _index)
	{
		if (_index == 1)
		{
			buyLimitPackageMedal_1 = true;
		}
		else if (_index == 2)
		{
			buyLimitPackageMedal_2 = true;
		}
		else if (_index == 3)
		{
			buyLimitPackageTime_1 = true;
		}
		else if (_index == 4)
		{
			buyLimitPackageTime_2 = true;
		}
		else if (_index == 5)
		{
			buyLimitPackageBox_1 = true;
		}
		else if (_index == 6)
		{
			buyLimitPackageBox_2 = true;
		}
		SaveLimitPackageState();
	}

	/// <summary>
	/// Stamps today's date so Recv's date check keeps the flag until the day changes; _index is
	/// 1-based.
	/// </summary>
	public void SetTodayBuyPackageBox(int _index)
	{
		LastestBuyDate = todayDateOnly;
		TodayBuyPackageItem[_index - 1] = true;
		SavePackageBoxState();
	}

	/// <summary>
	/// Writes the same Shop_LastestBuyDate key as SaveMaterialBoxState, so both kinds of purchase
	/// share one date.
	/// </summary>
	public void SavePackageBoxState()
	{
		ObscuredPrefs.SetString("Shop_LastestBuyDate", LastestBuyDate);
		ObscuredPrefs.SetBool("TodayBuyPackageItem_1", TodayBuyPackageItem[0]);
		ObscuredPrefs.SetBool("TodayBuyPackageItem_2", TodayBuyPackageItem[1]);
		ObscuredPrefs.SetBool("TodayBuyPackageItem_3", TodayBuyPackageItem[2]);
		ObscuredPrefs.SetBool("TodayBuyPackageItem_4", TodayBuyPackageItem[3]);
	}

	public void LoadPackageBoxState()
	{
		LastestBuyDate = ObscuredPrefs.GetString("Shop_LastestBuyDate");
		TodayBuyPackageItem[0] = ObscuredPrefs.GetBool("TodayBuyPackageItem_1", defaultValue: false);
		TodayBuyPackageItem[1] = ObscuredPrefs.GetBool("TodayBuyPackageItem_2", defaultValue: false);
		TodayBuyPackageItem[2] = ObscuredPrefs.GetBool("TodayBuyPackageItem_3", defaultValue: false);
		TodayBuyPackageItem[3] = ObscuredPrefs.GetBool("TodayBuyPackageItem_4", defaultValue: false);
	}

	/// <summary>
	/// _index is 1-based, so 1..4 are valid.
	/// </summary>
	public bool IsTodayBuyMaterialBox(int _index)
	{
		return TodayBuyMaterialBox[_index - 1];
	}

	/// <summary>
	/// Stamps today's date and sets the 1-based flag, then saves the material box state.
	/// </summary>
	public void SetTodayBuyMaterialBox(int _index)
	{
		LastestBuyDate = todayDateOnly;
		TodayBuyMaterialBox[_index - 1] = true;
		SaveMaterialBoxState();
	}

	public void SaveMaterialBoxState()
	{
		ObscuredPrefs.SetString("Shop_LastestBuyDate", LastestBuyDate);
		ObscuredPrefs.SetBool("Shop_BuyMaterialBox_0", TodayBuyMaterialBox[0]);
		ObscuredPrefs.SetBool("Shop_BuyMaterialBox_1", TodayBuyMaterialBox[1]);
		ObscuredPrefs.SetBool("Shop_BuyMaterialBox_2", TodayBuyMaterialBox[2]);
		ObscuredPrefs.SetBool("Shop_BuyMaterialBox_3", TodayBuyMaterialBox[3]);
	}

	/// <summary>
	/// Reads the shared date key that LoadPackageBoxState also reads; Init calls this before
	/// LoadPackageBoxState.
	/// </summary>
	public void LoadMaterialBoxState()
	{
		LastestBuyDate = ObscuredPrefs.GetString("Shop_LastestBuyDate");
		TodayBuyMaterialBox[0] = ObscuredPrefs.GetBool("Shop_BuyMaterialBox_0", defaultValue: false);
		TodayBuyMaterialBox[1] = ObscuredPrefs.GetBool("Shop_BuyMaterialBox_1", defaultValue: false);
		TodayBuyMaterialBox[2] = ObscuredPrefs.GetBool("Shop_BuyMaterialBox_2", defaultValue: false);
		TodayBuyMaterialBox[3] = ObscuredPrefs.GetBool("Shop_BuyMaterialBox_3", defaultValue: false);
	}
}
