/*
 * Drives one row of the achievements list. SetData fills the title, description, reward icon and
 * live progress text from the achievement record found by index, then sets the claim state through
 * RefreshButtonState. OnClickTakeReward claims the reward only when the achievement is cleared and
 * not yet taken, grants it through the global data according to the reward type, and redraws the
 * row. Every method fetches the record again through FindAchievementsDB using the stored index, so
 * SetData has to run before the others.
 */
using UnityEngine;

public class ProgressAchivementsBox : MonoBehaviour
{
	/// <summary>
	/// Key passed to FindAchievementsDB by all three methods; SetData assigns it.
	/// </summary>
	public int index;

	public UILabel labelTitle;

	public UISprite spriteIcon;

	public UILabel labelDesc;

	public UILabel labelCurrentState;

	public UISprite spriteRewardType;

	public UILabel labelState;

	public UILabel labelRewardCount;

	public UISprite spriteCompleteRibbon;

	/// <summary>
	/// Effect that is active only while the reward is ready to claim; RefreshButtonState turns it
	/// on and off.
	/// </summary>
	public GameObject takeVFX;

	// Use this for initialization
	private void Start ()
	{
	}

	// Update is called once per frame
	private void Update ()
	{
	}

	public void OnClickTakeReward ()
	{
		xmlProgressAchievements xmlProgressAchievements = ProgressGlobalData.instance.FindAchievementsDB (this.index);
		// A reward that is already taken is ignored, so repeated clicks after a claim do nothing.
		if (ProgressGlobalData.instance.playingInfomation.isAlreadyTakeReward (xmlProgressAchievements.index)) {
			return;
		}

		// An achievement that is not cleared also does nothing, and no message is shown for it.
		if (ProgressGlobalData.instance.playingInfomation.isClearAchievement (xmlProgressAchievements.index)) {
			// The claim is recorded before the reward is granted, and this record is what the
			// check above reads.
			ProgressGlobalData.instance.playingInfomation.Set_TakeRewards (xmlProgressAchievements.index);
			ProgressManager.instance.ShowToastMessage (ProgressStringSet.instance.GetString (242), ProgressToastMessageType.Green);
			// reward_type is cast to ProgressPrizeType. A type with no case here, such as Acce or
			// Consume, is still marked taken and still shows the toast, but grants nothing.
			switch ((ProgressPrizeType)xmlProgressAchievements.reward_type) {
			case ProgressPrizeType.Cash:
				ProgressGlobalData.instance.ChangeCash (xmlProgressAchievements.reward_value);
				break;

			case ProgressPrizeType.Gold:
				ProgressGlobalData.instance.ChangeGold (xmlProgressAchievements.reward_value);
				break;

			case ProgressPrizeType.Nyanco:
				ProgressGlobalData.instance.ChangeNyanco (xmlProgressAchievements.reward_value);
				break;

			case ProgressPrizeType.Cube:
				ProgressGlobalData.instance.ChangeCube (xmlProgressAchievements.reward_value);
				break;

			case ProgressPrizeType.Medal:
				ProgressGlobalData.instance.AddBadge (xmlProgressAchievements.reward_value);
				break;

			case ProgressPrizeType.Costume:
			{
				// Costume ids encode the hero in the hundreds: below 200 is hero 0, below 300 is
				// hero 1, below 400 is hero 2, and anything else stays 3. The last two digits are
				// the costume number. For 207: heroIndex is 1, castPlayerIndex is 7, and 6 is
				// passed to ChangePlayerCostume.
				int heroIndex = 3;
				int castPlayerIndex = xmlProgressAchievements.reward_value % 100;
				if (xmlProgressAchievements.reward_value < 200) {
					heroIndex = 0;
				} else if (xmlProgressAchievements.reward_value < 300) {
					heroIndex = 1;
				} else if (xmlProgressAchievements.reward_value < 400) {
					heroIndex = 2;
				}
				ProgressGlobalData.instance.BuyCostume (heroIndex, xmlProgressAchievements.reward_value);
				ProgressManager.instance.uiManager.RefreshCostume (xmlProgressAchievements.reward_value);
				ProgressManager.instance.ChangePlayerCostume (heroIndex, xmlProgressAchievements.reward_value, castPlayerIndex - 1);
				ProgressManager.instance.CalculateDungeonOpen (1);
				break;
			}
			}
			// Redraws this row at once so it shows the taken state.
			this.RefreshButtonState ();
		}
	}

