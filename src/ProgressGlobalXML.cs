/*
 * Defines plain data records for the game's tables of heroes, skills, pets, equipment, monsters,
 * dungeons, shop entries, story and dialog lines, quests and strings. Most records keep one text
 * column per language. Getters such as name and desc choose among those columns by reading
 * ProgressGlobalData.instance.lang on every access, so a language switch takes effect at once
 * without a reload, but that singleton must exist before any getter is read. The monster and
 * equipment rows also turn raw columns into enums in an InitData method, which must run after the
 * columns are filled and before the converted fields are read.
 */
using MadCommons;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;



/// <summary>
/// One hero row with text per language, three curve factors, an attack cooldown, and the index and
/// cooldown of each of its two skills; the numbers are stored as given and nothing here combines
/// them.
/// </summary>
public class xmlProgressHeroData
{
	public int index;

	/// <summary>
	/// These columns are meant to be read through the name and desc getters; reading a column
	/// directly bypasses the language choice.
	/// </summary>
	public string name_kr	{ get; set; }
	public string name_jp	{ get; set; }
	public string name_en	{ get; set; }

	public string desc_kr	{ get; set; }
	public string desc_jp	{ get; set; }
	public string desc_en	{ get; set; }

	public int name_index	{ get; set; }
	public int desc_index	{ get; set; }

	public float curve_levelup_cost	{ get; set; }
	public float curve_attack		{ get; set; }
	public float curve_hp			{ get; set; }
	public float attack_cooltime	{ get; set; }

	public int skill_1_index	{ get; set; }
	public float skill_1_cooltime	{ get; set; }

	public int skill_2_index	{ get; set; }
	public float skill_2_cooltime	{ get; set; }

	/// <summary>
	/// Picks the column for the current language at call time: jp gives name_jp, kr gives name_kr,
	/// and every other value of lang gives name_en. There is no fallback between columns, so a null
	/// or empty column for the chosen language is returned as is.
	/// </summary>
	public string name
	{
		get
		{
			if(ProgressGlobalData.instance.lang == GameLanguege.jp)
				return name_jp;
			else if(ProgressGlobalData.instance.lang == GameLanguege.kr)
				return name_kr;
			else
				return name_en;
		}
	}

	/// <summary>
	/// Same jp, kr, otherwise English rule as name, reading lang afresh on each call.
	/// </summary>
	public string desc
	{
		get
		{
			if(ProgressGlobalData.instance.lang == GameLanguege.jp)
				return desc_jp;
			else if(ProgressGlobalData.instance.lang == GameLanguege.kr)
				return desc_kr;
			else
				return desc_en;
		}
	}

}




/// <summary>
/// Passive skill row whose name and desc getters sit next to their language columns; the value,
/// cost and max_level columns are stored as given, with no arithmetic in this record.
/// </summary>
public class xmlProgressHeroPassiveSkills
{
	public int index		{ get; set; }
	public int sub_index	{ get; set; }
	public int order		{ get; set; }
	public int character	{ get; set; }

	public string name
	{
		get
		{
			if(ProgressGlobalData.instance.lang == GameLanguege.jp)
				return name_jp;
			else if(ProgressGlobalData.instance.lang == GameLanguege.kr)
				return name_kr;
			else
				return name_en;
		}
	}

	public string name_kr	{ get; set; }
	public string name_jp	{ get; set; }
	public string name_en	{ get; set; }

	public string desc
	{
		get
		{
			if(ProgressGlobalData.instance.lang == GameLanguege.jp)
				return desc_jp;
			else if(ProgressGlobalData.instance.lang == GameLanguege.kr)
				return desc_kr;
			else
				return desc_en;
		}
	}

	public string desc_kr	{ get; set; }
	public string desc_jp	{ get; set; }
	public string desc_en	{ get; set; }

	public int skill_type		{ get; set; }
	public string icon_name		{ get; set; }

	public double first_value	{ get; set; }
	public double upgrade_value	{ get; set; }

	public int buy_cost_type	{ get; set; }
	public double buy_cost		{ get; set; }
	public double upgrade_cost	{ get; set; }
	public int upgrade_cost_fumula	{ get; set; }

	public int max_level	{ get; set; }

