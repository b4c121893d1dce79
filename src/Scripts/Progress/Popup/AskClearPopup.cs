/*
 * Shows one dungeon's entry and sweep choices. Init binds the sweep and enter buttons to methods
 * named by the caller. InitDungeon fills the icon, name, description, reward slots and new or
 * complete tag from the dungeon table and the play record, then lays out the free-ticket row.
 * Start only sets the two button texts and centres the title icon beside its label. The ticket row
 * places each element from the x of the one placed just before it, so those placements must run in
 * their order.
 */
using UnityEngine;

public class AskClearPopup : ProgressOneButtonPopup
{
	public UIButton useClearButton;
	public UILabel useClearLabel;

	public UIButton enterButton;
	public UILabel enterLabel;

	public UISprite titleIcon;
	public UISprite dungeonIcon;
	public UILabel dungeonNameLabel;
	public UILabel dungeonDescLabel;
	public UILabel rewardLabel;

	public UISprite freeIcon;
	public UILabel freeLabel;
	public UILabel countLabel;
	public UILabel countDescLabel;

	public GameObject groupAutoClearButton;
	public GameObject groupAutoClearRemain;
	public UISprite spriteCompleteTag;
	public UISprite spriteNewDungeonTag;

	public ProgressRewardSlot firstReward;
	public ProgressRewardSlot normalReward_1;
	public ProgressRewardSlot normalReward_2;

	public UISprite ribbornSprite;
	//AutoClear를 사용할 완료 던전 횟수
	private int remainAutoClear = 0;
	//일반 던전 입장 가능 횟수
	private int remainNormalEnter = 0;

	private void Start()
	{
		useClearLabel.text = ProgressStringSet.instance.GetString(445);//"소탕 하기";
		enterLabel.text = ProgressStringSet.instance.GetString(68);//"입장하기";

		// Half the combined width of icon, label and a 5-unit gap. With icon 40 and label 100 this
		// is 145 / 2 = 72 in integer math, so the icon centre lands at -52 and the label centre at
		// -72 + 40 + 50 + 5 = 23.
		int totalWidth = (titleIcon.width + titleLabel.width + 5) / 2;
		float origin = -totalWidth;

		titleIcon.transform.localPosition = new Vector3(origin + titleIcon.width / 2, titleIcon.transform.localPosition.y);
		titleLabel.transform.localPosition = new Vector3(origin + titleIcon.width + titleLabel.width / 2 + 5, titleLabel.transform.localPosition.y);
	}

	private void Update()
	{
		
	}

	/// <summary>
	/// Both names are passed with target to MakeEventDelegate: clearMethodName for the sweep button
	/// and enterMethodName for the enter button.
	/// </summary>
	public void Init(MonoBehaviour target, string clearMethodName, string enterMethodName)
	{
		MakeClearButton(target, clearMethodName);
		MakeEnterButton(target, enterMethodName);
	}

