/*
 * Shows one emotion icon inside a speech balloon. Awake caches the balloon sprite and the
 * TweenScale on the same object. SetEmotion hides every icon, shows the chosen one, enables the
 * balloon and restarts the scale tween. None just hides the balloon.
 */
using UnityEngine;

/// <summary>
/// Enum order maps to EmotionList slots: Anger is 0 through Exclamation 6, so the array needs seven
/// entries.
/// </summary>
public enum ProgressEmotion
{
	None,
	Anger,
	Happy,
	Love,
	Sadness,
	Confused,
	Question,
	Exclamation
}

public class ProgressEmotionController : MonoBehaviour {
	public GameObject[] EmotionList;

	private UISprite mainBalloon;
	private TweenScale tweener;

	void Awake()
	{
		tweener = GetComponent<TweenScale> ();
		mainBalloon = GetComponent<UISprite> ();
	}

	void Start () {
	
	}

	void Update () {
	
	}
	

	public void SetEmotion( ProgressEmotion emotionType )
	{
		for (int i = 0; i < EmotionList.Length; ++i)
		{
			if (EmotionList [i].activeSelf)
			{
				EmotionList [i].SetActive (false);
			}
		}

		switch (emotionType)
		{
		case ProgressEmotion.None:
			if (mainBalloon.enabled) 
			{
				mainBalloon.enabled = false;
			}
			// Returning here skips the tween, so hiding happens at once without animation.
			return;
		case ProgressEmotion.Anger:
			EmotionList [0].SetActive (true);
			break;
		case ProgressEmotion.Happy:
			EmotionList [1].SetActive (true);
			break;
		case ProgressEmotion.Love:
			EmotionList [2].SetActive (true);
			break;
		case ProgressEmotion.Sadness:
			EmotionList [3].SetActive (true);
			break;
		case ProgressEmotion.Confused:
			EmotionList [4].SetActive (true);
			break;
		case ProgressEmotion.Question:
			EmotionList [5].SetActive (true);
			break;
		case ProgressEmotion.Exclamation:
			EmotionList [6].SetActive (true);
			break;
		}
		mainBalloon.enabled = true;
		tweener.enabled = true;
		tweener.ResetToBeginning ();
	}

	public void HideEmotion()
	{
		SetEmotion (ProgressEmotion.None);
	}

	public void GrayScaleEmotion()
	{
	}
}