	/// <summary>
	/// Puts every column on one bracketed line, using the localized name and desc rather than the
	/// raw columns, so the same row prints differently after a language change.
	/// </summary>
	public override string ToString()
	{
		return string.Format ("[xmlProgressHeroPassiveSkills: index={0}, sub_index={1}, order={2}, character={3}, name={4}, desc={5}, skill_type={6}, icon_name={7}, first_value={8}, upgrade_value={9}, buy_cost_type={10}, buy_cost={11}, upgrade_cost={12}, upgrade_cost_fumula={13}, max_level={14}]", index, sub_index, order, character, name, desc, skill_type, icon_name, first_value, upgrade_value, buy_cost_type, buy_cost, upgrade_cost, upgrade_cost_fumula, max_level);
	}
}




/// <summary>
/// Skill row built from public fields rather than properties, with three localized texts: name,
/// desc and a second description, sub_desc.
/// </summary>
public class xmlProgressHeroSkills
{
	public int index;
	public string icon_name;

	public string name_kr;
	public string name_jp;
	public string name_en;

	public string desc_kr;
	public string desc_jp;
	public string desc_en;

	public string sub_desc_kr;
	public string sub_desc_jp;
	public string sub_desc_en;

	public int name_index;
	public int desc_index;
	public int desc_index_2;

	public float main_value;
	public float sub_value;
	public float value_curve_main;
	public float value_curve_sub;

	public int max_level;
	public int cost_type;
	public double levelup_cost;

	public string name
	{
		get
		{
			if(ProgressGlobalData.instance.lang == GameLanguege.jp)
				return name_jp;
			else if(ProgressGlobalData.instance.lang == GameLanguege.kr)
				return name_kr;
			else
				return name_en;
		}
	}

	public string desc
	{
		get
		{
			if(ProgressGlobalData.instance.lang == GameLanguege.jp)
				return desc_jp;
			else if(ProgressGlobalData.instance.lang == GameLanguege.kr)
				return desc_kr;
			else
				return desc_en;
		}
	}

	/// <summary>
	/// Same per-call language rule: jp, then kr, otherwise the English sub_desc column.
	/// </summary>
	public string sub_desc
	{
		get
		{
			if(ProgressGlobalData.instance.lang == GameLanguege.jp)
				return sub_desc_jp;
			else if(ProgressGlobalData.instance.lang == GameLanguege.kr)
				return sub_desc_kr;
			else
				return sub_desc_en;
		}
	}
}




/// <summary>
/// Pet row; name and desc follow the shared jp, kr, otherwise English rule, and the price, level
/// and type columns are plain integers read as stored.
/// </summary>
public class xmlProgressPetData
{
	public int index	{ get; set; }

	public string name_kr	{ get; set; }
	public string name_jp	{ get; set; }
	public string name_en	{ get; set; }

	public string desc_kr	{ get; set; }
	public string desc_jp	{ get; set; }
	public string desc_en	{ get; set; }

	public string icon_name	{ get; set; }

	public int name_index	{ get; set; }
	public int desc_index	{ get; set; }

	public int price_type	{ get; set; }
	public int buy_price	{ get; set; }

	public int levelup_price	{ get; set; }
	public int levelup_type		{ get; set; }

	public int max_level	{ get; set; }
	public int take_stage	{ get; set; }

	public int passive_type	{ get; set; }
	public int active_type	{ get; set; }

	public float portrait_scale	{ get; set; }

	public string icon_name_skill { get; set; }
	public int buff_index { get; set; }

	public string name
	{
		get
		{
			if(ProgressGlobalData.instance.lang == GameLanguege.jp)
				return name_jp;
			else if(ProgressGlobalData.instance.lang == GameLanguege.kr)
				return name_kr;
			else
				return name_en;
		}
	}

	public string desc
	{
		get
		{
			if(ProgressGlobalData.instance.lang == GameLanguege.jp)
				return desc_jp;
			else if(ProgressGlobalData.instance.lang == GameLanguege.kr)
				return desc_kr;
			else
				return desc_en;
		}
	}

}




/// <summary>
/// Pet skill row; skill_type is a string here, unlike the integer type codes in the other records,
/// so any code that tests it compares text.
/// </summary>
public class xmlProgressPetSkillData
{
	public int index	{ get; set; }

	public string name_kr	{ get; set; }
	public string name_jp	{ get; set; }
	public string name_en	{ get; set; }

