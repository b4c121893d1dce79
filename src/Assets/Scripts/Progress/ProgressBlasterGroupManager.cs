using UnityEngine;

// 날아가고 있는 모든 발사체의 부모. 스테이지가 끝나거나 바뀌면 한번에 지운다.
public class ProgressBlasterGroupManager : MonoBehaviour
{
	public void DestroyAllBlasters()
	{
		foreach (Transform child in transform)
		{
			Destroy(child.gameObject);
		}
	}
}
