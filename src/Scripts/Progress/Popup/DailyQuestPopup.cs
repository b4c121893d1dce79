/*
 * Lists the current quests whose reward is not yet taken, one box each, and shows a no-quest
 * message when none remain. The close callback and OnClickThis both call ClearTakeRewards on the
 * quest manager.
 */
using UnityEngine;

public class DailyQuestPopup : ProgressOneButtonPopup
{
	public UIGrid grid;
	public UIScrollView scrollView;
	public GameObject prefab;

	public UILabel labelNoQuest;

	private void Start()
	{
		Init();
		SetClose();
	}

	private void Update()
	{

	}

	void SetClose()
	{
		onClosedCallback += CloseThisPopup;
	}

	void CloseThisPopup()
	{
		ProgressGlobalData.instance.dailyQuestManager.ClearTakeRewards();
	}

	public override void OnClickThis()
	{
		base.OnClickThis();
		ProgressGlobalData.instance.dailyQuestManager.ClearTakeRewards();
	}

	public void Init()
	{
		int count = 0;

		for (int j = 0; j < ProgressGlobalData.instance.dailyQuestManager.curListQuest.Count; j++)
		{
			if (!ProgressGlobalData.instance.dailyQuestManager.curListQuest[j].isTakeReward)
			{
				// Each box gets its position j in the current list and the quest's own index.
				ProgressDailyQuestBox quest = NGUITools.AddChild(grid.gameObject, prefab).GetComponent<ProgressDailyQuestBox>();
				quest.Init(j, ProgressGlobalData.instance.dailyQuestManager.curListQuest[j].questIndex);
				count += 1;
			}
		}

		grid.Reposition();
		scrollView.ResetPosition();

		// Only Korean and English set the text here; other languages keep the label's existing
		// text.
		if (ProgressGlobalData.instance.lang == GameLanguege.kr)
		{
			labelNoQuest.text = "모든 퀘스트를 완료했습니다.\n내일 다시 접속해 주세요.";
		}
		else if (ProgressGlobalData.instance.lang == GameLanguege.en)
		{
			labelNoQuest.text = "I completed all the quests.\nPlease try connecting again tomorrow.";
		}

		if (count == 0)
		{
			labelNoQuest.enabled = true;
		}
		else
		{
			labelNoQuest.enabled = false;
		}
	}
}
