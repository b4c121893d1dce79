using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// 현금 결제 (크리스탈, 패키지, 특별상자, 한정 패키지, 월정액). 상점 줄의 상품을 스토어(Stan's Assets UM)에 사고,
/// 결제되었다는 답이 올 때만 그 줄을 지급한다. 답을 기다리는 동안에는 다른 결제를 받지 않는다.
/// </summary>
public class ProgressBillingManager : MonoBehaviour
{
    static ProgressBillingManager mInstance;
    public static ProgressBillingManager instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<ProgressBillingManager>();
                if (mInstance == null)
                {
                    GameObject go = new GameObject("ProgressBillingManager");
                    mInstance = go.AddComponent<ProgressBillingManager>();
                }
            }
            return mInstance;
        }
    }

    // 스토어의 답을 기다리는 상점 index (-1: 없음)
    int requestedShopIndex = -1;

    // 스토어 상품 id
    public static string ProductId(int shopIndex)
    {
        return string.Format("progress_shop_{0:00}", shopIndex);
    }

    public void Purchase(int shopIndex)
    {
        if (requestedShopIndex >= 0 || ProgressGlobalData.instance.FindShopItem(shopIndex) == null)
        {
            return;
        }

        requestedShopIndex = shopIndex;
        UM_InAppPurchaseManagerClient.OnPurchaseFinished += OnPurchaseFinished;
        UM_InAppPurchaseManagerClient.Purchase(ProductId(shopIndex));
    }

    void OnPurchaseFinished(UM_PurchaseResult result)
    {
        UM_InAppPurchaseManagerClient.OnPurchaseFinished -= OnPurchaseFinished;
        int shopIndex = requestedShopIndex;
        requestedShopIndex = -1;

        if (result.isSuccess && result.product.id == ProductId(shopIndex))
        {
            Grant(ProgressGlobalData.instance.FindShopItem(shopIndex));
        }
    }

    // 결제된 줄을 지급한다
    void Grant(xmlProgressShopData db)
    {
        ProgressGlobalData data = ProgressGlobalData.instance;
        int index = db.index;

        if (index >= 28 && index <= 30) // 월정액: 첫 보상을 바로 주고, 받기 때처럼 팝업을 다시 연다
        {
            if (index == 28)
                data.monthlyPackageManager.BuyPackage_Crystal();
            else if (index == 29)
                data.monthlyPackageManager.BuyPackage_Nyanco();
            else
                data.monthlyPackageManager.BuyPackage_TotalPack();
            ProgressPopupManager.instance.ClosePopupAll(true);
            ProgressManager.instance.uiManager.OpenMonthPackagePopup();
        }
        else
        {
            if (db.count_cash + db.bonus_cash > 0)
                data.ChangeCash(db.count_cash + db.bonus_cash);
            if (db.count_nyanco > 0)
                data.ChangeNyanco(db.count_nyanco);

            int[] items = { db.count_item_1, db.count_item_2, db.count_item_3, db.count_item_4, db.count_item_5, db.count_item_6 };
            for (int i = 0; i < items.Length; i++)
            {
                data.packetShop.ChangeItem(i, items[i]);
            }
            data.SaveShopItem();

            if (db.count_box > 0)
                data.ChangeMaterialBox(db.count_box);
            if (db.count_badge > 0)
                data.AddBadge(db.count_badge);
            if (db.bonus_buff_time > 0) // 프리미엄 버프 (분)
                ProgressBuffManager.instance.InsertBuff(ProgressBuffManager.BUFF_PREMIUM, db.bonus_buff_time * 60, db.bonus_buff_time * 60);
            if (db.count_time > 0) // 게임 속도 버프 (분)
                ProgressManager.instance.timeScaleBuff.AddBuffTime(0, db.count_time * 60, false);
            if (db.is_remove_ads == 1)
                data.SetRemoveAds(true);
            if (db.special_item > 0)
                data.SetSpecialPet(db.special_item);
            if (db.is_only_one == 1) // 상점의 패키지 목록은 tap_order 8 부터를 한 번만 살 수 있는 것으로 본다 (onlyOne[위치 - 7])
            {
                data.packetShop.ChangePackage(db.tap_order - 8);
                data.SavePackageItem();
            }

            GrantCostumes(index == 9 ? 5 : index == 10 ? 4 : index == 23 ? 7 : 0);

            if (index >= 24 && index <= 27) // 특별상자: 하루 한 번
                data.SetTodayBuyPackageBox(index - 23);
            if (index == 38 || index == 39) // 한정 패키지: 한 번
                data.SetBuyLimitPackageBox(index - 33);
        }

        ObscuredPrefs.Save();
        ProgressManager.instance.uiManager.RefreshAll();
    }

    // 코스튬 패키지: 네 명 모두에게 그 코스튬을 주고, 이미 가진 직원 몫은 크리스탈로 돌려준다
    void GrantCostumes(int prefabIndex)
    {
        if (prefabIndex == 0)
        {
            return;
        }

        ProgressGlobalData data = ProgressGlobalData.instance;
        for (int job = 0; job < 4; job++)
        {
            xmlProgressCostumeItems costume = data.dbCostumeItems.Find(c => c.job_type == job && c.prefab_index == prefabIndex);
            if (costume == null)
                continue;
            if (data.FindHeroPacket(job).bHasCostumeByPrefabID(prefabIndex))
                data.ChangeCash(costume.price);
            else
                data.BuyCostume(job, costume.index);
        }
    }
}
