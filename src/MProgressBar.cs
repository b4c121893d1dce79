using UnityEngine;

public class MProgressBar : MonoBehaviour {
	public UISprite uiProgressBar;
	public int widthMax;
	private float mProgress;
	public float progress{
		get{
			return mProgress;
		}
		set{
			mProgress = value;
			// Truncates toward zero: 0.5 with widthMax 101 gives 50. Values outside 0 to 1 pass
			// through unchanged.
			uiProgressBar.width = (int)(mProgress*widthMax);
		}
	}
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