	public string desc_kr	{ get; set; }
	public string desc_jp	{ get; set; }
	public string desc_en	{ get; set; }

	public string skill_type	{ get; set; }

	public int name_index	{ get; set; }
	public int desc_index	{ get; set; }

	public double main_value		{ get; set; }
	public double value_curve_main	{ get; set; }

	public float activatedtime		{ get; set; }
	public float cooltime			{ get; set; }

	public string name
	{
		get
		{
			if(ProgressGlobalData.instance.lang == GameLanguege.jp)
				return name_jp;
			else if(ProgressGlobalData.instance.lang == GameLanguege.kr)
				return name_kr;
			else
				return name_en;
		}
	}

	public string desc
	{
		get
		{
			if(ProgressGlobalData.instance.lang == GameLanguege.jp)
				return desc_jp;
			else if(ProgressGlobalData.instance.lang == GameLanguege.kr)
				return desc_kr;
			else
				return desc_en;
		}
	}

}




/// <summary>
/// Row with localized name, desc and summon text plus price, value and cost columns, which are kept
/// as given.
/// </summary>
public class xmlProgressOpartsData
{
	public int index	{ get; set; }

	public string summon_kr;
	public string summon_jp;

	public string name_kr;
	public string name_jp;
	public string name_en;

	public string desc_kr;
	public string desc_jp;
	public string desc_en;

	public string name
	{
		get
		{
			if(ProgressGlobalData.instance.lang == GameLanguege.jp)
				return name_jp;
			else if(ProgressGlobalData.instance.lang == GameLanguege.kr)
				return name_kr;
			else
				return name_en;
		}
	}

	public string desc
	{
		get
		{
			if(ProgressGlobalData.instance.lang == GameLanguege.jp)
				return desc_jp;
			else if(ProgressGlobalData.instance.lang == GameLanguege.kr)
				return desc_kr;
			else
				return desc_en;
		}
	}

	public string summon
	{
		get
		{
			if(ProgressGlobalData.instance.lang == GameLanguege.jp)
				return summon_jp;
			else if(ProgressGlobalData.instance.lang == GameLanguege.kr)
				return summon_kr;
			else
				return desc_en;
		}
	}

	public int name_index	{ get; set; }
	public int desc_index	{ get; set; }

	public int price_type	{ get; set; }
	public int price		{ get; set; }
	public int is_percent	{ get; set; }

	public float first_value	{ get; set; }
	public float upgrade_value	{ get; set; }
	public int max_level		{ get; set; }
	public int fomula_value		{ get; set; }
	public float upgrade_cost	{ get; set; }
	public int fomula_cost		{ get; set; }

	public string icon_name	{ get; set; }

	public override string ToString()
	{
		return string.Format ("[xmlProgressTotemData: index={0}, test_name={1}, test_desc={2}, name_index={3}, desc_index={4}, price_type={5}, price={6}, is_percent={7}, first_value={8}, upgrade_value={9}, fomula_value={10}, max_level={11}, upgrade_cost={12}, fomula_cost={13}]", index, name, desc, name_index, desc_index, price_type, price, is_percent, first_value, upgrade_value, fomula_value, max_level, upgrade_cost, fomula_cost);
	}
}




/// <summary>
/// Holds reward columns per stage; isTaken is a plain field that starts false on every new
/// instance, and nothing in this record sets it.
/// </summary>
public class xmlProgressOpartsRewards
{
	public int index	{ get; set; }
	public int stage	{ get; set; }
	public double cube_count	{ get; set; }

	public bool isTaken;
}




public class xmlProgressPrologueData
{
	public int index		{ get; set; }
	public int cut			{ get; set; }

	public float visible_time	{ get; set; }

	public string desc_en	{ get; set; }
	public string desc_kr	{ get; set; }
	public string desc_jp	{ get; set; }

	public string cut_name	{ get; set; }

	/// <summary>
	/// Unlike most getters here, this one falls back to Korean: jp gives desc_jp, en gives desc_en,
	/// and kr or any other language gives desc_kr.
	/// </summary>
	public string desc
	{
		get
		{
			if(ProgressGlobalData.instance.lang == GameLanguege.jp)
				return desc_jp;
			else if(ProgressGlobalData.instance.lang == GameLanguege.en)
				return desc_en;
			else
				return desc_kr;
		}
	}
}




