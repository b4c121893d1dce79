/*
 * Quit popup that lays its title icon and label side by side, centered with a 5-unit gap, and
 * opens web pages from two buttons.
 */
using UnityEngine;

public class ProgressApplicationQuitPopup : ProgressTwoButtonPopup
{
	public UISprite titleIcon;

	void Start ()
	{
		// Half the total row width, so the row spans -offset to +offset; each localPosition set
		// below is a widget's center.
		float offset = ( titleIcon.width + titleLabel.width + 5 ) / 2;
		float position = -offset;

		position += titleIcon.width;
		titleIcon.transform.localPosition = new Vector3(position - ( titleIcon.width / 2 ), 0);

		position += titleLabel.width + 5;		
		titleLabel.transform.localPosition = new Vector3(position - ( titleLabel.width / 2 ), 0);	

	}
	
	void Update ()
	{	
	}
	
	public void OnClickCatOfDuty ()
	{
		if (Application.platform == RuntimePlatform.Android) {
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.catgame");
		}
	}
	
	public void OnClickCafe ()
	{
		Application.OpenURL ("http://cafe.naver.com/examplecafe");
	}
}
