using UnityEngine;

/// <summary>
/// 현금 결제 (크리스탈, 패키지, 월정액, 한정 패키지). 스토어에 결제를 요청하고, 결제되었다는 답이 올 때만 지급한다.
/// 지금은 스토어가 연결되어 있지 않아 결제 답이 없으므로 아무것도 지급하지 않는다.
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

    // 마지막으로 스토어에 요청한 상점 index (-1: 없음)
    public int requestedShopIndex = -1;

    public void Purchase(int shopIndex)
    {
        xmlProgressShopData db = ProgressGlobalData.instance.FindShopItem(shopIndex);
        if (db == null)
        {
            return;
        }

        requestedShopIndex = shopIndex;
        Debug.Log(string.Format("Purchase requested: shop {0} ({1})", shopIndex, db.name));
    }
}
