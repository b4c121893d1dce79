using UnityEngine;

// 스테이지(테마) 프리팹의 루트: 시작 위치, 가릴 벽/지붕, 안개/하늘/조명 값, 날씨
public class ProgressStageController : MonoBehaviour
{
	public GameObject LeftWall;
	public GameObject RightWall;
	public GameObject Proof;

	// 전투가 시작되는 곳. forward 방향(-X 쪽)으로 한 스테이지씩 나아간다
	public GameObject objStartPoint;

	public Color fogColor;
	public float fogStart;
	public float fogEnd;

	public Material skyBox;
	public Color skyBoxColor;
	public float intensitySkybox = 1.0f;

	public Color characterColor = Color.white;
	public float intensityCharacter = 1.0f;

	public Color environmentColor = Color.white;
	public float intensityEnvironmentMain = 1.0f;

	public Color environmentBackColor = Color.white;
	public float intensityEnvironmentBack = 1.0f;

	public bool isSnow;
	public bool isRainy;
}