/// <summary>
/// Story book entry keyed by index and chapter; name and desc follow the shared language rule.
/// </summary>
public class xmlProgressStoryBookData
{
	public int index	{ get; set; }
	public int chapter	{ get; set; }

	public string name_jp;
	public string name_kr;
	public string name_en;

	public string desc_jp;
	public string desc_kr;
	public string desc_en;

	public int target_index						{ get; set; }
	public string icon_name						{ get; set; }

	public string name
	{
		get
		{
			if(ProgressGlobalData.instance.lang == GameLanguege.jp)
				return name_jp;
			else if(ProgressGlobalData.instance.lang == GameLanguege.kr)
				return name_kr;
			else
				return name_en;
		}
	}

	public string desc
	{
		get
		{
			if(ProgressGlobalData.instance.lang == GameLanguege.jp)
				return desc_jp;
			else if(ProgressGlobalData.instance.lang == GameLanguege.kr)
				return desc_kr;
			else
				return desc_en;
		}
	}

	public int stage	{ get; set; }

	public override string ToString()
	{
		// Prints index, chapter, the localized name and desc, and target_index; icon_name and
		// stage are not in the output.
		return string.Format ("[xmlProgressStoryBookData: index={0}, chapter={1}, name={2}, desc={3}, target_index={4}]", index, chapter, name, desc, target_index);
	}
}




public class xmlProgressStoryData
{
	public int index;
	/// <summary>
	/// Integer columns such as trigger_stage and is_after_stage are stored raw; this record does
	/// not interpret them.
	/// </summary>
	public int script_id;
	public int trigger_stage;
	public int is_after_stage;
	public int voice_num;
	public int emotion;

	public string command;
	public string dialog_type;
	public string appear_type;
	public string side;
	public string char_id;

	public string desc_kr;
	public string desc_jp;
	public string desc_en;
	public string desc_es;
	public string desc_pt;

	/// <summary>
	/// Tests jp, then en, then kr, each mapping to its own column; any language outside those three
	/// falls back to desc_en.
	/// </summary>
	public string desc
	{
		get
		{
			if(ProgressGlobalData.instance.lang == GameLanguege.jp)
				return desc_jp;
			else if(ProgressGlobalData.instance.lang == GameLanguege.en)
				return desc_en;
			else if(ProgressGlobalData.instance.lang == GameLanguege.kr)
				return desc_kr;
			else
				return desc_en;
		}
	}
}




public class xmlProgressDialogNameTable
{
	public string keyword;

	public string name_kr;
	public string name_jp;
	public string name_en;

	public string portrait_name;
	public int is_illust;

	/// <summary>
	/// Tests kr before jp, the reverse of most getters here; the order changes nothing, and any
	/// other language gets name_en.
	/// </summary>
	public string name
	{
		get
		{
			if(ProgressGlobalData.instance.lang == GameLanguege.kr)
				return name_kr;
			else if(ProgressGlobalData.instance.lang == GameLanguege.jp)
				return name_jp;
			else
				return name_en;
		}
	}
}




/// <summary>
/// Monster group row with three monster id columns; the capitalized Name_ and Desc_ fields feed the
/// lowercase name and desc getters below.
/// </summary>
public class xmlProgressMonsterGroups
{
	public int groupID;
	public int monster1_id;
	public int monster2_id;
	public int monster3_id;
	public int fomation;
	public int encountStageMin;

	public string font_color;

	public string Name_kr		;
	public string Name_jp		;
	public string Name_en		;

	public string Desc_kr		;
	public string Desc_jp		;
	public string Desc_en		;

	public string name
	{
		get
		{
			if(ProgressGlobalData.instance.lang == GameLanguege.jp)
				return Name_jp;
			else if(ProgressGlobalData.instance.lang == GameLanguege.kr)
				return Name_kr;
			else
				return Name_en;
		}
	}

	public string desc
	{
		get
		{
			if(ProgressGlobalData.instance.lang == GameLanguege.jp)
				return Desc_jp;
			else if(ProgressGlobalData.instance.lang == GameLanguege.kr)
				return Desc_kr;
			else
				return Desc_en;
		}
	}
}



/// <summary>
/// Monster row whose raw atk_type and atk_attribute columns are converted into enums by InitData.
/// </summary>
public class xmlProgressMonsters
{
	public int id;

	public string name_kr		;
	public string name_jp		;
	public string name_en		;