	/// <summary>
	/// Three states, checked in this order. Taken shows text 303 with the ribbon and a grey reward
	/// icon. Cleared but not taken shows text 304 with a white icon and the effect on. Anything
	/// else shows text 305 with a grey icon. The ribbon is only ever shown here; SetData hides it.
	/// </summary>
	public void RefreshButtonState ()
	{
		xmlProgressAchievements xmlProgressAchievements = ProgressGlobalData.instance.FindAchievementsDB (this.index);
		if (ProgressGlobalData.instance.playingInfomation.isAlreadyTakeReward (xmlProgressAchievements.index)) {
			this.labelState.text = ProgressStringSet.instance.GetString (303);
			this.spriteCompleteRibbon.gameObject.SetActive (true);
			this.spriteRewardType.color = Color.gray;
            takeVFX.SetActive(false);
        } else if (ProgressGlobalData.instance.playingInfomation.isClearAchievement (xmlProgressAchievements.index)) {
			this.labelState.text = ProgressStringSet.instance.GetString (304);
			this.spriteRewardType.color = Color.white;
            takeVFX.SetActive(true);
        } else {
			this.labelState.text = ProgressStringSet.instance.GetString (305);
			this.spriteRewardType.color = Color.gray;
            takeVFX.SetActive(false);

		}
	}

	/// <summary>
	/// Maps a costume reward_value to its icon sprite name; only four ids have an icon, and any
	/// other id returns an empty name.
	/// </summary>
	public string GetCostumeIconName (int _costumeIndex)
	{
		switch (_costumeIndex) {
		case 7:
			return "Img_UI_Item_Costume_Hanbok_Nemo";
		case 207:
			return "Img_UI_Item_Costume_Hanbok_Tucker";
		case 307:
			return "Img_UI_Item_Costume_Hanbok_Nuri";
		case 407:
			return "Img_UI_Item_Costume_Hanbok_Ada";
		default:
			return string.Empty;
		}
	}

