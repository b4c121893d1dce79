/*
 * Fills one daily quest row from its table entry and the quest manager's progress, and pays out
 * the reward when clicked. Init has to run first: it caches the table row, sets the fixed labels,
 * hooks the button to OnClickTakeReward and calls Refresh. Refresh runs again after a payout to
 * show the claimed state.
 */
using UnityEngine;

/// <summary>
/// 일일 퀘스트 팝업의 한 줄: 퀘스트 내용, 진행도, 보상. 완료한 퀘스트는 버튼으로 보상을 받는다.
/// </summary>
public class ProgressDailyQuestBox : MonoBehaviour
{
    public UISprite iconSprite;
    public UILabel nameLabel;
    public UILabel descLabel;
    public UILabel progressLabel;
    public UISprite rewardSprite;
    public UILabel rewardLabel;
    public UIButton takeButton;
    public UILabel takeLabel;

    /// <summary>
    /// arrayIndex reads live state in manager.curListQuest, while questIndex only looks up the
    /// table row.
    /// </summary>
    int arrayIndex;
    int questIndex;
    xmlProgressDailyQuest db;

    DailyQuestManager manager
    {
        get { return ProgressGlobalData.instance.dailyQuestManager; }
    }

    // arrayIndex: 현재 퀘스트 목록의 위치, questIndex: 퀘스트 테이블의 index
    public void Init(int arrayIndex, int questIndex)
    {
        this.arrayIndex = arrayIndex;
        this.questIndex = questIndex;
        db = manager.GetInfo(questIndex);

        iconSprite.spriteName = db.icon;
        nameLabel.text = db.name;
        // desc is a format string whose {0} becomes quest_value.
        descLabel.text = string.Format(db.desc, db.quest_value);
        rewardSprite.spriteName = ProgressManager.instance.GetResourceIconName(db.reward_type);
        rewardLabel.text = NumberConverter.Convert(db.reward_value);

        UIController.instance.MakeEventDelegate(takeButton, this, "OnClickTakeReward");
        Refresh();
    }

    public void Refresh()
    {
        // The count is clamped, so 12 done out of 10 shows 10/10.
        int current = Mathf.Min(manager.GetCurrentStateValue(arrayIndex), db.quest_value);
        progressLabel.text = string.Format("{0}/{1}", current, db.quest_value);

        bool taken = manager.curListQuest[arrayIndex].isTakeReward;
        bool clear = manager.isClearQuest(arrayIndex);
        // Enabled follows isClearQuest alone. The label checks taken before clear, so a claimed
        // quest shows the claimed text.
        takeButton.isEnabled = clear;
        if (taken)
        {
            takeLabel.text = ProgressStringSet.instance.GetString(303);     // 받음
        }
        else if (clear)
        {
            takeLabel.text = ProgressStringSet.instance.GetString(304);     // 받기
        }
        else
        {
            takeLabel.text = ProgressStringSet.instance.GetString(305);     // 진행중
        }
    }

    public void OnClickTakeReward()
    {
        // The clear state is checked again at click time, so a click made before clearing pays
        // nothing.
        if (!manager.isClearQuest(arrayIndex))
        {
            return;
        }

        // The quest is marked as claimed before paying. A reward type outside the switch pays
        // nothing but still gets marked and shows the toast.
        manager.TakeRewardComplete(arrayIndex);

        switch ((ProgressPrizeType)db.reward_type)
        {
            case ProgressPrizeType.Cash:
                ProgressGlobalData.instance.ChangeCash(db.reward_value);
                break;
            case ProgressPrizeType.Gold:
                ProgressGlobalData.instance.ChangeGold(db.reward_value);
                break;
            case ProgressPrizeType.Nyanco:
                ProgressGlobalData.instance.ChangeNyanco(db.reward_value);
                break;
            case ProgressPrizeType.Cube:
                ProgressGlobalData.instance.ChangeCube(db.reward_value);
                break;
            case ProgressPrizeType.Medal:
                ProgressGlobalData.instance.AddBadge(db.reward_value);
                break;
            case ProgressPrizeType.MaterialBox:
                ProgressGlobalData.instance.ChangeMaterialBox(db.reward_value);
                break;
        }

        ProgressManager.instance.ShowToastMessage(ProgressStringSet.instance.GetString(242), ProgressToastMessageType.Green);
        Refresh();
    }
}
