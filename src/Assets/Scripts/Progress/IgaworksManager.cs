using UnityEngine;

// Igaworks 공지 팝업 대역: 공지 리소스 요청이 성공하지 않으므로 공지는 열리지 않는다.
public class IgaworksManager : MonoBehaviour
{
	private static IgaworksManager mInstance;

	public static IgaworksManager instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = FindObjectOfType(typeof(IgaworksManager)) as IgaworksManager;
				if (mInstance == null)
				{
					GameObject obj = new GameObject("IgaworksManager");
					mInstance = obj.AddComponent<IgaworksManager>();
				}
			}
			return mInstance;
		}
	}

	public bool isRequestPopupResourceSuccess;

	public void OpenNotice()
	{
	}
}
