/// <summary>
/// 보상형 동영상 광고 (상점의 무료 골드/크리스탈).
/// 이 빌드에는 Unity Ads 가 없어 광고는 준비되지 않으며, 상점은 대신 보상 팝업에서 바로 보상한다.
/// </summary>
public static class VideoAdManager
{
    public static bool isReady = false;

    // 광고를 끝까지 보면 골드를 준다
    public static void ShowUnityVideo()
    {
        RewardGold();
    }

    // 현재 스테이지 몬스터 60마리 분의 골드
    public static void RewardGold()
    {
        double gold = ProgressFomulaManager.calculateGainGoldDestroyMonster(ProgressManager.instance.curWave) * 60.0;
        gold += gold * GetAddedRewardAtAcce();
        ProgressGlobalData.instance.ChangeGold(gold);
        ProgressManager.instance.ShowToastMessage(string.Format(ProgressStringSet.instance.GetString(180), NumberConverter.Convert(gold)), 0);
    }

    // 크리스탈 10개
    public static void RewardCrystals()
    {
        double cash = 10.0;
        cash += cash * GetAddedRewardAtAcce();
        ProgressGlobalData.instance.ChangeCash(cash);
        ProgressManager.instance.ShowToastMessage(string.Format(ProgressStringSet.instance.GetString(316), NumberConverter.Convert(cash)), 0);
    }

    // 장신구로 늘어나는 광고 보상의 비율 (0 = 없음). 장신구 옵션(EquipEnchantOptions)에 광고 보상을 늘리는 것이 없어 늘 0 이다.
    public static double GetAddedRewardAtAcce()
    {
        return 0.0;
    }
}
