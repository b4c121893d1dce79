/*
 * Shows dungeon stage progress as a filled bar and a head marker. Init stores the maximum stage
 * and passes the start stage to UpdateStage, which sets the fill amount and moves the marker.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProgressDungeonBar : MonoBehaviour {
	public UISprite dungeonProgressBarBg = null;
	public UISprite dungeonProgressBar = null;
	public UISprite nemoHeadSprite = null;
	public int max = 0;
	public int current = 0;

	public float fillAmountStart = 0.09f;
	public float fillAmountSpace = 0.096f;
	public List<Transform> nemoHeadPositions = new List<Transform>();

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Init(int maxStage = 10, int startStage = 1)
	{
		max = maxStage;
		UpdateStage (startStage);
	}

	public void UpdateStage(int currentStage)
	{
		if (currentStage <= 0)
			return;

		current = currentStage;

		// Stage 10 or above always fills the bar completely, whatever max is. Below that, stage 4
		// with the default values gives 0.09 + 0.096 × 3 = 0.378.
		if (current >= 10)
			dungeonProgressBar.fillAmount = 1;
		else if(current == 1)
			dungeonProgressBar.fillAmount = fillAmountStart;
		else
			dungeonProgressBar.fillAmount = fillAmountStart + (fillAmountSpace * (current-1));

		// The list needs at least current entries, because stage 1 reads index 0. Stages of zero
		// or less return earlier.
		nemoHeadSprite.transform.localPosition = nemoHeadPositions [current - 1].localPosition;
	}

}