	public int id_str_name;
	public int id_str_desc;

	public float hp_curve;
	public float atk_curve;
	public int isFlying;
	public string element;

	public int atk_type;
	public string atk_attribute;

	public float atk_cooltime;
	public int has_skill_id;
	public float skill_cooltime;

	public string prefab_name	;
	public string icon_name;
	public float scale_popup;
	public float height_reposition;

	public string info_note_kr;
	public string info_note_jp;
	public string info_note_en;

	public int found_reward;
	public int isBoss;

	public string name
	{
		get
		{
			if(ProgressGlobalData.instance.lang == GameLanguege.jp)
				return name_jp;
			else if(ProgressGlobalData.instance.lang == GameLanguege.kr)
				return name_kr;
			else
				return name_en;
		}
	}

	/// <summary>
	/// info_note follows the shared jp, kr, otherwise English rule.
	/// </summary>
	public string info_note
	{
		get
		{
			if(ProgressGlobalData.instance.lang == GameLanguege.jp)
				return info_note_jp;
			else if(ProgressGlobalData.instance.lang == GameLanguege.kr)
				return info_note_kr;
			else
				return info_note_en;
		}
	}


	/// <summary>
	/// Both hold their enum defaults until InitData runs.
	/// </summary>
	public ProgressAttackType atkType_Converted;
	public ProgressAttackAttribute atkAttribute_Converted;

	/// <summary>
	/// Fill the columns first, then call this before reading either converted field; calling it
	/// again just recomputes both from the current columns.
	/// </summary>
	public void InitData()
	{
		// A plain cast: any int is accepted, and one with no named member of ProgressAttackType is
		// kept as an unnamed value without error.
		atkType_Converted = (ProgressAttackType)this.atk_type;

		// Exact, case-sensitive comparison: "physical" gives Physical and "physicalBlaster" gives
		// PhysicalBlaster, while null or any other text, "Physical" included, gives Magic.
		if(this.atk_attribute == "physical")
		{
			atkAttribute_Converted = ProgressAttackAttribute.Physical;
		}
		else if(this.atk_attribute == "physicalBlaster")
		{
			atkAttribute_Converted = ProgressAttackAttribute.PhysicalBlaster;
		}
		else
		{
			atkAttribute_Converted = ProgressAttackAttribute.Magic;
		}
	}

}


/// <summary>
/// Plain row of four integer columns with no getters or conversions.
/// </summary>
public class xmlProgressFixedMonsterList
{
	public int index;
	public int stage_num;
	public int only_first;
	public int group_index;
}



/// <summary>
/// Row with a localized name, an icon, a power-up ratio, three material type and count pairs, and
/// two cost columns, all stored as given.
/// </summary>
public class xmlProgressMakeEquipItems
{
	public int index	{ get; set; }


	public string name_kr		{ get; set; }
	public string name_jp		{ get; set; }
	public string name_en		{ get; set; }

	public string name
	{
		get
		{
			if(ProgressGlobalData.instance.lang == GameLanguege.jp)
				return name_jp;
			else if(ProgressGlobalData.instance.lang == GameLanguege.kr)
				return name_kr;
			else
				return name_en;
		}
	}


	public string icon_name { get; set; }
	public float powerup_ratio { get; set; }

	public int material_type_1 { get; set; }
	public int material_count_1 { get; set; }

	public int material_type_2 { get; set; }
	public int material_count_2 { get; set; }

	public int material_type_3 { get; set; }
	public int material_count_3 { get; set; }

	public double make_cost_nyanco	{ get; set; }
	public double make_cost_crystal	{ get; set; }

	public override string ToString()
	{
		return null;
	}
}



/// <summary>
/// Equipment row; convertedOption is derived from option_type only when InitData is called.
/// </summary>
public class xmlProgressEquipItems
{
	public int index	{ get; set; }
	public string prefab_name	{ get; set; }


	public string name
	{
		get
		{
			if(ProgressGlobalData.instance.lang == GameLanguege.jp)
				return name_jp;
			else if(ProgressGlobalData.instance.lang == GameLanguege.kr)
				return name_kr;
			else
				return name_en;
		}
	}

	public string name_kr		{ get; set; }
	public string name_jp		{ get; set; }
	public string name_en		{ get; set; }

