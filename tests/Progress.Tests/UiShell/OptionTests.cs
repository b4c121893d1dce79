using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// The options screen: its button grid, the sound/balloon/power-save/burn-in switches, mail and links, its info popups.
public class OptionTests : UiShellTest
{
	const string Grid = "UI Root/Option/Grid/";

	static ProgressOption OpenOptions(ProgressManager pm)
	{
		Tap("OptionButton");
		return pm.uiManager.optionMenu.GetComponent<ProgressOption>();
	}

	[Fact]
	public void SwitchesFlipSoundBalloonsPowerSaveAndBurnIn()
	{
		ProgressManager pm = StartGame();
		ProgressOption option = OpenOptions(pm);
		Assert.Equal(Text(94), option.title.text);
		Assert.Equal(new[] { "04", "05", "21", "03", "13", "14", "15", "16", "22", "20" }, option.buttons.Select(b => b.name));
		Assert.Equal(Text(99), option.buttons[0].buttonLabel.text);
		ProgressMainMenuButton Button(string name) => option.buttons.Single(b => b.name == name);

		Tap(Grid + "13");
		Assert.False(ProgressGlobalData.instance.bSoundOn);
		Assert.False(ObscuredPrefs.GetBool("bSoundOn", true));
		Assert.Equal("Img_UI_Mainmenu_Sound02", Button("13").buttonChanger.sprite.spriteName);
		Tap(Grid + "13");
		Assert.True(ObscuredPrefs.GetBool("bSoundOn", false));
		Assert.Equal("Img_UI_Mainmenu_Sound", Button("13").buttonChanger.sprite.spriteName);

		Tap(Grid + "14");
		Assert.True(ProgressBalloonManager.instance.bPause);
		Assert.True(ObscuredPrefs.GetBool("balloon_is_pause", false));
		Assert.Equal("Img_UI_Mainmenu_Dialougue02", Button("14").buttonChanger.sprite.spriteName);

		// power save cycles 3 → 1 → 2 → 3 on a 720x1280 screen: height 1280, 640, 640 at 60, 24, 30 frames a second
		Tap(Grid + "15");
		Assert.Equal(1, ProgressGlobalData.instance.batterySafeMode);
		Assert.Equal((360, 640, 24), (Screen.width, Screen.height, Application.targetFrameRate));
		Assert.Equal(1, ObscuredPrefs.GetInt("curQualityScreenStep", 0));
		Assert.Equal(Text(111), Button("15").buttonLabel.text);
		Assert.Equal(string.Format(Text(498), 360, 640), LastToast().labelDesc.text);
		Assert.Equal(450f, LastToast().transform.localPosition.y);
		Tap(Grid + "15");
		Assert.Equal((360, 640, 30), (Screen.width, Screen.height, Application.targetFrameRate));
		Assert.Equal(string.Format(Text(499), 360, 640), LastToast().labelDesc.text);
		Tap(Grid + "15");
		Assert.Equal((720, 1280, 60), (Screen.width, Screen.height, Application.targetFrameRate));
		Assert.Equal(Text(113), Button("15").buttonLabel.text);

		// burn-in safe mode: the no-touch screen then covers the game and its text wanders
		Tap(Grid + "16");
		Assert.True(ProgressGlobalData.instance.BurninSafeMode);
		Assert.True(ObscuredPrefs.GetBool("burnin_safemode", false));
		Assert.Equal(Text(115), Button("16").buttonLabel.text);
		Tap("Close");
		Assert.False(pm.uiManager.optionMenu.activeSelf);
		pm.SetNoTouchMode();   // what a minute without a touch does
		pm.isNoTouchMode = true;
		Assert.True(pm.uiManager.objBurnin_Screen.activeSelf);
		StandInHost.RunSeconds(2f);
		Assert.Equal("00:01", pm.uiManager.labelNoTouchTime.text);   // updated once a second
		Assert.Empty(StandInHost.Exceptions);
	}
}
