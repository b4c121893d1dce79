// Stand-in for the screen fader asset's SquaredScreenFader (draws nothing; keeps the last fade asked for).
using UnityEngine;

public class SquaredScreenFader : MonoBehaviour
{
	public bool fadedOut;
	public float fadeTime;

	public void FadeOut(float time)
	{
		fadedOut = true;
		fadeTime = time;
	}
}