	public int type	{ get; set; }
	/// <summary>
	/// atk_ratio, hp_ratio and stepup are doubles stored as given; nothing in this record applies
	/// them to stats.
	/// </summary>
	public double atk_ratio	{ get; set; }
	public double hp_ratio	{ get; set; }
	public double stepup	{ get; set; }

	public int option_type { get; set; }
	public double option_value1	{ get; set; }
	public double option_value2	{ get; set; }

	public int maxlevel	{ get; set; }

	public int price_type	{ get; set; }
	public double price_value	{ get; set; }

	/// <summary>
	/// Holds the enum default until InitData copies option_type into it.
	/// </summary>
	public EquipEnchantOptions convertedOption;


	public override string ToString()
	{
		return string.Format ("[xmlProgressEquipItems: index={0}, prefab_name={1}, type={2}, atk_ratio={3}, hp_ratio={4}, option_type={5}, option_value1={6}, option_value2={7}, maxlevel={8}, price_type={9}, price_value={10}]", index, prefab_name, type, atk_ratio, hp_ratio, option_type, option_value1, option_value2, maxlevel, price_type, price_value);
	}

	public void InitData()
	{
		// A plain cast, so an option_type with no named EquipEnchantOptions member passes through
		// as an unnamed value instead of failing.
		convertedOption = (EquipEnchantOptions)this.option_type;
	}
}


/// <summary>
/// Enchant option text; desc is a composite format string whose placeholders are filled by
/// GetCompleteString.
/// </summary>
public class xmlProgressEquipEnchantString
{
	public int index	{ get; set; }

	public string desc_kr	{ get; set; }
	public string desc_jp	{ get; set; }
	public string desc_en	{ get; set; }

	public int use_value2    { get; set; }

	public string desc
	{
		get
		{
			if(ProgressGlobalData.instance.lang == GameLanguege.jp)
				return desc_jp;
			else if(ProgressGlobalData.instance.lang == GameLanguege.kr)
				return desc_kr;
			else
				return desc_en;
		}
	}

	/// <summary>
	/// Formats desc with one value when use_value2 is 0 and with two otherwise, so a text that uses
	/// {1} needs a nonzero use_value2 or string.Format throws FormatException. Example: a desc of
	/// "+{0}% ATK" with use_value2 0 and values 15 and 3 returns "+15% ATK", and the second value
	/// is ignored.
	/// </summary>
	public string GetCompleteString(double _value1, double _value2)
	{
		if(this.use_value2 == 0)
			return string.Format(desc, _value1);
		else
			return string.Format(desc, _value1, _value2);
	}
}



/// <summary>
/// Dungeon row whose language columns are scattered among the other members; dungeon_name and desc
/// gather them with the shared jp, kr, otherwise English rule.
/// </summary>
public class xmlProgressDungeonData
{
	public int index	{ get; set; }
	public string dungeon_name_kr	;
	public string desc_kr	            ;


	public string time_opened	{ get; set; }
	public string time_close	{ get; set; }
	public int avaliable_day	{ get; set; }

	public string require_enter_type	{ get; set; }
	public double require_enter_value	{ get; set; }

	public int dungeon_icon	{ get; set; }
	public string dungeon_type	{ get; set; }
	public string dungeon_name_jp ;

	public string dungeon_name_en ;

	public string dungeon_name	
	{
		get
		{
			if(ProgressGlobalData.instance.lang == GameLanguege.jp)
				return dungeon_name_jp;
			else if(ProgressGlobalData.instance.lang == GameLanguege.kr)
				return dungeon_name_kr;
			else
				return dungeon_name_en;
		}
	}

	/// <summary>
	/// Same jp, kr, otherwise English rule as dungeon_name, though its Korean column is declared
	/// near the top and the other two just below.
	/// </summary>
	public string desc	{ get {
			if(ProgressGlobalData.instance.lang == GameLanguege.jp)
				return desc_jp;
			else if(ProgressGlobalData.instance.lang == GameLanguege.kr)
				return desc_kr;
			else
				return desc_en; } }
	public string desc_jp ;
	public string desc_en ;

	public int limit_enter_number	{ get; set; }
	public int limit_extra_enter_number	{ get; set; }
	public double need_cash_extra_enter { get; set; }

	public int recommend_level	{ get; set; }
	public int bg_theme	        { get; set; }
	public int stage_count	    { get; set; }

