using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// The hero screens run in the game scene: the example's builder, screens opened from the main menu's tabs, taps.
public abstract class HeroGameTest : GameTest
{
	protected ProgressManager pm;
	protected ProgressGlobalData data;

	// Loads the game scene (prefs set before are the save it starts from) and ends the opening story.
	protected void StartGame()
	{
		Program.RegisterScenes();
		StandInHost.LoadScene(GameScene.Name);
		// One second of play lets the opening story get going. Skip may not be shown, so the tap
		// is optional.
		StandInHost.RunSeconds(1f);
		Program.FindButton("Skip")?.StandInClick();
		StandInHost.RunFrames(2);
		// These are read only after the scene has run, so they are the instances that scene set
		// up.
		pm = ProgressManager.instance;
		data = ProgressGlobalData.instance;
	}

	protected static void Save(string key, double value) => ObscuredPrefs.SetDouble(key, value);
	protected static void SaveInt(string key, int value) => ObscuredPrefs.SetInt(key, value);

	// What a tap does on the button (a disabled one does nothing), then two frames.
	protected static void Tap(UIButton button)
	{
		button.StandInClick();
		StandInHost.RunFrames(2);
	}

	protected static void Tap(Component inButton) => Tap(inButton.GetComponent<UIButton>());

	protected static void Tap(string path)
	{
		UIButton button = Program.FindButton(path);
		// The path goes into the failure message, so the test does not fail later on a null
		// button.
		Assert.True(button != null, "no active button " + path);
		Tap(button);
	}

	protected static void OpenTab(int tab) => Tap("UI Root/MainMenu/Tab/Grid/" + tab.ToString("00"));

	protected static T Find<T>(Func<T, bool> which = null) where T : Component
		=> UnityEngine.Object.FindObjectsOfType<T>().Where(c => c.gameObject.activeInHierarchy).Single(which ?? (c => true));

	// The confirmation popup that is open: its Yes or No.
	protected static void Yes() => Tap(Find<ProgressTwoButtonPopup>().yesButton);
	protected static void No() => Tap(Find<ProgressTwoButtonPopup>().noButton);

	/// <summary>
	/// Every toast still alive, newest or not, so a test can look for one message among older ones.
	/// </summary>
	protected static string[] Toasts => UnityEngine.Object.FindObjectsOfType<ProgressToastMessageController>().Select(t => t.labelDesc.text).ToArray();
}
