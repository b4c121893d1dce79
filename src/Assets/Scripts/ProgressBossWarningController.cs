/*
 * Both SetBossText overloads fill the shared labels and store the attribute, then differ in how
 * they choose the reward icon and when it is shown. Update destroys the warning after lifeTime
 * seconds of scaled time.
 */
using UnityEngine;

/// <summary>
/// 보스 등장 경고 (objTFX_WarningBossBig 프리팹): 보스 이름, 별명과 처치 보상을 보여 주고 잠시 뒤 사라진다.
/// </summary>
public class ProgressBossWarningController : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel descLabel;
    public UISprite rewardSprite;
    public UILabel rewardLabel;
    public float lifeTime = 3.0f;

    public int monsterAttribute;

    public void SetBossText(string name, string desc, int attribute, int rewardType, int rewardIndex, double rewardCount)
    {
        SetText(name, desc, attribute);
        rewardSprite.spriteName = RewardIconName(rewardType, rewardIndex);
        rewardLabel.text = NumberConverter.Convert(rewardCount);
        // The count is formatted first. Both reward widgets are then hidden when the count is zero
        // or less, so a count of 0 shows only the name and description.
        bool hasReward = rewardCount > 0;
        rewardSprite.gameObject.SetActive(hasReward);
        rewardLabel.gameObject.SetActive(hasReward);
    }

    // rewardType은 CategoryRewardType: 상자는 영웅의 뱃지, 재료는 그 재료의 아이콘
    static string RewardIconName(int rewardType, int rewardIndex)
    {
        // Reward types outside 1 to 4, including the unset 0, give an empty sprite name.
        switch ((CategoryRewardType)rewardType)
        {
            case CategoryRewardType.Box: return ProgressManager.instance.GetResourceIconName((int)ProgressPrizeType.Badge);
            case CategoryRewardType.Gold: return ProgressManager.instance.GetResourceIconName((int)ProgressPrizeType.Gold);
            case CategoryRewardType.Nyanco: return ProgressManager.instance.GetResourceIconName((int)ProgressPrizeType.Nyanco);
            // Only the material case uses rewardIndex, to look up that material's icon.
            case CategoryRewardType.Material: return ProgressGlobalData.instance.FindMaterial(rewardIndex).icon_name;
        }
        return string.Empty;
    }

    // 보상이 뱃지(메달)인 보스
    public void SetBossText(string name, string desc, int attribute, bool takeBadge)
    {
        SetText(name, desc, attribute);
        rewardSprite.spriteName = ProgressManager.instance.GetResourceIconName((int)ProgressPrizeType.Badge);
        // This overload always shows a count of 1, and the count is visible only when takeBadge is
        // true.
        rewardLabel.text = "1";
        rewardSprite.gameObject.SetActive(takeBadge);
        rewardLabel.gameObject.SetActive(takeBadge);
    }

    void SetText(string name, string desc, int attribute)
    {
        nameLabel.text = name;
        descLabel.text = desc;
        monsterAttribute = attribute;
    }

    void Update()
    {
        lifeTime -= Time.deltaTime;
        if (lifeTime <= 0f)
        {
            Destroy(gameObject);
        }
    }
}
