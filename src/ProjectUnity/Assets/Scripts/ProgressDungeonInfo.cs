/*
 * This is a list item for one dungeon. Init looks up the dungeon's data by index, fills the labels
 * and wires the info button. It then calls UpdateEnterButton, which works out the remaining free
 * and paid entries from today's tries and shows the new/clear marks from the lifetime counts.
 * OnClickEnter uses those cached counts to choose a popup. The popup is a block, a "no entries"
 * notice, or an AskClearPopup whose callbacks are CallbackYes_ClearDungeon (ticket clear) and
 * CallbackYes_EnterDungeon. Each accepted path records a try in today's info and in
 * playInfo_CoreDungeon, then refreshes the button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ProgressDungeonInfo : MonoBehaviour 
{
	public UIButton buttonEnter;
	public UIButton buttonInfo;

	public UILabel labelName;
	public UILabel labelDesc;
	public UILabel labelFirstCondition;
	public UILabel labelEnter;
	public UILabel labelFreeEnterCount;

	public UILabel labelReward;

	public UISprite	dungeonIconPic;
	public UISprite	dungeonIcon_ClearMark;
	public UISprite	dungeonIcon_NewMark;

	public int thisIndex;

	/// <summary>
	/// These defaults are replaced in Init by the dungeon's limit_enter_number and
	/// limit_extra_enter_number.
	/// </summary>
	private int		maxTryCountNormal 	= 3;
	private int		maxTryCountCash 	= 3;

	/// <summary>
	/// Lifetime counts cached by UpdateEnterButton; OnClickEnter reads them, so UpdateEnterButton
	/// must have run first, which Init ensures.
	/// </summary>
	private int 	totalTryCount		= 0;
	private int 	totalClearCount		= 0;

	/// <summary>
	/// Remaining entries for today; the free count goes negative once today's tries exceed the free
	/// limit.
	/// </summary>
	private int		curTryCountNormal 	= 0;
	private int		curTryCountCash 	= 0;

	private xmlProgressDungeonData		dungeonData;

	private	bool	updateTimeLabel = false;

	public UILabel		labelCashEnterCount;
	public UILabel		labelCashEnterPrice;

	public UISprite 	spriteCash;

	public UILabel		labelDifficult;

	void Start() 
	{
		this.labelReward.text = ProgressStringSet.instance.GetString (64);
		this.dungeonIcon_ClearMark.spriteName = "Img_UI_Complite_eng";
		this.dungeonIcon_ClearMark.MakePixelPerfect ();
	}
	
	void Update () 
	{
	
	}
	
	/// <summary>
	/// dungeonData must be found first, because GetIconName and the entry limits read it.
	/// UpdateEnterButton runs last, after the limits are set. The info button delegate hands
	/// thisIndex to target's methodName.
	/// </summary>
	public void Init( int index, bool isOpend, MonoBehaviour target, string methodName )
	{
		thisIndex = index;
		dungeonData = ProgressGlobalData.instance.FindDungeonData (thisIndex);

		dungeonIconPic.spriteName = GetIconName ();

		maxTryCountNormal = dungeonData.limit_enter_number;
		maxTryCountCash = dungeonData.limit_extra_enter_number;

		labelName.text = dungeonData.dungeon_name;
		labelDesc.text = dungeonData.desc;
		// The bracketed hex codes are NGUI colour tags around the recommended level and the
		// localized word for stage.
		if (ProgressGlobalData.instance.lang == GameLanguege.jp) 
		{
			labelDifficult.text = string.Format ("[0095FFFF]{0}[-] [C4C4C4FF]ステージ[-]", dungeonData.recommend_level);
		}
		else 
		{
			labelDifficult.text = string.Format ("[0095FFFF]{0}[-] [C4C4C4FF]Stage[-]", dungeonData.recommend_level);
		}

		SetOpened (isOpend);

		UIController.instance.MakeEventDelegate( this.buttonInfo, target, methodName, thisIndex );

		UpdateEnterButton ();
	}

	public void SetOpened( bool isOpened )
	{
	}

	/// <summary>
	/// Survival dungeons and a dungeon already in progress (curDungeonIndex not 0) get a blocking
	/// notice before any entry counts are checked.
	/// </summary>
	public void OnClickEnter()
	{
		if (this.dungeonData.dungeon_type == "survival") {

			ProgressPopupManager.instance.OpenPopup (ProgressStringSet.instance.GetString (444), 
			ProgressStringSet.instance.GetString (447),
			null, ProgressStringSet.instance.GetString (148), null, true);
		} else if (ProgressManager.instance.curDungeonIndex != 0) {

			ProgressPopupManager.instance.OpenPopup (ProgressStringSet.instance.GetString (444), 
				ProgressStringSet.instance.GetString (448),
				null, ProgressStringSet.instance.GetString (148), null, true);
		} else {

			// Before the first clear, only free entries matter. With none left, the notice text
			// depends on offline mode. Otherwise the ask popup offers a ticket clear or an entry.
			if( totalClearCount <= 0 )
			{
				if (curTryCountNormal == 0 ) {
					if (ProgressGlobalData.instance.isOfflineMode) {
						ProgressPopupManager.instance.OpenPopup (ProgressStringSet.instance.GetString (444), 
							ProgressStringSet.instance.GetString (503),
							null, ProgressStringSet.instance.GetString (148), null, true);
					} else {
						ProgressPopupManager.instance.OpenPopup (ProgressStringSet.instance.GetString (444), 
							ProgressStringSet.instance.GetString (446),
							null, ProgressStringSet.instance.GetString (148), null, true);
					}
				} else {
					ProgressNonButtonPopup popup_base = ProgressPopupManager.instance.OpenPopup ("Progress Ask Clear Popup", ProgressStringSet.instance.GetString (444), 
						                                    string.Format (ProgressStringSet.instance.GetString (376), dungeonData.dungeon_name, curTryCountNormal),
						                                    null, ProgressStringSet.instance.GetString (383), string.Empty, true);
					popup_base.GetComponent<AskClearPopup> ().Init (this, "CallbackYes_ClearDungeon", "CallbackYes_EnterDungeon");
					popup_base.GetComponent<AskClearPopup> ().InitDungeon (thisIndex, curTryCountNormal, curTryCountCash);
				}
			}
			else
			{
				// After a first clear, the ask popup opens if either free or paid entries remain.
				if ( curTryCountNormal > 0 || curTryCountCash > 0 ) 
				{
					ProgressNonButtonPopup popup_base = ProgressPopupManager.instance.OpenPopup ("Progress Ask Clear Popup", ProgressStringSet.instance.GetString (444), 
						string.Format (ProgressStringSet.instance.GetString (376), dungeonData.dungeon_name, curTryCountNormal),
						null, ProgressStringSet.instance.GetString (383), string.Empty, true);
					popup_base.GetComponent<AskClearPopup> ().Init (this, "CallbackYes_ClearDungeon", "CallbackYes_EnterDungeon");
					popup_base.GetComponent<AskClearPopup> ().InitDungeon (thisIndex, curTryCountNormal, curTryCountCash);

				}
				else 
				{
					if (ProgressGlobalData.instance.isOfflineMode) {
						ProgressPopupManager.instance.OpenPopup (ProgressStringSet.instance.GetString (444), 
							ProgressStringSet.instance.GetString (503),
							null, ProgressStringSet.instance.GetString (148), null, true);
					} else {
						ProgressPopupManager.instance.OpenPopup (ProgressStringSet.instance.GetString (444), 
							ProgressStringSet.instance.GetString (446),
							null, ProgressStringSet.instance.GetString (148), null, true);
					}
				}
			}

		}
	}

	public void CallbackYes_GoCashShop()
	{
	}

	/// <summary>
	/// The entry is made and recorded before the button refresh; the cash cost
	/// need_cash_extra_enter is deducted last.
	/// </summary>
	public void CallbackYes_EnterDungeonExtra()
	{
		ProgressManager.instance.EnterDungeon (thisIndex, 1 );
		ProgressGlobalData.instance.todayInfo.SetDungeonTryCount (thisIndex);
		ProgressGlobalData.instance.playInfo_CoreDungeon.SetEnterEventDungeon (thisIndex);

		UpdateEnterButton ();
		ProgressGlobalData.instance.ChangeCash (-dungeonData.need_cash_extra_enter);
	}
		
	/// <summary>
	/// Needs at least one clear ticket. It halts the running game and records a try through
	/// SetEnterEventDungeon and today's info. It then counts a daily-quest clear, opens the clear
	/// popup whose button calls onReturnMainDungeon, and spends one ticket.
	/// </summary>
	public void CallbackYes_ClearDungeon()
	{
		ProgressPopupManager.instance.ClosePopup ();

		if (ProgressGlobalData.instance.curClearTicket > 0) {
		
			ProgressManager.instance.StopAllGame = true;
			ProgressGlobalData.instance.todayInfo.SetDungeonTryCount (thisIndex);
			ProgressGlobalData.instance.playInfo_CoreDungeon.SetEnterEventDungeon (thisIndex);

			UpdateEnterButton ();

			ProgressGlobalData.instance.dailyQuestManager.AddCountClearDungeon();
			ProgressNonButtonPopup popup = ProgressPopupManager.instance.OpenPopup ("Progress Dungeon Clear", string.Empty, string.Empty, this, ProgressStringSet.instance.GetString (148), "onReturnMainDungeon", false);
			popup.GetComponent<ProgressDungeonClearPopup> ().Set (thisIndex);
			ProgressPlayerModelInfoManager.instance.OpenAllPlayer ("Win");
			ProgressGlobalData.instance.ChangeClearTicket (-1f);
		}
		else 
		{
			ProgressPopupManager.instance.OpenPopup ( ProgressStringSet.instance.GetString (87), ProgressStringSet.instance.GetString (449), true );
		}
	}

	/// <summary>
	/// Only free entries allow this path; with none left a toast is shown and the popup stays open.
	/// </summary>
	public void CallbackYes_EnterDungeon()
	{
		if (curTryCountNormal > 0) {
			ProgressPopupManager.instance.ClosePopup ();
			ProgressManager.instance.EnterDungeon (thisIndex, 1);

			ProgressGlobalData.instance.todayInfo.SetDungeonTryCount (thisIndex);
			ProgressGlobalData.instance.playInfo_CoreDungeon.SetEnterEventDungeon (thisIndex);

			UpdateEnterButton ();
		} else {
			ProgressManager.instance.ShowToastMessage (ProgressStringSet.instance.GetString(450), 0);
		}
	}

	/// <summary>
	/// Returns to the first stage of the ten-stage block containing curMainStage - 1. For example,
	/// 37 gives 36, then 31; 41 gives 40, then 41.
	/// </summary>
	public void onReturnMainDungeon()
	{
		int main_stage = ProgressGlobalData.instance.playInfo_CoreDungeon.curMainStage - 1;
		int next_main_stage = ( main_stage / 10 ) * 10 + 1;
		ProgressManager.instance.uiManager.ReOpenDungeon (null);
		ProgressPopupManager.instance.ClosePopup (true);
		ProgressManager.instance.SaveGamePlayInstant (0, next_main_stage);
	}

	public void OnClickInfo()
	{
	}

	public void SetClear()
	{
	}

	/// <summary>
	/// Paid entries shrink only by how far today's tries overshoot the free limit. With limits 3/3:
	/// 2 tries leave 1 free and 3 paid; 4 tries leave -1 free and 2 paid.
	/// </summary>
	public void UpdateEnterButton()
	{
		int curTryRemain_normal = maxTryCountNormal;
		int curTryRemain_cash = maxTryCountCash;

		int tryCount = ProgressGlobalData.instance.todayInfo.GetDungeonTryCount (thisIndex);

		totalTryCount = ProgressGlobalData.instance.playInfo_CoreDungeon.GetTryCountDungeon (thisIndex);
		totalClearCount = ProgressGlobalData.instance.playInfo_CoreDungeon.GetClearCountDungeon (thisIndex);

		curTryRemain_normal -= tryCount;

		if (curTryRemain_normal < 0)
			curTryRemain_cash += curTryRemain_normal;


		curTryCountNormal = curTryRemain_normal;
		curTryCountCash = curTryRemain_cash;

		// With no free entries left, the paid count is shown only for a dungeon cleared before.
		// Otherwise label 374 is centred and the counter is hidden.
		if (curTryRemain_normal <= 0) 
		{
			if (curTryRemain_cash <= 0 || totalClearCount == 0 ) 
			{
				labelEnter.text = ProgressStringSet.instance.GetString(374);
				labelEnter.transform.localPosition = new Vector3 (0, 0);
				this.labelFreeEnterCount.gameObject.SetActive(false);
			}
			else 
			{
				this.labelFreeEnterCount.gameObject.SetActive(true);
				labelEnter.enabled = true;
				labelEnter.text = ProgressStringSet.instance.GetString(445);
				labelEnter.transform.localPosition = new Vector3 (0, 17);
				labelFreeEnterCount.text = string.Format(ProgressStringSet.instance.GetString(206), curTryRemain_cash );
			}
		} 
		else 
		{
			labelCashEnterPrice.gameObject.transform.parent.gameObject.SetActive(false);
			labelEnter.text = ProgressStringSet.instance.GetString(68);
			labelEnter.transform.localPosition = new Vector3 (0, 17);
			this.labelFreeEnterCount.gameObject.SetActive(true);
			this.labelFreeEnterCount.text = string.Format( ProgressStringSet.instance.GetString(373), curTryRemain_normal );
			this.spriteCash.enabled = false;
			labelCashEnterPrice.enabled = false;
			labelCashEnterCount.enabled = false;
		}

		// Icon marks: new if never tried, clear if cleared at least once, neither if tried but
		// never cleared.
		if( totalTryCount == 0 )
		{
			dungeonIcon_NewMark.gameObject.SetActive(true);
			this.dungeonIcon_ClearMark.gameObject.SetActive(false);
		}
		else
		{
			if (totalClearCount > 0)
			{
				dungeonIcon_NewMark.gameObject.SetActive(false);
				this.dungeonIcon_ClearMark.gameObject.SetActive(true);
			}
			else
			{
				dungeonIcon_NewMark.gameObject.SetActive(false);
				this.dungeonIcon_ClearMark.gameObject.SetActive(false);
			}
		}
	}

	public void Remove()
	{
		// Unparenting first takes the object out of its parent right away, since Destroy only
		// takes effect at the end of the frame.
		this.transform.parent = null;
		Destroy( this.gameObject);
	}

	string GetIconName()
	{
		// 100 미만이라면
		if (dungeonData.dungeon_icon < 100)
		{
			return dungeonData.dungeon_icon.ToString();
		}

		return "100";
	}
}