	public int monster_group1	{ get; set; }
	public int monster_group2	{ get; set; }
	public int monster_group3	{ get; set; }
	public int boss_group	    { get; set; }

	public int firstclear_gift_type	{ get; set; }
	public double firstclear_gift_value	{ get; set; }

	/// <summary>
	/// Three normal gift slots each pair a type with a min and a max, stored as given; nothing here
	/// checks that min does not exceed max.
	/// </summary>
	public int normal_gift_type_1	{ get; set; }
	public double normal_gift_min_1	{ get; set; }
	public double normal_gift_max_1	{ get; set; }

	public int normal_gift_type_2	{ get; set; }
	public double normal_gift_min_2	{ get; set; }
	public double normal_gift_max_2	{ get; set; }

	public int normal_gift_type_3	{ get; set; }
	public double normal_gift_min_3	{ get; set; }
	public double normal_gift_max_3	{ get; set; }

	public int EventID_start	{ get; set; }
	public int EventID_beforeBoss	{ get; set; }
	public int EventID_endStage		{ get; set; }

	public override string ToString()
	{
		// Prints only the localized dungeon_name and desc.
		return string.Format ("[xmlProgressDungeonData: dungeon_name={0}, desc={1}]", dungeon_name, desc);
	}
}




/// <summary>
/// Quest row made of public fields; quest_type is text while quest_value, reward_type and
/// reward_value are integers, and name and desc follow the shared language rule.
/// </summary>
public class xmlProgressDailyQuest
{
	public int index;
	public string icon;

	public string quest_type;
	public int quest_value;

	public int reward_type;
	public int reward_value;

	public string name_kr;
	public string name_jp;
	public string name_en;

	public string name
	{
		get
		{
			if(ProgressGlobalData.instance.lang == GameLanguege.jp)
				return name_jp;
			else if(ProgressGlobalData.instance.lang == GameLanguege.kr)
				return name_kr;
			else
				return name_en;
		}
	}

	public string desc_kr;
	public string desc_jp;
	public string desc_en;

	public string desc
	{
		get
		{
			if(ProgressGlobalData.instance.lang == GameLanguege.jp)
				return desc_jp;
			else if(ProgressGlobalData.instance.lang == GameLanguege.kr)
				return desc_kr;
			else
				return desc_en;
		}
	}
}




/// <summary>
/// Shop entry with a localized name and desc and many count and price columns, each stored as
/// given.
/// </summary>
public class xmlProgressShopData
{
	public int index	{ get; set; }
	public int tap      { get; set; }

	public string name
	{
		get
		{
			if(ProgressGlobalData.instance.lang == GameLanguege.jp)
				return name_jp;
			else if(ProgressGlobalData.instance.lang == GameLanguege.kr)
				return name_kr;
			else
				return name_en;
		}
	}

	public string name_kr	{ get; set; }
	public string name_jp	{ get; set; }
	public string name_en	{ get; set; }


	public int name_index	{ get; set; }

	public string desc
	{
		get
		{
			if(ProgressGlobalData.instance.lang == GameLanguege.jp)
				return desc_jp;
			else if(ProgressGlobalData.instance.lang == GameLanguege.kr)
				return desc_kr;
			else
				return desc_en;
		}
	}

	public string desc_kr	{ get; set; }
	public string desc_jp	{ get; set; }
	public string desc_en	{ get; set; }

	public int desc_index	{ get; set; }

	public int count_cash	{ get; set; }
	public int bonus_cash	{ get; set; }
	public int count_time	{ get; set; }
	public int count_box	{ get; set; }
	/// <summary>
	/// Flags such as is_remove_ads and is_only_one are stored as ints, not bools, so callers test
	/// them against numbers.
	/// </summary>
	public int is_remove_ads	{ get; set; }
	public int is_remove_movie_ads	{ get; set; }
	public int is_only_one	        { get; set; }
	public int bonus_buff_time      { get; set; }
	public int count_nyanco	{ get; set; }
	public int count_item_1	{ get; set; }
	public int count_item_2	{ get; set; }
	public int count_item_3	{ get; set; }
	public int count_item_4	{ get; set; }
	public int count_item_5	{ get; set; }
	public int count_item_6	{ get; set; }
	public int count_badge	{ get; set; }
	public int price_won	{ get; set; }
	public int price_yen	{ get; set; }
	/// <summary>
	/// price_dollar is a float while price_won and price_yen are integers.
	/// </summary>
	public float price_dollar	{ get; set; }
    public int special_item { get; set; }
    public int tap_order { get; set; }