	public void SetData (int _index)
	{
		// The id is stored first because RefreshButtonState, called at the end, reads it.
		this.index = _index;
		xmlProgressAchievements xmlProgressAchievements = ProgressGlobalData.instance.FindAchievementsDB (_index);
		this.labelTitle.text = xmlProgressAchievements.GetName ();
		// The description text is a format string whose {0} is filled with the mission target
		// value.
		this.labelDesc.text = string.Format (xmlProgressAchievements.GetDesc (), xmlProgressAchievements.mission_value);
		ProgressPrizeType progressPrizeType = (ProgressPrizeType)xmlProgressAchievements.reward_type;
		// Set to false only for costumes, whose icon already shows what the reward is.
		bool showRewardCount = true;
		switch (progressPrizeType) {
		// Acce and Consume keep whatever sprite name the reward icon already had.
		case ProgressPrizeType.Acce:
			break;
		case ProgressPrizeType.Cash:
			this.spriteRewardType.spriteName = "Img_UI_Resource_Cash";
			break;
		case ProgressPrizeType.Gold:
			this.spriteRewardType.spriteName = "Img_UI_Resource_Coin";
			break;
		case ProgressPrizeType.Nyanco:
			this.spriteRewardType.spriteName = "Img_UI_Resource_NyangCo";
			break;
		case ProgressPrizeType.Cube:
			this.spriteRewardType.spriteName = "Img_UI_Cube";
			break;
		case ProgressPrizeType.Medal:
			this.spriteRewardType.spriteName = "Img_UI_Bedge";
			break;
		case ProgressPrizeType.Costume:
			this.spriteRewardType.spriteName = this.GetCostumeIconName (xmlProgressAchievements.reward_value);
			// Costume icons are in another atlas, so the atlas is swapped along with the sprite
			// name.
			this.spriteRewardType.atlas = ProgressManager.instance.GetAtlas (AtlasType.ui_atlas24);
			showRewardCount = false;
			break;
		case ProgressPrizeType.Consume:
			break;
		}
		// Resizes the sprite to the native size of the sprite it now shows.
		this.spriteRewardType.MakePixelPerfect ();
		if (showRewardCount) {
			this.labelRewardCount.text = NumberConverter.Convert (xmlProgressAchievements.reward_value);
		} else {
			// Only the label component is disabled, and nothing in this class enables it again.
			this.labelRewardCount.enabled = false;
		}
		this.spriteIcon.spriteName = xmlProgressAchievements.icon_name;
		this.spriteIcon.MakePixelPerfect ();
		// The ribbon starts hidden; RefreshButtonState shows it once the reward is taken.
		this.spriteCompleteRibbon.gameObject.SetActive (false);
		// Mission types 2 to 10 get a live progress line; any other type leaves labelCurrentState
		// unchanged.
		if (xmlProgressAchievements.mission_type == 2) {
			this.labelCurrentState.gameObject.SetActive (true);
			// totalPlayTime is truncated to whole seconds before dividing. For 7384 seconds: hours
			// is 2, the remainder is 184, minutes is 3, and each is shown with two digits.
			int hours = (int)ProgressGlobalData.instance.playingInfomation.totalPlayTime / 3600;
			int minutes = (int)ProgressGlobalData.instance.playingInfomation.totalPlayTime % 3600;
			minutes /= 60;
			this.labelCurrentState.text = string.Format ("現在：{0:00}時間{1:00}分", hours, minutes);
		} else if (xmlProgressAchievements.mission_type == 3) {
			this.labelCurrentState.gameObject.SetActive (true);
			this.labelCurrentState.text = string.Format (ProgressStringSet.instance.GetString (307), ProgressGlobalData.instance.playingInfomation.totalKilledMonster_Count);
		} else if (xmlProgressAchievements.mission_type == 4) {
			this.labelCurrentState.gameObject.SetActive (true);
			this.labelCurrentState.text = string.Format (ProgressStringSet.instance.GetString (307), ProgressGlobalData.instance.playingInfomation.totalKilledBoss_Count);
		} else if (xmlProgressAchievements.mission_type == 5) {
			this.labelCurrentState.gameObject.SetActive (true);
			this.labelCurrentState.text = string.Format (ProgressStringSet.instance.GetString (308), ProgressGlobalData.instance.playingInfomation.totalTabCount);
		} else if (xmlProgressAchievements.mission_type == 6) {
			this.labelCurrentState.gameObject.SetActive (true);
			this.labelCurrentState.text = string.Format (ProgressStringSet.instance.GetString (416), ProgressGlobalData.instance.playingInfomation.countAcending);
		} else if (xmlProgressAchievements.mission_type >= 7 && xmlProgressAchievements.mission_type <= 10) {
			int heroIndex = xmlProgressAchievements.mission_type - 7;
			int madeEquipCount = ProgressGlobalData.instance.FindHeroPacket (heroIndex).makeArmorList.Count + ProgressGlobalData.instance.FindHeroPacket (heroIndex).makeWeaponList.Count;
			this.labelCurrentState.gameObject.SetActive (true);
			this.labelCurrentState.text = string.Format (ProgressStringSet.instance.GetString (417), madeEquipCount);
		}
		// Applying the claim state last means a freshly filled row already shows its correct
		// button state.
		this.RefreshButtonState ();
	}
}
