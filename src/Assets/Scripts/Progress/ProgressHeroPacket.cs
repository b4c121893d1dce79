/*
 * Holds one hero's saved progress (level, owned equipment lists, costumes, passives, badges) along
 * with the stat values derived from it, plus small packet types for list entries. InitAllStatus
 * reads the job's curves from the hero table and gives plain attack and HP from level, latest
 * equipment and oparts multipliers. RefreshRealtime computes the full values by multiplying in
 * premium and crafted gear, helmet and accessory enchants, costumes, badges, passives, active
 * buffs, pets and global multipliers. Most lookups go through the ProgressGlobalData singleton,
 * and some passive bonuses are read from other heroes' packets instead of this one. SetLevelUP and
 * Acending end with RefreshRealtime so the derived fields match the new level and lists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Ownership flag for one costume. index is the costume id passed to FindCostume, and only entries
/// with hasCostume true count toward costume bonuses and prefab checks.
/// </summary>
public class ProgressCostumePacket
{
	public int 		index 		{get;set;}
	public bool		hasCostume 	{get;set;}
	
	public ProgressCostumePacket()
	{
	}
} 
 
/// <summary>
/// One weapon or armor entry in a hero's list. Level 0 marks an entry not reached yet, and the
/// latest-item lookups stop at the first such entry.
/// </summary>
public class ProgressEquipItemPacket
{
	public int index 		{get;set;}
	public int level 		{get;set;}
	
	public override string ToString ()
	{
		return string.Format ("[ProgressEquipItemPacket: index={0}, level={1}]", index, level);
	}
}
 
/// <summary>
/// Records that the craftable item with this index has been made; being present in the list is all
/// that matters.
/// </summary>
public class ProgressMakeItemPacket
{
	public int index {get;set;}	
}
 
public class ProgressInvItemPacket
{
	public int index {get;set;}
	public int count {get;set;}
	
	public override string ToString ()
	{
		return string.Format ("[ProgressInvItemPacket: index={0}, count={1}]", index, count);
	}
}
 
public class ProgressMaterialPacket
{
	public int index {get;set;}
	public int count {get;set;}
	
	public override string ToString ()
	{
		return string.Format ("[ProgressMaterialPacket: index={0}, count={1}]", index, count);
	}
}
 
public class ProgressHeroPacket 
{
	public enum HeroType { eSwordMan = 0, eSpearMan = 1, eArcher = 2, eMagician = 3 }
	/// <summary>
	/// Hero's job id. It selects the hero table row, the weapon table in Calculate_Equiped_AtkRatio
	/// and the premium lookups.
	/// </summary>
	public int			job 					{get;set;}
	public int 			level 					{get;set;}
	public int 			hasMedal 				{get;set;}
	public int			equipWeapon 			{get;set;}
	public int			equipArmor 				{get;set;}
	/// <summary>
	/// Helmet and accessory ids. A value above 0 means the slot is filled, and only these two slots
	/// feed the enchant, discount and critical methods.
	/// </summary>
	public int			equipHelmet 			{get;set;}
	public int			equipAcc			 	{get;set;}
	
	/// <summary>
	/// Both start at -1 and are overwritten by the ratio methods with the latest reached item. A
	/// value of 0 or less makes that ratio 1.
	/// </summary>
	public int			lastestWeaponId			= -1;			//보유처리용으로 따로 사용한다
	public int			lastestArmorId			= -1;
	
	public int			unitid 					{get;set;}
	
	public double		curHP 					{get;set;}
	public double		cooltimeSkill1 			{get;set;}
	public double		cooltimeSkill2 			{get;set;}
	public float		remainAutoReviveCooltime;
	
	/// <summary>
	/// Ordered lists of every weapon and armor for this job. Acending and the latest-item lookups
	/// touch index 0, so each list needs at least one entry.
	/// </summary>
	public List<ProgressEquipItemPacket>	weaponList	{get;set;}
	public List<ProgressEquipItemPacket>	armorList	{get;set;}
	
	public int				newEquipWeapon	{get;set;}		//장착하려는 무기
	public int				newEquipArmor	{get;set;}		//장착하려는 아머
	
	public List<ProgressMakeItemPacket>		makeWeaponList	{get;set;}
	public List<ProgressMakeItemPacket>		makeArmorList	{get;set;}
	
	public int						equipedCostumeID	{get;set;}
	public List<ProgressCostumePacket>	hasCostumeList	{get;set;}
	
	/// <summary>
	/// Number of badges held; RefreshRealtime turns it into badgePowerAttack and badgePowerHP.
	/// </summary>
	public int				hasCountBadge;

	//Calculate Final Value
	public double		baseCurve_hp					=1;		//스프레드 시트에서 가져와서 저장해둔다
	public double		baseCurve_price					=1;		//스프레드 시트에서 가져와서 저장해둔다
	public double		baseCurve_attack				=1;		//스프레드 시트에서 가져와서 저장해둔다

	/// <summary>
	/// Level-based values before any multiplier. RefreshRealtime recomputes both with ROY's
	/// level-up passive bonus.
	/// </summary>
	public double		baseHP							{get;set;}
	public double		baseAttackPower					{get;set;}
	public float		baseAttackDelay					{get;set;}
	
	public double		weaponRatio						{get;set;}	//베이스에 맞춰서 결과로 나온 곱값이 weaponRatio
	public double		armorRatio						{get;set;}	//베이스에 맞춰서 결과로 나온 곱값이 armorRatio
	
	//패시브 보너스는 각각 ProgressHeroPacket에 담아둔다
	public List<ProgressPassivePacket>		passiveLevel		{get;set;}

	//전용 의상 적용후 최종값
	public double		costumeMyAttack						=1;
	/// <summary>
	/// Costume multipliers, 1 plus the summed costume option percent, so 1 means no bonus.
	/// </summary>
	public double		costumeMyHP							=1;
	
	/// <summary>
	/// Badge multipliers, reset to 1 and rebuilt on each RefreshRealtime.
	/// </summary>
	public double		badgePowerAttack					=1;
	public double		badgePowerHP						=1;
	
	/// <summary>
	/// Bonus part of the weapon and armor ratios after premium factors, without the leading 1.
	/// RefreshRealtime overwrites the starting value of 1.
	/// </summary>
	public double		makeWeaponTotalAttack				=1;
	public double		makeArmorTotalHP					=1;
	
	public double		finalHP								{get;set;}			//아머, 패시브, 추가로 버프/디버프까지 적용해서 최종 HP
	public double		finalAttackPower					{get;set;}			//공격력
	public double		finalAttackDelay					{get;set;}			//공속
	public float		finalCriticalRatio					{get;set;}			//크리티컬 비율
	public float		finalCriticalDamage					{get;set;}			//크리티컬 데미지 배율
	public float[]		finalEnchantOption					=new float[14];

	/// <summary>
	/// Summed costume option values by type, indexed by type minus 1, so types 1 to 10 fit.
	/// </summary>
	public double[]		CostumeEnchantInfo					=new double[10];
	
	//장비 인챈트 타입 정리
	public double		equipEnchantAtk						=1;
	public double		equipEnchantHP						=1;
	public double		equipEnchantBuff					=1;

	//유틸
	public int getCountBadge()
	{
		return hasCountBadge;
	}
	
	/// <summary>
	/// Resets this hero to level 1 with only the first weapon and armor reached, saves through
	/// SaveHero, then rebuilds the stats. SaveHero is called before the stats are rebuilt.
	/// </summary>
	public void Acending()
	{
		level = 1;
		lastestWeaponId = 1;
		lastestArmorId = 1;
 
		// Every item is marked unreached, then index 0 is set to 1 so the latest-item lookup
		// returns the first entry.
		for(int i=0; i<weaponList.Count; i++)
		{
			weaponList[i].level = 0;
		}
		weaponList[0].level = 1;
 
		for(int i=0; i<armorList.Count; i++)
		{
			armorList[i].level = 0;
		}
		armorList[0].level = 1;
		
		ProgressGlobalData.instance.SaveHero(job);

		// InitAllStatus(true) refills curHP to the new max. RefreshRealtime then applies all
		// multipliers and clamps curHP.
		InitAllStatus(true);
		
		RefreshRealtime();		
	}
		
	/// <summary>
	/// Linear scan of owned costumes, comparing each one's table prefab_index; returns true on the
	/// first match.
	/// </summary>
	public bool bHasCostumeByPrefabID(int _prefabID)
	{
		for(int i=0; i<hasCostumeList.Count; i++)
		{
			if(hasCostumeList[i].hasCostume == true)
			{
				if(ProgressGlobalData.instance.FindCostume(hasCostumeList[i].index).prefab_index ==_prefabID)
				{
					return true;
				}
			}
		}
		return false;
	}
 
	public void ProcessBuffEnchant()
	{
	}
	
	/// <summary>
	/// Must run before GetCostumeOption. It zeroes all 10 slots, then adds option1_value of every
	/// owned costume into slot option1_type-1, so owned ATK costumes of 5 and 3 give 8 in that
	/// slot. A type outside 1 to 10 throws.
	/// </summary>
	public void ProcessCostumeEnchant()
	{
		for(int i=0; i<10; i++)
		{
			CostumeEnchantInfo[i] = 0;
		}
		
		for(int i=0; i<hasCostumeList.Count; i++)
		{
			if(hasCostumeList[i].hasCostume == true)
			{
				xmlProgressCostumeItems db = ProgressGlobalData.instance.FindCostume(hasCostumeList[i].index);
				CostumeEnchantInfo[db.option1_type-1] += db.option1_value;
			}
		}
	}
	
	/// <summary>
	/// Takes the 1-based type and returns the sum left by the last ProcessCostumeEnchant.
	/// </summary>
	public double GetCostumeOption(int _type)
	{
		return CostumeEnchantInfo[_type-1];
	}
		
	/// <summary>
	/// Simpler stat setup. It computes level-based attack and HP with no level-up bonus, resets the
	/// critical ratio to 5% and critical damage to 1.4x, and applies only the equipment ratios and
	/// oparts multipliers.
	/// </summary>
	public void InitAllStatus(bool _bWithEquip)
	{
		baseCurve_attack	= ProgressGlobalData.instance.FindHeroInfo(job).curve_attack;
		baseCurve_hp		= ProgressGlobalData.instance.FindHeroInfo(job).curve_hp;
		baseCurve_price		= ProgressGlobalData.instance.FindHeroInfo(job).curve_levelup_cost;
 
		baseAttackPower = ProgressFomulaManager.calculateBaseAttack(level, baseCurve_attack, 0);
		baseHP = ProgressFomulaManager.calculateBaseHP(level, baseCurve_hp, 0);
		
		finalCriticalRatio = 0.05f;
		finalCriticalDamage = 1.4f;
		
		// Without equipment both ratios are 1, so the final values are base times oparts only.
		if(_bWithEquip)
		{
			weaponRatio = Calculate_Equiped_AtkRatio();
			armorRatio = Calculate_Equiped_HPRatio();
		}
		else
		{
			weaponRatio = 1;
			armorRatio = 1;
		}
 
		finalAttackPower = baseAttackPower * weaponRatio * ProgressGlobalData.instance.oopartsManager.GetPlayerPowerUP_Ratio();
		// The chained assignment refills current HP to the new max.
		curHP = finalHP = baseHP * armorRatio * ProgressGlobalData.instance.oopartsManager.GetPlayerHPUP_Ratio();
	}
	
	/// <summary>
	/// Armor multiplier from the latest reached armor: 1 + (hp_ratio + stepup*(level-1))*0.01. With
	/// hp_ratio 10, stepup 2 and level 3 that is 1 + 14*0.01 = 1.14. Also updates lastestArmorId.
	/// </summary>
	public double Calculate_Equiped_HPRatio()
	{
		lastestArmorId = CalculateLastestArmorIndex();
		
		if(lastestArmorId <=0)
			return 1;
		
		// If no list entry has the latest id, step stays 0 and the stepup term enters once as a
		// negative.
		int step = 0;
		for(int i=0; i<armorList.Count; i++)
		{
			if(armorList[i].index == lastestArmorId)
			{
				step = armorList[i].level;
				break;
			}
		}

		xmlProgressEquipItems ai = ProgressGlobalData.instance.FindEquipItemInfo_Armor(lastestArmorId);
		return 1 + (ai.hp_ratio + (ai.stepup * (step-1)))*0.01;
	}
	
	/// <summary>
	/// Cost of reaching level + levelupStep; level 10 with the default step prices level 11. The
	/// equipment discount methods are not applied here.
	/// </summary>
	public double GetLevelUP_Cost(int levelupStep=1)
	{
		return ProgressFomulaManager.calculatePlayerLevelCost(level+levelupStep, baseCurve_price);
	}
	
	/// <summary>
	/// Walks from the second entry and returns the index of the entry just before the first one
	/// with level 0. For levels [3,1,0,0] over indices [1,2,3,4] it returns 2. If no level is 0, it
	/// returns the last entry's index.
	/// </summary>
	public int CalculateLastestWeaponIndex()
	{
		for(int i=1; i<weaponList.Count; i++)
		{
			if(weaponList[i].level == 0)
				return weaponList[i-1].index ;
		}

		return weaponList[(weaponList.Count-1)].index;
	}
	
	/// <summary>
	/// Same rule as CalculateLastestWeaponIndex, applied to armorList.
	/// </summary>
	public int CalculateLastestArmorIndex()
	{
		for(int i=1; i<armorList.Count; i++)
		{
			if(armorList[i].level == 0)
				return armorList[i-1].index ;
		}

		return armorList[(armorList.Count-1)].index ;
	}
	
	/// <summary>
	/// Weapon multiplier from the latest reached weapon, using the job's weapon table; an unknown
	/// job uses the sword table. Same form as the armor formula: atk_ratio 20, stepup 5 and level 2
	/// give 1 + 25*0.01 = 1.25.
	/// </summary>
	public double Calculate_Equiped_AtkRatio()
	{
		lastestWeaponId = CalculateLastestWeaponIndex();
 
		if(lastestWeaponId <=0)
			return 1;
		
		int step = 0;
		for(int i=0; i<weaponList.Count; i++)
		{
			if(weaponList[i].index == lastestWeaponId)
			{
				step = weaponList[i].level;
				break;
			}
		}

		double atkRatio = 1;

		xmlProgressEquipItems wi;
		switch(job)
		{
		case (int)ProgressPlayerJob.Sword:
		default:
			wi = ProgressGlobalData.instance.FindEquipItemInfo_Sword(lastestWeaponId);
			break;
		case (int)ProgressPlayerJob.Lancer:
			wi = ProgressGlobalData.instance.FindEquipItemInfo_Spear(lastestWeaponId);
			break;
		case (int)ProgressPlayerJob.Archer:
			wi = ProgressGlobalData.instance.FindEquipItemInfo_Bow(lastestWeaponId);
			break;
		case (int)ProgressPlayerJob.Magician:
			wi = ProgressGlobalData.instance.FindEquipItemInfo_Wand(lastestWeaponId);
			break;
		}
		
		atkRatio=wi.atk_ratio + (wi.stepup * (step-1));
		
		atkRatio = 1 + (atkRatio * 0.01);

		return atkRatio;
	}
	/// <summary>
	/// Fraction to take off the armor upgrade cost: option_value1 percent from each of the
	/// accessory and helmet carrying this option, added together, so 5 and 10 give 0.15.
	/// </summary>
	public float GetEquipEnchant_DiscountArmorUPCost()
	{
		float per = 0;
		xmlProgressEquipItems db;
		
		if(equipAcc > 0)
		{
			db = ProgressGlobalData.instance.FindEquipItemInfo_Acce(equipAcc);
			if(db.convertedOption == EquipEnchantOptions.DecreaseCost_ArmorUpgrade)
			{
				per += ((float)db.option_value1/100.0f);
			}
		}

		if(equipHelmet > 0)
		{
			db = ProgressGlobalData.instance.FindEquipItemInfo_Helmet(equipHelmet);
			if(db.convertedOption == EquipEnchantOptions.DecreaseCost_ArmorUpgrade)
			{
				per += ((float)db.option_value1/100.0f);
			}
		}
		
		return per;
	}
 
	/// <summary>
	/// Same as the armor discount, for the weapon upgrade option.
	/// </summary>
	public float GetEquipEnchant_DiscountWeaponUPCost()
	{
		float per = 0;
		xmlProgressEquipItems db;
		
		if(equipAcc > 0)
		{
			db = ProgressGlobalData.instance.FindEquipItemInfo_Acce(equipAcc);
			if(db.convertedOption == EquipEnchantOptions.DescreaseCost_WeaponUpgrade)
			{
				per += ((float)db.option_value1/100.0f);
			}
		}

		if(equipHelmet > 0)
		{
			db = ProgressGlobalData.instance.FindEquipItemInfo_Helmet(equipHelmet);
			if(db.convertedOption == EquipEnchantOptions.DescreaseCost_WeaponUpgrade)
			{
				per += ((float)db.option_value1/100.0f);
			}
		}
		
		return per;		
	}
	
	/// <summary>
	/// Same pattern, for the level-up cost option.
	/// </summary>
	public float GetEquipEnchant_DiscountLvUPCost()
	{
		float per = 0;
		xmlProgressEquipItems db;
		
		if(equipAcc > 0)
		{
			db = ProgressGlobalData.instance.FindEquipItemInfo_Acce(equipAcc);
			if(db.convertedOption == EquipEnchantOptions.DecreaseCost_Levelup)
			{
				per += ((float)db.option_value1/100.0f);
			}
		}
 
 		if(equipHelmet > 0)
		{
			db = ProgressGlobalData.instance.FindEquipItemInfo_Helmet(equipHelmet);
			if(db.convertedOption == EquipEnchantOptions.DecreaseCost_Levelup)
			{
				per += ((float)db.option_value1/100.0f);
			}
		}
		
		return per;			
	}
	
	/// <summary>
	/// Critical rate bonus as a fraction summed from the accessory and helmet. It is returned, not
	/// added to finalCriticalRatio here.
	/// </summary>
	public float ProcessEquipEnchant_CriticalRate()
	{
		float total  = 0;
		float per = 0;
		xmlProgressEquipItems db;
		
		if(equipAcc > 0)
		{
			db = ProgressGlobalData.instance.FindEquipItemInfo_Acce(equipAcc);
			if(db.convertedOption == EquipEnchantOptions.IncreaseCriticalRate)
			{
				per = ((float)db.option_value1/100.0f);
				total += per;
			}
		}

		if(equipHelmet > 0)
		{
			db = ProgressGlobalData.instance.FindEquipItemInfo_Helmet(equipHelmet);
			if(db.convertedOption == EquipEnchantOptions.IncreaseCriticalRate)
			{
				per = ((float)db.option_value1/100.0f);
				total += per;
			}
		}

		return total;
	}
 
	/// <summary>
	/// Critical damage counterpart of ProcessEquipEnchant_CriticalRate.
	/// </summary>
	public float ProcessEquipEnchant_CriticalDamage()
	{
		float total = 0;
		float per = 0;
		xmlProgressEquipItems db;
		
		if(equipAcc > 0)
		{
			db = ProgressGlobalData.instance.FindEquipItemInfo_Acce(equipAcc);
			if(db.convertedOption == EquipEnchantOptions.IncreaseCriticalDamage)
			{
				per = ((float)db.option_value1/100.0f);
				total += per;
			}
		}

		if(equipHelmet > 0)
		{
			db = ProgressGlobalData.instance.FindEquipItemInfo_Helmet(equipHelmet);
			if(db.convertedOption == EquipEnchantOptions.IncreaseCriticalDamage)
			{
				per = ((float)db.option_value1/100.0f);
				total += per;
			}
		}

		return total;		
	}
	
	/// <summary>
	/// HP bonus fraction from one item's option: option_value2 percent per option_value1 items
	/// owned. With 25 helmets, value1 10 and value2 10, the helmet branch gives 0.25 with no cap.
	/// The cube and nyanco branches are capped at 1, and any other option gives 0.
	/// </summary>
	public double ProcessEquipEnchant_IncreaseHP(xmlProgressEquipItems _db)
	{
		if(_db.convertedOption == EquipEnchantOptions.IncreaseHP_HasHelmet)
		{
			double hasHelmet = ProgressGlobalData.instance.GetCountHasHelmet();
			return (hasHelmet/_db.option_value1)*_db.option_value2/100.0;
		}
		else if(_db.convertedOption == EquipEnchantOptions.IncreaseHP_HasCube)
		{
			//고유의상CUBE을 몇개나 소지하고 있는지에 따라 증가한다
			double cube = ProgressGlobalData.instance.mCurHasCube;
 
			return Math.Min(1, ((cube/_db.option_value1) * _db.option_value2 / 100.0));
		}
		else if(_db.convertedOption == EquipEnchantOptions.IncreaseHP_HasNyanco)
		{
			//고유의상냥코을 몇개나 소지하고 있는지에 따라 증가한다
			double nyanco = ProgressGlobalData.instance.mCurHasNyanco;
  
			return Math.Min(1, ((nyanco/_db.option_value1) * _db.option_value2 / 100.0));
		}
		
		return 0;
		
	}
	
	/// <summary>
	/// Attack counterpart of ProcessEquipEnchant_IncreaseHP, counting accessories instead of
	/// helmets. Again, only the cube and nyanco branches are capped at 1.
	/// </summary>
	public double ProcessEquipEnchant_IncreaseAttack(xmlProgressEquipItems _db)
	{
		if(_db.convertedOption == EquipEnchantOptions.IncreaseAttack_HasAcce)
		{
			//장신구 소지한만큼 10개당 10%상승처럼
			double hasAcc = ProgressGlobalData.instance.GetCountHasAcce();
			return (hasAcc/_db.option_value1)*_db.option_value2/100.0;
		}
		else if(_db.convertedOption == EquipEnchantOptions.IncreaseAttack_HasCube)
		{
			//고유의상CUBE을 몇개나 소지하고 있는지에 따라 증가한다
			double cube = ProgressGlobalData.instance.mCurHasCube;
 
			return Math.Min(1, ((cube/_db.option_value1) * _db.option_value2 / 100.0));
		}
		else if(_db.convertedOption == EquipEnchantOptions.IncreaseAttack_HasNyanco)
		{
			//고유의상냥코을 몇개나 소지하고 있는지에 따라 증가한다
			double nyanco = ProgressGlobalData.instance.mCurHasNyanco;
  
			return Math.Min(1, ((nyanco/_db.option_value1) * _db.option_value2 / 100.0));
		}
		
		return 0;
	}
 
	/// <summary>
	/// Buff effect bonus as option_value1 percent, or 0 for any other option.
	/// </summary>
	public double ProcessEquipEnchant_BuffIncrease(xmlProgressEquipItems _db)
	{
		if(_db.convertedOption == EquipEnchantOptions.IncreaseBuffEffect)
		{
			return _db.option_value1 / 100.0;
		}
		
		return 0;
	}
 
	/// <summary>
	/// Reads ADA's packet, not this one, and scans its first four passives, so that list needs at
	/// least four entries. For the first leveled skill of type 8 it returns (first_value +
	/// (level-1)*upgrade_value)*0.01; first_value 5, upgrade_value 1 and level 3 give 0.07. Returns
	/// 0 if none matches.
	/// </summary>
	public double ProcessPassive_BadgePowerAttack()
	{
		ProgressHeroPacket heroPacket = ProgressGlobalData.instance.FindHeroPacket((int)JOBNAME.ADA);
		
		for(int i=0; i<4; i++)
		{
			if(heroPacket.passiveLevel[i].level > 0)
			{
				xmlProgressHeroPassiveSkills db = ProgressGlobalData.instance.FindPassiveSKill(heroPacket.passiveLevel[i].index);
				if(db.skill_type == 8)
				{
					return (db.first_value + ((heroPacket.passiveLevel[i].level-1) * db.upgrade_value)) * 0.01;
				}					
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Same as ProcessPassive_BadgePowerAttack, for skill_type 9.
	/// </summary>
	public double ProcessPassive_BadgePowerHP()
	{
		ProgressHeroPacket heroPacket = ProgressGlobalData.instance.FindHeroPacket((int)JOBNAME.ADA);
		
		for(int i=0; i<4; i++)
		{
			if(heroPacket.passiveLevel[i].level > 0)
			{
				xmlProgressHeroPassiveSkills db = ProgressGlobalData.instance.FindPassiveSKill(heroPacket.passiveLevel[i].index);
				if(db.skill_type == 9)
				{
					return (db.first_value + ((heroPacket.passiveLevel[i].level-1) * db.upgrade_value)) * 0.01;
				}					
			}
		}
		return 0;
	}
 
	/// <summary>
	/// Same scan over ROY's passives for the level-up attack fraction, which is passed to
	/// calculateBaseAttack.
	/// </summary>
	public double ProcessPassive_LevelupBonusAttack()
	{
		ProgressHeroPacket heroPacket = ProgressGlobalData.instance.FindHeroPacket((int)JOBNAME.ROY);
		
		for(int i=0; i<4; i++)
		{
			if(heroPacket.passiveLevel[i].level > 0)
			{
				xmlProgressHeroPassiveSkills db = ProgressGlobalData.instance.FindPassiveSKill(heroPacket.passiveLevel[i].index);
				if(db.skill_type == (int)PASSIVETYPE.LEVELUP_BONUS_ATTACK)		//6
				{
					return (db.first_value + ((heroPacket.passiveLevel[i].level-1) * db.upgrade_value)) * 0.01;
				}					
			}
		}
		return 0;
	}
	
	/// <summary>
	/// HP counterpart, also read from ROY's passives.
	/// </summary>
	public double ProcessPassive_LevelupBonusHP()
	{
		ProgressHeroPacket heroPacket = ProgressGlobalData.instance.FindHeroPacket((int)JOBNAME.ROY);
		
		for(int i=0; i<4; i++)
		{
			if(heroPacket.passiveLevel[i].level > 0)
			{
				xmlProgressHeroPassiveSkills db = ProgressGlobalData.instance.FindPassiveSKill(heroPacket.passiveLevel[i].index);
				if(db.skill_type == (int)PASSIVETYPE.LEVELUP_BONUS_HP)		//7
				{
					return (db.first_value + ((heroPacket.passiveLevel[i].level-1) * db.upgrade_value)) * 0.01;
				}					
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Reads the Lancer hero's passives, so it gives the same value whichever hero calls it.
	/// Returns a multiplier: 1 plus the percent, or 1 when absent.
	/// </summary>
	public double ProcessPassive_AllHPUP()
	{
		ProgressHeroPacket heroPacket = ProgressGlobalData.instance.FindHeroPacket((int)ProgressPlayerJob.Lancer);
		
		for(int i=0; i<4; i++)
		{
			if(heroPacket.passiveLevel[i].level > 0)
			{
				xmlProgressHeroPassiveSkills db = ProgressGlobalData.instance.FindPassiveSKill(heroPacket.passiveLevel[i].index);
				if(db.skill_type == (int)PASSIVETYPE.ALL_HP_INCREASE)		//5
				{
					return 1+ (db.first_value + ((heroPacket.passiveLevel[i].level-1) * db.upgrade_value)) * 0.01;
				}					
			}
		}
		return 1;
	}
	
	/// <summary>
	/// Uses this hero's own passives; multiplier form, 1 when no gold skill is leveled.
	/// </summary>
	public double ProcessPassive_IncreaseGold()
	{
		for(int i=0; i<4; i++)
		{
			if(passiveLevel[i].level > 0)
			{
				xmlProgressHeroPassiveSkills db = ProgressGlobalData.instance.FindPassiveSKill(passiveLevel[i].index);
				if(db.skill_type == (int)PASSIVETYPE.GOLD_INCREASE)		//4
				{
					return 1 + (db.first_value + ((passiveLevel[i].level-1) * db.upgrade_value)) * 0.01;
				}					
			}
		}
		return 1;
	}
	
	/// <summary>
	/// This hero's own passive, returned as a fraction (0 if none).
	/// </summary>
	public double ProcessPassive_DecreaseDamageBoss()
	{
		for(int i=0; i<4; i++)
		{
			if(passiveLevel[i].level > 0)
			{
				xmlProgressHeroPassiveSkills db = ProgressGlobalData.instance.FindPassiveSKill(passiveLevel[i].index);
				if(db.skill_type == (int)PASSIVETYPE.BOSS_DAMAGE_REDUCE)		//3
				{
					return (db.first_value + ((passiveLevel[i].level-1) * db.upgrade_value)) * 0.01;
				}					
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Normal-damage counterpart, also a fraction.
	/// </summary>
	public double ProcessPassive_DecreaseDamageNormal()
	{
		for(int i=0; i<4; i++)
		{
			if(passiveLevel[i].level > 0)
			{
				xmlProgressHeroPassiveSkills db = ProgressGlobalData.instance.FindPassiveSKill(passiveLevel[i].index);
				if(db.skill_type == (int)PASSIVETYPE.NORMAL_DAMAGE_REDUCE)		//10
				{
					return (db.first_value + ((passiveLevel[i].level-1) * db.upgrade_value)) * 0.01;
				}					
			}
		}
		return 0;
	}
 
	/// <summary>
	/// Multiplier form of this hero's own attack passive, used in finalAttackPower.
	/// </summary>
	public double ProcessPassive_MyAttackIncrease()
	{
		for(int i=0; i<4; i++)
		{
			if(passiveLevel[i].level > 0)
			{
				xmlProgressHeroPassiveSkills db = ProgressGlobalData.instance.FindPassiveSKill(passiveLevel[i].index);
				if(db.skill_type == (int)PASSIVETYPE.MY_ATTACK_INCREASE)		//2
				{
					return 1 + ((db.first_value + ((passiveLevel[i].level-1) * db.upgrade_value)) * 0.01);
				}					
			}
		}
		return 1;
	}
	
	/// <summary>
	/// HP counterpart, used in finalHP.
	/// </summary>
	public double ProcessPassive_MyHPIncrease()
	{
		for(int i=0; i<4; i++)
		{
			if(passiveLevel[i].level > 0)
			{
				xmlProgressHeroPassiveSkills db = ProgressGlobalData.instance.FindPassiveSKill(passiveLevel[i].index);
				if(db.skill_type == (int)PASSIVETYPE.MY_HP_INCREASE)		//1
				{
					return 1 + ((db.first_value + ((passiveLevel[i].level-1) * db.upgrade_value)) * 0.01);
				}
			}
		}
		return 1;
	}
 
	/// <summary>
	/// Full stat rebuild, and the order matters. The ratios are recomputed before the premium
	/// factors scale them, and ProcessCostumeEnchant runs before GetCostumeOption. setRatioPerBadge
	/// runs before getRatioPerBadge, and the old finalHP and curHP are saved before finalHP
	/// changes.
	/// </summary>
	public void RefreshRealtime()
	{
		// The ratios are recomputed from scratch each call, so the premium multipliers below do
		// not stack on a previous result.
		weaponRatio =  Calculate_Equiped_AtkRatio();
		armorRatio =  Calculate_Equiped_HPRatio();
		
		int premiumSwordIndex = ProgressGlobalData.instance.GetHero_PremiumEquipLv(job, ProgressEquipType.Sword);
		int premiumArmorIndex = ProgressGlobalData.instance.GetHero_PremiumEquipLv(job, ProgressEquipType.Armor);
		
		// The make-weapon factor is looked up by casting job to ProgressEquipType, while the
		// premium weapon level always uses ProgressEquipType.Sword.
		double premiumMakeWeaponPower = 1 + (ProgressGlobalData.instance.GetHero_PremiumMakeEquipPower(job, (ProgressEquipType)job) * 0.01);
		double premiumMakeArmorPower = 1 + (ProgressGlobalData.instance.GetHero_PremiumMakeEquipPower(job, ProgressEquipType.Armor)* 0.01);
		
		double premiumWeaponPower = 1;
		double premiumArmorPower = 1;
		
		// Premium level 0 leaves the factor at 1.
		if(premiumSwordIndex > 0)
		{
			premiumWeaponPower = premiumWeaponPower * (1 + (ProgressGlobalData.instance.GetHero_PremiumEquipPower(premiumSwordIndex)*0.01));
		}
		
		if(premiumArmorIndex > 0)
		{
			premiumArmorPower = premiumArmorPower * (1 + (ProgressGlobalData.instance.GetHero_PremiumEquipPower(premiumArmorIndex)*0.01));
		}
		
		//제작한 무기에 대한 추가 계산
		makeWeaponTotalAttack = (weaponRatio-1) * premiumMakeWeaponPower * premiumWeaponPower;
		// makeWeaponTotalAttack and makeArmorTotalHP keep only the bonus above 1, scaled by both
		// premium factors. A ratio of 1.14 with factors 1.1 and 1.2 gives 0.14*1.32 = 0.1848,
		// while the full ratio becomes 1.14*1.1*1.2 = 1.5048.
		makeArmorTotalHP = (armorRatio-1) * premiumMakeArmorPower * premiumArmorPower;
		
		weaponRatio = weaponRatio * premiumMakeWeaponPower;
		weaponRatio = weaponRatio * premiumWeaponPower;
		
		armorRatio = armorRatio * premiumMakeArmorPower;
		armorRatio = armorRatio * premiumArmorPower;
		
		// Reset before adding so repeated calls do not accumulate; both slots add fractions, e.g.
		// 1 + 0.25 + 0.1 = 1.35.
		equipEnchantAtk = 1;
		equipEnchantHP = 1;
		equipEnchantBuff = 1;
 
		xmlProgressEquipItems item=null;
		if(equipHelmet > 0)
		{
			item = ProgressGlobalData.instance.FindEquipItemInfo_Helmet(equipHelmet);
			
			equipEnchantAtk += ProcessEquipEnchant_IncreaseAttack(item);
			
			equipEnchantHP += ProcessEquipEnchant_IncreaseHP(item);
			
			equipEnchantBuff += ProcessEquipEnchant_BuffIncrease(item);
		}
		if(equipAcc > 0)
		{
			item = ProgressGlobalData.instance.FindEquipItemInfo_Acce(equipAcc);
			equipEnchantAtk += ProcessEquipEnchant_IncreaseAttack(item);
			
			equipEnchantHP += ProcessEquipEnchant_IncreaseHP(item);
			
			equipEnchantBuff += ProcessEquipEnchant_BuffIncrease(item);
		}
		
		//코스튬 보유현황을 바탕으로 계산하기 타입이 해당 코스튬 타입을 합산해서 계산만해두고
		//나중에 선택된 코스튬의 경우 ProcessCostumeEnchant결과값에서 적용한다
		ProcessCostumeEnchant();
		// Converts the summed percent to a multiplier; 8 gives 1.08.
		costumeMyAttack =  (GetCostumeOption((int)CostumeEnchantTypes.ATK))*0.01+1;
		costumeMyHP =  (GetCostumeOption((int)CostumeEnchantTypes.HP))*0.01+1;
		
			
		// Old max and current HP, kept so a max-HP gain can be carried over to curHP below.
		double updateHP_ElementHP = finalHP;
		double updateHP_ElementCurHP = curHP;
		// Base HP here includes ROY's level-up bonus, unlike in InitAllStatus.
		baseHP = ProgressFomulaManager.calculateBaseHP(level, baseCurve_hp, ProcessPassive_LevelupBonusHP());
			
		float elementAttackRatio = 1;
		float elementHPRatio = 1;
 
		float realHPMultiFlag = 1;
		
		//USER SKILL ------------------------------------------------------- 
		elementHPRatio *= (float)equipEnchantHP;
 
		elementAttackRatio *= (float)equipEnchantAtk;
 
		if(ProgressBuffManager.instance.GetRemainTime(ProgressBuffGenre.HP_Increase)>0.0f)
		{
			// The HP buff doubles the enchant HP ratio.
			elementHPRatio = elementHPRatio + (elementHPRatio*1.0f);
		}
		
		//뱃지에 의한 증가아친트 - 파워UP은 attack에, 체력은 HP에
		ProgressGlobalData.instance.setRatioPerBadge(ProcessPassive_BadgePowerAttack(), ProcessPassive_BadgePowerHP());
		
		// The badge factor adds one extra badge per ten by integer division: 25 badges give 25 + 2
		// = 27. Times a 1% per-badge ratio, that makes 1.27.
		badgePowerAttack = 1;
		badgePowerHP = 1;
		if(hasCountBadge > 0)
		{
			int factor = hasCountBadge;
			factor += (hasCountBadge/10);
			badgePowerAttack = badgePowerAttack + (factor * (ProgressGlobalData.instance.getRatioPerBadge(true) * 0.01));
			badgePowerHP = badgePowerHP + (factor * (ProgressGlobalData.instance.getRatioPerBadge(false) * 0.01));
		}
 
		if(ProgressBuffManager.instance.GetRemainTime(ProgressBuffGenre.Power_Increase)>0.0f)
		{
			// The power buff doubles the attack enchant ratio.
			elementAttackRatio = elementAttackRatio + (elementAttackRatio*1.0f);
		}
 
		if(ProgressBuffManager.instance.GetRemainTime(ProgressBuffGenre.Real_HP_Encrease)>0.0f)
		{
			// This buff doubles both final HP and final attack, since realHPMultiFlag appears in
			// both products.
			realHPMultiFlag = 2.0f;
		}
		
		if(ProgressBuffManager.instance.GetRemainTime(ProgressBuffGenre.EVENT_HP_INCREASE)>0.0f)
		{
			xmlProgressPetSkillData db = ProgressGlobalData.instance.FindPetSkill((int)ProgressPetSkillNames.PETSKILL_SWEETCANDY_EVENT_HP);
			int petLv = ProgressGlobalData.instance.FindPetLevel((int)ProgressPetNames.CANDY);
			
			// The pet skill percent grows with pet level: main_value + value_curve_main*(level-1).
			double ratio = 1 + ((db.main_value + db.value_curve_main*(petLv-1)) *0.01);
			
			elementHPRatio = elementHPRatio * (float)ratio;
		}
 
		finalHP = baseHP * armorRatio * realHPMultiFlag * elementHPRatio * ProgressGlobalData.instance.oopartsManager.GetPlayerHPUP_Ratio() * costumeMyHP * ProgressManager.instance.curHPUP_NoTouchMode * badgePowerHP * ProcessPassive_MyHPIncrease() * ProcessPassive_AllHPUP();
 
		// A max-HP gain is added to curHP only if the hero had HP left: 80/100 with max rising to
		// 120 becomes 100/120, while 0 stays 0. A drop in max only clamps below.
		if(updateHP_ElementHP < finalHP)
		{
			if(updateHP_ElementCurHP > 0)
				curHP += (finalHP - updateHP_ElementHP);		//기존 HP 대비 변화된 HP를 적용한다
		}
		
		if(curHP > finalHP)
			curHP = finalHP;
		
		//공속에 의한 가중치 부여 - 검버프용 100%
		double swordSpeed = 1;
		double swordPowerUP = 1;
		
		// HARI's pet level drives both sword factors. swordSpeed multiplies attack power, not
		// finalAttackDelay.
		int petLevel = ProgressGlobalData.instance.FindPetLevel((int)ProgressPetNames.HARI);

		if(petLevel > 0)
		{
			xmlProgressPetSkillData db = ProgressGlobalData.instance.FindPetSkill((int)ProgressPetSkillNames.PETSKILL_HARI);

			swordSpeed = 1 + ((db.main_value + db.value_curve_main*(petLevel-1)) *0.01);
		}
		
		// The event power factor uses the same pet-level formula with HARI's level.
		if(ProgressBuffManager.instance.GetRemainTime(ProgressBuffGenre.EVENT_POWER_INCREASE)>0.0f)
		{
			xmlProgressPetSkillData db = ProgressGlobalData.instance.FindPetSkill((int)ProgressPetSkillNames.PETSKILL_HARI_POWERUP);
			
			swordPowerUP = 1 + ((db.main_value + db.value_curve_main*(petLevel-1)) *0.01);
		}
		
		//BONUS EVENT ATTACK
		double attackRateByHolyCandy = 1;
		if(ProgressBuffManager.instance.GetRemainTime(ProgressBuffGenre.EVENT_ATTACK_INCREASE)>0.0f)
		{
			// Fixed 20% attack bonus while this event buff is active.
			attackRateByHolyCandy = 1.2;
		}
		
		// Base attack includes ROY's level-up bonus; finalCriticalRatio and finalAttackDelay are
		// not changed here.
		baseAttackPower = ProgressFomulaManager.calculateBaseAttack(level, baseCurve_attack, ProcessPassive_LevelupBonusAttack());
		finalAttackPower = baseAttackPower * weaponRatio * elementAttackRatio * realHPMultiFlag * ProgressGlobalData.instance.oopartsManager.GetPlayerPowerUP_Ratio() * costumeMyAttack * ProgressManager.instance.curAtkUP_NoTouchMode * badgePowerAttack * ProcessPassive_MyAttackIncrease() * swordSpeed * swordPowerUP * attackRateByHolyCandy;
	}	
	
	/// <summary>
	/// Ignores zero or negative steps; otherwise raises the level and rebuilds all stats.
	/// </summary>
	public void SetLevelUP(int _stepLevelUP)
	{
		if(_stepLevelUP <= 0)
			return;
		
		level += _stepLevelUP;

		RefreshRealtime();
	}
	
	public void SetDefaultBuff()
	{

	}
	
	/// <summary>
	/// True when the index is not yet in makeWeaponList, meaning it has not been made.
	/// </summary>
	public bool CheckMakeWeapon(int index)
	{
		for(int i=0; i<makeWeaponList.Count; i++)
		{
			if(makeWeaponList[i].index == index)
				return false;
		}
		
		return true;
	}

	public bool CheckMakeArmor(int index)
	{
		for(int i=0; i<makeArmorList.Count; i++)
		{
			if(makeArmorList[i].index == index)
				return false;
		}
		
		return true;
	}	

	/// <summary>
	/// Appends without checking for duplicates; CheckMakeWeapon is that check.
	/// </summary>
	public void MakeWeapon(int index)
	{
		ProgressMakeItemPacket item = new ProgressMakeItemPacket();
		item.index = index;
		makeWeaponList.Add(item);
	}	
	
	/// <summary>
	/// Armor counterpart of MakeWeapon, also unchecked.
	/// </summary>
	public void MakeArmor(int index)
	{
		ProgressMakeItemPacket item = new ProgressMakeItemPacket();
		item.index = index;
		makeArmorList.Add(item);
	}
	
	/// <summary>
	/// Returns the first passive with this index, or null when none matches.
	/// </summary>
	public ProgressPassivePacket FindPassive(int index)
	{
		return passiveLevel.Find
		(
		    delegate(ProgressPassivePacket db)
		    {
		        return (db.index==index);
		    }		
		);
	}
	
	public override string ToString ()
	{
		// The list fields print through List's default ToString, which gives the type name, not
		// the entries.
		return string.Format ("[ProgressHeroPacket: job={0}, level={1}, hasMedal={2}, equipWeapon={3}, equipArmor={4}, equipHelmet={5}, equipAcc={6}, unitid={7}, curHP={8}, cooltimeSkill1={9}, cooltimeSkill2={10}, weaponList={11}, aromorList={12}]", job, level, hasMedal, equipWeapon, equipArmor, equipHelmet, equipAcc, unitid, curHP, cooltimeSkill1, cooltimeSkill2, weaponList, armorList);
	}	
}