    public override string ToString()
	{
		// name_test in the output holds the localized name; desc, count_time, count_box,
		// count_badge, special_item and tap_order are not printed.
		return string.Format ("[xmlProgressShopData: index={0}, tap={1}, name_test={2}, name_index={3}, count_cash={4}, bonus_cash={5}, is_remove_ads={6}, is_remove_movie_ads={7}, is_only_one={8}, bonus_buff_time={9}, count_nyanco={10}, count_item_1={11}, count_item_2={12}, count_item_3={13}, count_item_4={14}, count_item_5={15}, count_item_6={16}, price_won={17}, price_yen={18}, price_dollar={19}]", index, tap, name, name_index, count_cash, bonus_cash, is_remove_ads, is_remove_movie_ads, is_only_one, bonus_buff_time, count_nyanco, count_item_1, count_item_2, count_item_3, count_item_4, count_item_5, count_item_6, price_won, price_yen, price_dollar);
	}
}




/// <summary>
/// Global skill row whose text getter is title rather than name; title and desc both use the shared
/// jp, kr, otherwise English rule.
/// </summary>
public class xmlProgressGlobalSkills
{
	public int index	;
	public string title_kr	;
	public string desc_kr	;
	public string title_jp	;
	public string desc_jp	;
	public string title_en	;
	public string desc_en	;
	public float cooltime	;
	public float active_time	;
	/// <summary>
	/// value1, value2 and the two levelup curve values are doubles kept as given; this record does
	/// no level arithmetic.
	/// </summary>
	public double value1	;
	public double value2	;
	public int open_stage	;
	public int buy_type	;
	public int levelup_type	;
	public double buy_cost	;
	public double levelup_cost	;
	public int maxLevel	;
	public double levelup_curve_value1	;
	public double levelup_curve_value2;
	public string icon_name	;
	public int buff_index	;

	public string title
	{
		get
		{
			if(ProgressGlobalData.instance.lang == GameLanguege.jp)
				return title_jp;
			else if(ProgressGlobalData.instance.lang == GameLanguege.kr)
				return title_kr;
			else
				return title_en;
		}
	}

	public string desc
	{
		get
		{
			if(ProgressGlobalData.instance.lang == GameLanguege.jp)
				return desc_jp;
			else if(ProgressGlobalData.instance.lang == GameLanguege.kr)
				return desc_kr;
			else
				return desc_en;
		}
	}
}




/// <summary>
/// No language columns or getters: name, desc_summon and desc_levelup are single strings returned
/// exactly as stored.
/// </summary>
public class xmlProgressPremiumLvUP_Equip
{
	public int index	;
	public string name	;
	public string icon_name	;
	public double firstvalue	;
	public double levelup_value	;
	public int maxlevel	;
	public int buy_cost	;
	public int levelup_cost	;
	public int levelup_cost_step	;
	public string desc_summon	;
	public string desc_levelup	;
}



/// <summary>
/// Two text columns per index with no language variants.
/// </summary>
public class xmlProgressTitleDrip
{
    public int index { get; set; }

    public string text_1 { get; set; }
    public string text_2 { get; set; }
}



/// <summary>
/// Holds only a Korean name column and no getter, so the text does not change with lang.
/// </summary>
public class xmlProgressProfileInfo
{
    public int index { get; set; }

    public string icon_name { get; set; }
    public string name_kr { get; set; }

    public int defaultProfile { get; set; }
}



/// <summary>
/// Language columns here are named kr, jp and en, and no getter chooses among them, so the caller
/// must pick one.
/// </summary>
public class xmlProgressStringSet
{
    public int index { get; set; }

    public string kr { get; set; }
    public string jp { get; set; }
    public string en { get; set; }
}



/// <summary>
/// Has only Korean and Japanese text: jp gives desc_jp, and every other language, English included,
/// gives desc_kr.
/// </summary>
public class xmlServerString
{
	public int index;

	public string desc_kr;
	public string desc_jp;

	public string desc
	{
		get
		{
			if(ProgressGlobalData.instance.lang == GameLanguege.jp)
				return desc_jp;
			else
				return desc_kr;
		}
	}
}
