using UnityEngine;

public class TutorialController : MonoBehaviour {

    /// <summary>
    /// The manager activates this object once its page is at or below the current tutorial page.
    /// </summary>
    public int activePage = 0;//튜토리얼 페이지

	// Use this for initialization
	void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
	
	}

}
