/*
 * Builds the dungeon menu: a grid of unlocked dungeon entries, plus detail pages for event or
 * contact dungeons and for survival dungeons. OpenPage activates one page object and then fills
 * it, either the list through Init and LoadDungeonTap or a detail page from enterDungeon. A
 * dungeon is added when CheckOpen_And_InsertDungeonList finds its entry requirement met by the
 * player's clears, stage progress, hero costumes or pet flags. InsertDungeonList then adds it,
 * skipping any record already in dungeonList. RefreshDungeonList rescans every record and shows a
 * toast naming the newly added ones, while oldPage stops Init from rebuilding a tab that is
 * already loaded.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProgressDungeonMenu : MonoBehaviour
{
	public GameObject dungeonInfoPrefab;
    public UIScrollView dungeonScrollView; 
	public UIGrid dungeonGrid;

	public GameObject  duneonPopupPrefab;

	/// <summary>
	/// Page index last passed to OpenPage; Open reopens this page.
	/// </summary>
	int progressDungeon;
	/// <summary>
	/// Entries now in the grid; their thisIndex values are checked to reject duplicates.
	/// </summary>
	List<ProgressDungeonInfo> dungeonList = new List<ProgressDungeonInfo>( );

	/// <summary>
	/// Starts at -1 so the first Init call loads whatever page it is given.
	/// </summary>
	int oldPage = -1;

	/// <summary>
	/// OpenPage uses index 0 for the list, 1 for the event or contact detail and 2 for the survival
	/// detail, and deactivates every other entry.
	/// </summary>
	public GameObject[] pages;
	//일반 던전 페이지
	public UILabel normalNameLabel; //던전 이름
	public UILabel normalDescLabel; //던전 부가설명
	public ProgressDungeonBar dungeonBar; //Slider
	public UILabel normalRewardTextLabel; //보상 텍스트 (얻을수있는 아이템) 
	
	//생존 던전 페이지
	public UILabel survivalNameLabel; //던전 이름
	public UILabel survivalDescLabel; //던전 부가설명
	
	public UILabel topScoreDescLabel; //최고 점수 텍스트
	public UILabel myTopScoreDescLabel; //내 최고 점수 텍스트
	public UILabel myScoreDescLabel; //깬 점수 텍스트
	
	public UILabel topScoreLabel; //최고점수
	public UILabel myTopScoreLabel; //내가 세운 최고점수
	public UILabel myScoreLabel; //내가 깬 점수

	public UILabel noDungeonLabel; //아직도 던전이 없어요 텍스트

	public UILabel survivalRewardTextLabel; //보상 텍스트 (얻을수있는 아이템) 
	

	/// <summary>
	/// Set only by ReOpenDungeon; both detail pages read it without a null check, so pages 1 and 2
	/// need ReOpenDungeon with data first.
	/// </summary>
	xmlProgressDungeonData enterDungeon; //입장가능한 던전 정보
	
	bool isNormalInited = false;
	
	//일반 던전
	public ProgressRewardSlot normalFirstReward; //첫번째 줄의 첫번째 보상
	public ProgressRewardSlot normalReward_1; //첫번째 줄의 두번째 보상
	public ProgressRewardSlot normalReward_2; //첫번째 줄의 세번째 보상
	
	//생존 던전
	public ProgressRewardSlot survivalFirstReward; //첫번째 줄의 첫번째 보상
	public ProgressRewardSlot survivallReward_1; //첫번째 줄의 두번째 보상
	public ProgressRewardSlot survivallReward_2; //첫번째 줄의 세번째 보상

	public ProgressClearTicketBox ticketBox;

	List<ProgressRewardSlot> rewardSlotList = new List<ProgressRewardSlot>( ); //보상 리스트


	#region 유니티 불림 함수

	bool isFirstOpen = true;
	
	void Start()
	{
	}
	
	void Update()
	{
	}
	#endregion
	#region 외부 호출 함수
	
	/// <summary>
	/// A null argument opens the list page; "event" or "contact" opens page 1 and "survival" opens
	/// page 2. Any other type stores the data but opens no page.
	/// </summary>
	public void ReOpenDungeon( xmlProgressDungeonData data = null)
	{	
		if( data == null )
		{
			OpenPage( 0 );
		}
		else
		{
			enterDungeon = data;
			if( data.dungeon_type == "event" || data.dungeon_type == "contact" )
			{
				OpenPage( 1 );
			}
			else if( data.dungeon_type == "survival" )
			{
				OpenPage( 2 );
			}
		}
		
		
	}
	
	//페이지 오픈 (던전)
	public void OpenPage( int page)
	{
		// Saved so Open can restore it; only pages[page] stays active, so a page index out of
		// range deactivates them all.
		progressDungeon = page;
		for( int i = 0; i < pages.Length; i++ )
		{
			if( i == page )
			{
				pages[i].SetActive( true );
			}
			else
			{
				pages[i].SetActive( false );
			}
		}
		
		
		// OpenDungeonPage(0) reaches LoadDungeonTap(0), which loads records of every type, not
		// only normal ones.
		if( page == 0 )		//일반 던전
		{
			OpenDungeonPage(0);
		}
		else if( page == 1 )	//이벤트 던전
		{
			OpenNormalDungeonPage(); //enterDungeon을 매니저에서 받는 곳입니다. enterDungeon.index 가 인덱스 넘버입니다.
		}
		else if( page == 2 )	//생존 던전
		{
			OpenSurvivalDungeon(); //enterDungeon을 매니저에서 받는 곳입니다. enterDungeon.index 가 인덱스 넘버입니다.
		}
		// On detail pages dungeonList still holds whatever the last list load left, and that
		// decides this label.
		if( dungeonList.Count > 0 )
		{
			noDungeonLabel.gameObject.SetActive( false );
		}
		else
		{
			noDungeonLabel.gameObject.SetActive( true );
		}

		
	}

	public void OpenDungeonPage( int page )
	{
		Init( page );
	}

	public bool CheckOpen_And_InsertDungeonList( int _arry )
	{
		Debug.Log(ProgressGlobalData.instance.dbOfflineDungeons[ _arry ].require_enter_type);
		// Returns true only when the dungeon is unlocked and newly inserted; a locked dungeon, an
		// unknown requirement type or one already listed all give false.
		if( ProgressGlobalData.instance.dbOfflineDungeons[ _arry ].require_enter_type == "clear_dungeon" )
		{
			if( ProgressGlobalData.instance.playInfo_CoreDungeon.GetClearCountDungeon( (int)ProgressGlobalData.instance.dbOfflineDungeons[ _arry ].require_enter_value ) > 0 )
			{
				return InsertDungeonList( _arry );
			}
		}
		else if( ProgressGlobalData.instance.dbOfflineDungeons[ _arry ].require_enter_type == "clear_stage" )
		{
			Debug.Log("dddddddd1");
				// Example: require_enter_value 30 unlocks once the last cleared main stage is 30
				// or more.
				if( ProgressGlobalData.instance.playInfo_CoreDungeon.lastestClearMainStage >= ProgressGlobalData.instance.dbOfflineDungeons[ _arry ].require_enter_value )
			{
				Debug.Log("dddddddd2");

				return InsertDungeonList( _arry );
			}
		}
		else if( ProgressGlobalData.instance.dbOfflineDungeons[ _arry ].require_enter_type == "has_costumeset" )
		{
			// Clearing this dungeon once keeps it open even if the costume set is no longer worn.
			if( ProgressGlobalData.instance.playInfo_CoreDungeon.GetClearCountDungeon( ProgressGlobalData.instance.dbOfflineDungeons[ _arry ].index ) > 0 )
			{
				return InsertDungeonList( _arry );
			}
			// All four hero slots, 0 to 3, must wear a costume whose prefab_index equals
			// require_enter_value; the first hero that fails returns false.
			for( int i = 0; i < 4; i++ )
			{
				if( ProgressGlobalData.instance.GetHeroInfo( i ).equipedCostumeID <= 0 )
				{
					return false;
				}
				if( ProgressGlobalData.instance.FindCostume( ProgressGlobalData.instance.GetHeroInfo( i ).equipedCostumeID ) == null )
				{
					return false;
				}
				if( ProgressGlobalData.instance.FindCostume( ProgressGlobalData.instance.GetHeroInfo( i ).equipedCostumeID ).prefab_index != ProgressGlobalData.instance.dbOfflineDungeons[ _arry ].require_enter_value )
				{
					return false;
				}

			}
			return InsertDungeonList( _arry );
		}
		else if( ProgressGlobalData.instance.dbOfflineDungeons[ _arry ].require_enter_type == "has_pet_costume" )
		{
			if( ProgressGlobalData.instance.playInfo_CoreDungeon.GetClearCountDungeon( ProgressGlobalData.instance.dbOfflineDungeons[ _arry ].index ) > 0 )
			{
				return InsertDungeonList( _arry );
			}
			// Only the values 1 and 5 have a pet flag; any other value stays locked unless the
			// dungeon was cleared before.
			if( ProgressGlobalData.instance.dbOfflineDungeons[ _arry ].require_enter_value == 1 && ProgressGlobalData.instance.isSpecialPet_1 )
			{
				return InsertDungeonList( _arry );
			}
			else if( ProgressGlobalData.instance.dbOfflineDungeons[ _arry ].require_enter_value == 5 && ProgressGlobalData.instance.isSpecialPet_5 )
			{
				return InsertDungeonList( _arry );
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// Tab numbers differ from OpenPage: 0 lists all records, 1 event, 2 contact and 3 survival,
	/// and any other value leaves the list empty.
	/// </summary>
	public void LoadDungeonTap( int _page )
	{
		// Each entry's Remove runs before Clear so its object is destroyed and not just dropped
		// from the list.
		for( int i = 0; i < dungeonList.Count; ++i )
		{
			dungeonList[ i ].Remove();
		}
		
		dungeonList.Clear();
		if( _page == 0 )
		{
			for( int i = 0; i < ProgressGlobalData.instance.dbOfflineDungeons.Count; i++ )
			{
				CheckOpen_And_InsertDungeonList( i );
			}
		}
		else if( _page == 1 )
		{
			for( int i = 0; i < ProgressGlobalData.instance.dbOfflineDungeons.Count; i++ )
			{
				if( ProgressGlobalData.instance.dbOfflineDungeons[i].dungeon_type == "event" )
				{
					CheckOpen_And_InsertDungeonList( i );
				}
			}
		}
		else if( _page == 2 )
		{
			for( int i = 0; i < ProgressGlobalData.instance.dbOfflineDungeons.Count; i++ )
			{
				if( ProgressGlobalData.instance.dbOfflineDungeons[i].dungeon_type == "contact" )
				{
					CheckOpen_And_InsertDungeonList( i );
				}
			}
		}
		else if( _page == 3 )
		{
			for( int i = 0; i < ProgressGlobalData.instance.dbOfflineDungeons.Count; i++ )
			{
				if( ProgressGlobalData.instance.dbOfflineDungeons[i].dungeon_type == "survival" )
				{
					CheckOpen_And_InsertDungeonList( i );
				}
			}
		}
	}

	public void RefreshDungeonList( int stage, bool pressRefresh = false )
	{
		bool isRefresh = false;
		string dungeon_name = string.Empty;
		int index = 0;
		for( int i = 0; i < ProgressGlobalData.instance.dbOfflineDungeons.Count; i++ )
		{
			if( CheckOpen_And_InsertDungeonList( i ) )
			{
				isRefresh = true;
				// Once index becomes 3 it stays 3, so the tutorial check below fires if dungeon 3
				// was among several newly opened ones, e.g. indices 3 then 5 leave 3.
				if( index != 3 )
					index = ProgressGlobalData.instance.dbOfflineDungeons[ i ].index;
				dungeon_name += ( dungeon_name == string.Empty ? string.Empty : ", " ) + ProgressGlobalData.instance.dbOfflineDungeons[ i ].dungeon_name;
			}
		}

		if( isRefresh )
		{
			// When the first-dungeon tutorial is active and dungeon 3 just opened, the tutorial
			// moves to sub-page 11 and saves it.
			if( ProgressManager.instance.tutorialManager.isFirstDungeon && index == 3 )
			{
				ProgressManager.instance.tutorialManager.tutorialSubPage = 11;
				ProgressManager.instance.tutorialManager.SaveSubPage();
			}

			// Names are joined with ", " (e.g. "A, B") under string 313; the grid is repositioned
			// because new children were added.
			ProgressManager.instance.ShowToastMessage( string.Format( "{0}\n\n<{1}>", ProgressStringSet.instance.GetString( 313 ), dungeon_name ), ProgressToast.ToastType.ToastType_2sec );
			dungeonGrid.Reposition();
		}
	}

	/// <summary>
	/// Duplicates are found by the record's index field, not by its array position.
	/// </summary>
	bool InsertDungeonList( int _arry )
	{
		for( int i = 0; i < dungeonList.Count; i++ )
		{
			if( dungeonList[i].thisIndex == ProgressGlobalData.instance.dbOfflineDungeons[ _arry ].index )
			{
				return false;
			}
		}

		ProgressDungeonInfo info = NGUITools.AddChild( dungeonGrid.gameObject, dungeonInfoPrefab ).GetComponent<ProgressDungeonInfo>();
		// Named from array position plus one with three digits, e.g. _arry 4 gives "005".
		info.name = string.Format( "{0:000}", ( _arry + 1 ) ); 
		// OpenDungeonPopup is referenced here only by its name string, so the two must keep
		// matching.
		info.Init( ProgressGlobalData.instance.dbOfflineDungeons[ _arry ].index, true, this , "OpenDungeonPopup" );
		dungeonList.Add( info );

		return true;
	}

	/// <summary>
	/// Rebuilds only when the page changes; calling again for the same page keeps the existing
	/// entries, and new unlocks come from RefreshDungeonList instead.
	/// </summary>
	public void Init( int _page )
	{
		if( _page != oldPage )
		{
			LoadDungeonTap( _page );
			oldPage = _page;
			
			dungeonGrid.Reposition();
			
			dungeonScrollView.ResetPosition();
		}
	}

	public void RefreshTicket()
	{
		ticketBox.RefreshCount();
	}

	//이벤트 던전
	public void OpenNormalDungeonPage()
	{
		normalNameLabel.text = enterDungeon.dungeon_name;
		// The regex pattern \n matches real newline characters, so the description shows as one
		// line with spaces.
		normalDescLabel.text = System.Text.RegularExpressions.Regex.Replace( enterDungeon.desc, "\\n", " " );


		// The bar runs from the event's end stage and the current wave; UpdateDungeonBar moves it
		// later.
		dungeonBar.Init( enterDungeon.EventID_endStage, ProgressManager.instance.curWave );

		RemoveAllRewardSlot();
		
		//첫 보상
		if( ProgressGlobalData.instance.playInfo_CoreDungeon.GetClearCountDungeon( enterDungeon.index ) > 0 )
		{
			// The third argument is true when this dungeon was cleared at least once, otherwise
			// false.
			normalFirstReward.Set( (ProgressPrizeType)enterDungeon.firstclear_gift_type, enterDungeon.firstclear_gift_value, true );
		}
		else
		{
			normalFirstReward.Set( (ProgressPrizeType)enterDungeon.firstclear_gift_type, enterDungeon.firstclear_gift_value ,false );
		}

		//나머지 보상
		if( enterDungeon.normal_gift_type_1 > 0 )
		{
			// A gift type of 0 or less hides the slot.
			normalReward_1.Set( (ProgressPrizeType)enterDungeon.normal_gift_type_1, enterDungeon.normal_gift_min_1, enterDungeon.normal_gift_max_1 );
		}
		else
		{
			normalReward_1.gameObject.SetActive( false );
		}
		if( enterDungeon.normal_gift_type_2 > 0 )
		{
			normalReward_2.Set( (ProgressPrizeType)enterDungeon.normal_gift_type_2, enterDungeon.normal_gift_min_2, enterDungeon.normal_gift_max_2 );
		}
		else
		{
			normalReward_2.gameObject.SetActive( false );
		}		
	}	
	
	//생존 던전
	public void OpenSurvivalDungeon()
	{
		survivalNameLabel.text = enterDungeon.dungeon_name;
		survivalDescLabel.text = System.Text.RegularExpressions.Regex.Replace( enterDungeon.desc, "\\n", " " );
		

		RemoveAllRewardSlot();
	}
	
	public void UpdateMyScore( double score ) //깨고있는 스코어
	{
	}
	
	void RemoveAllRewardSlot()
	{
		for( int i = 0; i < rewardSlotList.Count; i++ )
		{
			rewardSlotList[i].Remove();
		}
		rewardSlotList.Clear();
	}
	
	public void UpdateDungeonBar( int currentStage )
	{
		dungeonBar.UpdateStage( currentStage );
	}

	public void RefreshAllButton()
	{
		for( int i = 0; i < dungeonList.Count; i++ )
		{
			dungeonList[i].UpdateEnterButton();
		}
	}

	/// <summary>
	/// Restores the last page, then rescans every record so that dungeons unlocked since then are
	/// added and announced.
	/// </summary>
	public void Open()
	{
		OpenPage( progressDungeon );
		RefreshDungeonList( ProgressGlobalData.instance.playInfo_CoreDungeon.lastestClearMainStage, true );
	}

	/// <summary>
	/// index is the dungeon record index that the entry passes back; the popup prefab opens, then
	/// DungeonPopup gets that index.
	/// </summary>
	void OpenDungeonPopup( int index )
	{
		string titleText = ProgressStringSet.instance.GetString( 45 );
		ProgressNonButtonPopup popup = ProgressPopupManager.instance.OpenPopup( duneonPopupPrefab, titleText,
		                                                                       string.Empty, null, ProgressStringSet.instance.GetString( 148 ), string.Empty, true );
		popup.GetComponent<DungeonPopup>().Init( index );
	}

	public void OnClickGiveUp()
	{
		ProgressManager.instance.OpenRetry();
	}
	#endregion
}
