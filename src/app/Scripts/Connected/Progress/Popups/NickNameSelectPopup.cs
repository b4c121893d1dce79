/*
 * Lets the player pick a profile icon and enter a nickname, then saves it and opens the ranking
 * popup. Start lays out the title and fills the input with the current nickname, or with a prompt
 * when the stored name is "none". OnClickYes accepts 1 to 8 characters that include none of " [ ]
 * < > @, then saves the profile. Send checks the dungeon version before swapping this popup for
 * the rank popup. Recv chains the rank requests: rank update, then ranker list, then the player's
 * own rank list.
 */
using UnityEngine;

public class NickNameSelectPopup : ProgressTwoButtonPopup {

	public UIInput input;
	public UISprite titleIcon;
	public UISprite profileIcon;
	public string nickName;
	public bool bDefaultNickName;

	private bool bWaitRecv;

	
	
	// Use this for initialization
	void Start () {

		// Same row centring as the other popups, written as left edge plus widths. len is an int,
		// so an odd total width rounds the half down.
		int len = (titleIcon.width + titleLabel.width + 5) / 2;
		float posX = -len;
		float posX2 = posX + titleIcon.width;
		titleIcon.transform.localPosition = new Vector3 (posX2 - titleIcon.width/2,0, 0);
		posX2 = posX2 + 5 + titleLabel.width;
		titleLabel.transform.localPosition = new Vector3 (posX2 - titleLabel.width/2,0, 0);

		profileIcon.spriteName = ProgressGlobalData.instance.profileManager.GetCurrentIconName();
		// The input box allows up to 16 characters, but OnClickYes accepts at most 8.
		input.characterLimit = 16;
		if (ProgressGlobalData.instance.profileManager.currentNickName == "none") {
			bDefaultNickName = true;
			// This prompt is 13 characters long, so submitting it unchanged fails the length
			// check.
			nickName = "닉네임을 입력해 주세요.";
		} else {
			bDefaultNickName = false;
			nickName = ProgressGlobalData.instance.profileManager.currentNickName;
		}
		input.value = nickName;

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void OnClickChangeIcon()
	{
		if (bWaitRecv) {
			return;
		}

		// onCloseIconSelector is called by name when the icon popup closes, and it reloads the
		// chosen icon.
		ProgressPopupManager.instance.OpenPopup("ProgressProfilePopup", "아이콘선택", string.Empty, this, "선택", "onCloseIconSelector", true);
	}

	public void onCloseIconSelector () {
		profileIcon.spriteName	= ProgressGlobalData.instance.profileManager.GetCurrentIconName();	
	}

	private bool checkNickName(string _nickName)
	{
		// An empty name passes this check; OnClickYes rejects it earlier.
		foreach (char letter in _nickName.ToCharArray ()) {
			if (letter == '"')
				return false;
			if (letter == '[')
				return false;
			if (letter == ']')
				return false;
			if (letter == '<')
				return false;
			if (letter == '>')
				return false;
			if (letter == '@')
				return false;
		}

		return true;
	}
	
	public void OnClickYes()
	{
		nickName = input.value;

		if (nickName == string.Empty) {
			ProgressManager.instance.ShowToastMessage("닉네임은 1 ~ 8글자 사이입니다.");
			return;
		}

		if (nickName.Length > 8) {
			ProgressManager.instance.ShowToastMessage("닉네임은 1 ~ 8글자 사이입니다.");
			return;
		}

		if (!checkNickName (nickName)) {
			ProgressManager.instance.ShowToastMessage("사용할 수 없는 문자가 포함되어 있습니다.");
			return;
		}
		
		// The nickname is saved before Send, so it stays changed even when Send stops at the
		// version check.
		ProgressGlobalData.instance.profileManager.currentNickName	= nickName;
		ProgressGlobalData.instance.profileManager.SaveProfileState ();

		Send ();
	}

	void Send () {

		if (ProgressGlobalData.instance.playInfo_CoreDungeon.DungeonVersion < 3) {
			ProgressManager.instance.ShowToastMessage ("업데이트 된 랭킹은 회군을 한번 해야 등록이 가능합니다.");
			return;
		}

		// Closes the current popup, then opens the rank popup and starts its Init.
		ProgressPopupManager.instance.ClosePopup ();
			ProgressNonButtonPopup popup = ProgressPopupManager.instance.OpenPopup ("Progress Rank Popup", "마계 돌파 순위", "서버와 통신 중입니다...", null, "닫기", string.Empty, true);
			popup.gameObject.GetComponent<RankListPopup> ().Init ();
	}	

	void Recv( PID pid, BestHTTP.HTTPRequestStates state, string jsonData  )
	{
		if (state == BestHTTP.HTTPRequestStates.Finished) {

			switch (pid) {
			case PID.PROGRESS_USER_SINGLE_RANK_UPDATE :	// 랭킹 업데이트 성공
				
				LitJson.JsonMapper.ToObject<ProgressUpdateMyRank> (jsonData);
				
				ProgressQuerryController.instance.GetSingleRanker_List (ProgressUserAccountManager.instance.userid, Recv);

				break;
			case PID.PROGRESS_USER_SINGLE_RANK_GETRANKER_LIST :


				ProgressQuerryController.instance.GetSingleMyRank_List (ProgressUserAccountManager.instance.userid, Recv);
				
				
				LitJson.JsonMapper.ToObject<ProgressRankDataPacket> (jsonData);
				
				break;
			case PID.PROGRESS_USER_SINGLE_RANK_GET_MY_RANKING_LIST :
				
				LitJson.JsonMapper.ToObject<ProgressRankDataPacket> (jsonData);
				break;
			}

		} else {


		}


	}
}