	public void InitDungeon(int index, int _remainNormalEnter, int _remainAutoClear)
	{
		remainAutoClear = _remainAutoClear;
		remainNormalEnter = _remainNormalEnter;

		xmlProgressDungeonData data = ProgressGlobalData.instance.FindDungeonData(index);

		dungeonIcon.spriteName = data.dungeon_icon.ToString();
		dungeonNameLabel.text = data.dungeon_name;
		dungeonDescLabel.text = data.desc;

		// A dungeon never tried gets the new tag and no auto-clear groups. The clear check below
		// can still switch to the complete tag, so the two blocks run in this order.
		if (ProgressGlobalData.instance.playInfo_CoreDungeon.GetTryCountDungeon(index) == 0)
		{
			spriteNewDungeonTag.gameObject.SetActive(true);
			spriteCompleteTag.gameObject.SetActive(false);

			groupAutoClearButton.SetActive(false);
			groupAutoClearRemain.SetActive(false);
		}

		//일반 지급 칸 1
		if (data.normal_gift_type_1 > 0)
		{
			normalReward_1.Set((ProgressPrizeType)data.normal_gift_type_1, data.normal_gift_min_1, data.normal_gift_max_1);
		}
		else
		{
			normalReward_1.gameObject.SetActive(false);
		}

		//일반 지급 칸 2
		if (data.normal_gift_type_2 > 0)
		{
			normalReward_2.Set((ProgressPrizeType)data.normal_gift_type_2, data.normal_gift_min_2, data.normal_gift_max_2);
		}
		else
		{
			normalReward_2.gameObject.SetActive(false);
		}

		// One or more clears marks the first-clear reward slot as already taken (true) and shows
		// the complete tag. Otherwise the auto-clear groups are hidden, so a dungeon with no clear
		// never shows them from here.
		if (ProgressGlobalData.instance.playInfo_CoreDungeon.GetClearCountDungeon(index) > 0)
		{
			firstReward.Set((ProgressPrizeType)data.firstclear_gift_type, data.firstclear_gift_value, true);

			spriteNewDungeonTag.gameObject.SetActive(false);
			spriteCompleteTag.gameObject.SetActive(true);
		}
		else
		{
			firstReward.Set((ProgressPrizeType)data.firstclear_gift_type, data.firstclear_gift_value, false);

			groupAutoClearButton.SetActive(false);
			groupAutoClearRemain.SetActive(false);
		}

		// Normal entry wins: with 2 entries and 3 sweeps left, the enter text is shown. If neither
		// count is positive but they are not both zero, descLabel keeps its previous text.
		if (_remainNormalEnter == 0 && _remainAutoClear == 0)
		{
			descLabel.text = ProgressStringSet.instance.GetString(446); //더 이상 입장할 수 없습니다.
		}
		else if (_remainNormalEnter > 0)
		{
			descLabel.text = string.Format(ProgressStringSet.instance.GetString(452), data.dungeon_name); //[{0}]을(를) 입장합니다. \n[입장하기] 버튼을 누르면 계속 진행할 수 있습니다.
		}
		else if (_remainAutoClear > 0)
		{
			descLabel.text = string.Format(ProgressStringSet.instance.GetString(451), data.dungeon_name); //[{0}]을(를) 소탕합니다.
		}

		countLabel.text = ProgressGlobalData.instance.curClearTicket.ToString();

		freeLabel.text = ProgressStringSet.instance.GetString(484);

		// Half-width of the ticket row plus fixed padding 7 + 5 + 3. With widths 30, 60, 20 and 50
		// this is 15 + 160 / 2 = 95, so the ribbon is 190 wide and the icon centre sits at -95 + 5
		// + 15 = -75.
		int totalWidth = 7 + 5 + 3 + (freeIcon.width + freeLabel.width + countLabel.width + countDescLabel.width) / 2;
		float origin = -totalWidth;

		// Each later placement adds half of its own width, half of its neighbour's width and 5 to
		// the neighbour's x. Continuing the example, the free label lands at -25, the count at 20
		// and its description at 60.
		ribbornSprite.width = totalWidth * 2;
		
		// freeIcon
		freeIcon.transform.localPosition = new Vector3(origin + 5 + freeIcon.width / 2, 0, 0);

		// freeLabel
		SetPosition(freeLabel.transform, freeIcon.transform, freeIcon.width / 2 + freeLabel.width / 2 + 5);

		// countLabel
		SetPosition(countLabel.transform, freeLabel.transform, freeLabel.width / 2 + countLabel.width / 2 + 5);

		// countDescLabel
		SetPosition(countDescLabel.transform, countLabel.transform, countDescLabel.width / 2 + countLabel.width / 2 + 5);
	}

	/// <summary>
	/// Puts target margin units right of orig's x and resets y and z to 0.
	/// </summary>
	private void SetPosition(Transform target, Transform orig, int margin)
	{
		target.localPosition = new Vector3(orig.transform.localPosition.x + margin, 0, 0);
	}

	private void MakeClearButton(MonoBehaviour target, string methodName)
	{
		UIController.instance.MakeEventDelegate(useClearButton, target, methodName);
	}

	private void MakeEnterButton(MonoBehaviour target, string methodName)
	{
		UIController.instance.MakeEventDelegate(enterButton, target, methodName);
	}
}
