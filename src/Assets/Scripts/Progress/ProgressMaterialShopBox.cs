/*
 * Presents one material-box offer that can be bought once per day with cash. Init maps the index 1
 * to 4 to a box count, a price and an icon, lays out the count labels in a row, and switches to
 * the sold-out display if today's purchase flag is already set. OnClickBuy checks that flag and
 * the cash balance, then opens a confirm popup whose confirm button calls OnConfirmBuy by name.
 * OnConfirmBuy checks the cash again, grants the boxes, deducts the cash, records today's purchase
 * and asks the parent MaterialBuyPopup to refresh.
 */
using UnityEngine;

public class ProgressMaterialShopBox : MonoBehaviour {
	[SerializeField]
	public UISprite spriteItemIcon;
	[SerializeField]
	public UILabel labelCount; // x 1
	[SerializeField]
	public UILabel labelDesc; // 설명	
	[SerializeField]
	public UILabel labelCost; // cost	
	[SerializeField]
	public UILabel labelBuyThis; // 구입(구매 완료)
	[SerializeField]
	public UILabel labelComplete; // 구입 완료
	[SerializeField]
	public UISprite spriteCashIcon; // 수정구 아이콘 스프라이트

	[SerializeField]
	public UIButton	button;

	// 팝업 부모 오브젝트
	[HideInInspector]
	public GameObject parentObject;

	// 상자 갯수...
	int	count  = 1;
	/// <summary>
	/// These defaults of 1 box for 100 stay in effect when Init gets an index outside 1 to 4,
	/// because the switch has no default case.
	/// </summary>
	int cost = 100; // 구입 비용

	bool updateTimeLabel;
	float updateDelay;

	[SerializeField]
	public UILabel boxLabel;
	[SerializeField]
	public UILabel labelNumberDescLabel;

	/// <summary>
	/// Stored by Init. It is the key for the daily purchase flag in both the buy check and the
	/// confirm step.
	/// </summary>
	int	thisIndex;

	// Use this for initialization
	void Start ()
	{
	}
	
	void Update ()
	{
		
	}

	public void Init(int _index, GameObject _parent)
	{
		parentObject = _parent;
		thisIndex = _index;
		switch (_index)
		{
			// Every tier costs 50 cash per box. For example, index 3 gives 20 boxes for 1000.
			case 1: { count = 1; cost = 50; spriteItemIcon.spriteName = "Img_UI_Item_MaterialBox01"; } break;
			case 2: { count = 10; cost = 500; spriteItemIcon.spriteName = "Img_UI_Item_MaterialBox02"; } break;
			case 3: { count = 20; cost = 1000; spriteItemIcon.spriteName = "Img_UI_Item_MaterialBox03"; } break;
			case 4: { count = 40; cost = 2000; spriteItemIcon.spriteName = "Img_UI_Item_MaterialBox04"; } break;
		}

		labelCost.text = cost.ToString();
		labelCount.text = count.ToString();
		// 수정구의 재료 혼합기 예비 연료 x 10
		labelDesc.text = string.Format(ProgressStringSet.instance.GetString(428), count);
		labelNumberDescLabel.text = ProgressStringSet.instance.GetString(158); // 개

		boxLabel.text = ProgressStringSet.instance.GetString(427); // 재료
		// 좌표 초기화
		float posX = 2;
		boxLabel.transform.localPosition = new Vector3(posX, 0, 0);
		// Places three labels left to right with 2-unit gaps. If boxLabel is 40 wide and
		// labelCount is 10 wide, they sit at x = 2, 44 and 56.
		labelCount.transform.localPosition = new Vector3(posX + boxLabel.width + 2, 0, 0);
		labelNumberDescLabel.transform.localPosition = new Vector3(posX + boxLabel.width + 2 + labelCount.width + 2, 0, 0);

		// 당일 구매를 했으면 구매 불가능 모드로 교체
		if (ProgressGlobalData.instance.IsTodayBuyMaterialBox(_index))
		{
			spriteCashIcon.gameObject.SetActive(false);
			labelCost.gameObject.SetActive(false);
			labelBuyThis.gameObject.SetActive(false);
			labelComplete.gameObject.SetActive(true);
		}
	}

	public  void	OnClickBuy()
	{
		if (ProgressGlobalData.instance.IsTodayBuyMaterialBox(thisIndex))
		{
			ProgressManager.instance.ShowToastMessage(ProgressStringSet.instance.GetString(432), ProgressToastMessageType.Green); // 이미 수정구를 전부 소비했습니다.
			return;
		}
		// Cash decides only whether the confirm popup opens. OnConfirmBuy repeats the check when
		// the player confirms.
		if (ProgressGlobalData.instance.curHasCash >= cost)
		{
			// The popup gets this component and the method name "OnConfirmBuy" as a string, so
			// renaming that method breaks the confirm button.
			ProgressPopupManager.instance.OpenPopup("", string.Format(ProgressStringSet.instance.GetString(431), count, cost), // 재료 xx개 구입에 수정구 xxx 개가 필요합니다. 구입 하시겠습니까?
			                                        this, ProgressStringSet.instance.GetString(65), "OnConfirmBuy", null, ProgressStringSet.instance.GetString(149),
			                                        string.Empty);
		}
		else
		{
			ProgressManager.instance.ShowToastMessage(ProgressStringSet.instance.GetString(350), 0);
		}
	}

	public void OnConfirmBuy()
	{
		if (ProgressGlobalData.instance.curHasCash >= cost)
		{
			// Order: grant count boxes, deduct cost, then set today's flag for thisIndex, so later
			// clicks and later Init calls see the box as sold out.
			ProgressGlobalData.instance.ChangeMaterialBox(count);
			ProgressGlobalData.instance.ChangeCash(-cost);
			ProgressGlobalData.instance.SetTodayBuyMaterialBox(thisIndex);
			spriteCashIcon.gameObject.SetActive(false);
			labelCost.gameObject.SetActive(false);
			labelBuyThis.gameObject.SetActive(false);
			labelComplete.gameObject.SetActive(true);

			// parentObject must carry a MaterialBuyPopup component, because RefreshAll is called
			// on the GetComponent result without a null check.
			MaterialBuyPopup popup = parentObject.GetComponent<MaterialBuyPopup>();
			popup.RefreshAll(); // 구매 완료 팝업들 활성화 시키기
		}
	}
}
