/*
 * Shows a ranking popup by chaining three server requests through one callback, Recv. Init sends
 * the player's score, and the reply's rank is kept in myRank. That reply triggers the top-ranker
 * request, whose reply fills the upper grid and triggers the nearby-ranks request. The last reply
 * fills the lower grid with up to two players above and two below the player. Replies whose state
 * is not Finished are ignored.
 */
using UnityEngine;

public class RankListPopup : ProgressOneButtonPopup
{
	public GameObject RankInfoBoxPrefab;
	public UIScrollView scrollViewRanker;
	public UIGrid gridRanker;	
	public UIScrollView scrollViewMyRank;
	public UIGrid gridMyRank;

	/// <summary>
	/// This numbers the nearby list, so the score-update reply must arrive first; the request chain
	/// ensures that.
	/// </summary>
	private int myRank = 0;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void Init()
	{
		Send();
	}
	
	private void SetClose()
	{
		//취소버튼 닫기동작
		onClosedCallback += CloseThisPopup;
	}
	
	private void CloseThisPopup()
	{
	}
	
	public override void OnClickThis()
	{
		base.OnClickThis();
	}
	
	private void SetPage()
	{
	}

	private void Send()
	{
		// The last field sent as the score is the latest cleared main stage; Recv gets the reply.
		ProgressQuerryController.instance.UpdateSingleScore(ProgressUserAccountManager.instance.userid, ProgressGlobalData.instance.profileManager.currentNickName, ProgressGlobalData.instance.profileManager.curProfile_Index, ProgressGlobalData.instance.playInfo_CoreDungeon.lastestClearMainStage_Version3, Recv);
	}
	
	private void Recv(PID pid, BestHTTP.HTTPRequestStates state, string jsonData)
	{
        if (state == BestHTTP.HTTPRequestStates.Finished)
		{
			switch(pid)
			{
			case PID.PROGRESS_USER_SINGLE_RANK_UPDATE:
				ProgressUpdateMyRank pUpdateMyRank = LitJson.JsonMapper.ToObject<ProgressUpdateMyRank>(jsonData);
				
				myRank = pUpdateMyRank.rank;
				ProgressQuerryController.instance.GetSingleRanker_List(ProgressUserAccountManager.instance.userid, Recv);
				break;
			case PID.PROGRESS_USER_SINGLE_RANK_GETRANKER_LIST:
				// The next request is sent before this reply is parsed, so it is in flight while
				// the top list is built.
				ProgressQuerryController.instance.GetSingleMyRank_List(ProgressUserAccountManager.instance.userid, Recv);
				// 랭킹리스트로드
				ProgressRankDataPacket rankerList = LitJson.JsonMapper.ToObject<ProgressRankDataPacket>(jsonData);
				
				// Rows are numbered by list position (i+1). The loop stops at the first entry with
				// score 0 or less, so no later entry is shown.
				for(int i = 0; i < rankerList.rankerlist.Count; i++)
				{
					if( 0 < rankerList.rankerlist[i].score)
					{
						rank_box_controller rankbox = NGUITools.AddChild( gridRanker.gameObject, RankInfoBoxPrefab).GetComponent<rank_box_controller>();
						
						bool bIsMe = false;
						
						if(ProgressUserAccountManager.instance.userid == rankerList.rankerlist[i].userid)
							bIsMe = true;
						
						rankbox.Init(i+1, rankerList.rankerlist[i].score, rankerList.rankerlist[i].icon, rankerList.rankerlist[i].nick, rankerList.rankerlist[i].userid, bIsMe);
	
					}
					else
					{
						break;
					}					
				}
				
				gridRanker.Reposition();
				scrollViewRanker.ResetPosition();
				break;
			case PID.PROGRESS_USER_SINGLE_RANK_GET_MY_RANKING_LIST:
				// 내주변 랭킹리스트로드
				ProgressRankDataUpdownPacket myRankerList = LitJson.JsonMapper.ToObject<ProgressRankDataUpdownPacket>(jsonData);		
				// 내게임 아이디의 인덱스
				int meIndex = -1;
				
				// 앞에 2명
				int startIndex = 0;	
				// 뒤로 2명
				int endIndex = 0;	
				// 앞번호
				int beginNo = 0;
				
				// If the player is not in the list, every index stays 0 and no rows are added.
				for(int i = 0; i < myRankerList.rankerlist.Count; i++)
				{
					if(myRankerList.rankerlist[i].userid == ProgressUserAccountManager.instance.userid)					
					{
						meIndex = i;
						startIndex = meIndex - 2;
						
						if( 0 > startIndex)		startIndex = 0;
						
						endIndex = meIndex + 3;
						
						if(endIndex > myRankerList.rankerlist.Count)	endIndex = myRankerList.rankerlist.Count;
						
						// The first shown rank is counted back from myRank. Example: myRank 42,
						// meIndex 5 and startIndex 3 give beginNo 40, so rows read 40 to 44 when
						// the list has at least 8 entries.
						beginNo = myRank - (meIndex - startIndex);

						break;
					}
				}	
				int indexing = 0;
				for(int i = startIndex; i < endIndex; i++)
				{
					if(0 < myRankerList.rankerlist[i].score)
					{
						rank_box_controller rankbox = NGUITools.AddChild( gridMyRank.gameObject, RankInfoBoxPrefab).GetComponent<rank_box_controller>();
						
						bool bIsMe = false;
						
						if(ProgressUserAccountManager.instance.userid == myRankerList.rankerlist[i].userid)
							bIsMe = true;
						
						rankbox.Init( beginNo + indexing, myRankerList.rankerlist[i].score, myRankerList.rankerlist[i].icon, myRankerList.rankerlist[i].nickname, myRankerList.rankerlist[i].userid, bIsMe);
						
						indexing += 1;
					}
					else
					{
						break;
					}					
				}
				
				gridMyRank.Reposition();
				scrollViewMyRank.ResetPosition();
				
				// descLabel is hidden only at the end of the chain.
				descLabel.enabled = false;
				break;
			default:
				break;
			}
						
		}		
	}
}
