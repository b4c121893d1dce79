using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// The hidden coupon: eleven taps, each within half a second of the last, give 500 crystals once.
public class HiddenCouponTests : UiShellTest
{
	static void TapTimes(int times, float gap)
	{
		for (int i = 0; i < times; i++)
		{
			Program.FindButton("HiddenCoupon").StandInClick();
			StandInHost.RunSeconds(gap);
		}
	}

	[Fact]
	public void ElevenQuickTapsGiveFiveHundredCrystalsOnce()
	{
		StartGame();
		double cash = ProgressGlobalData.instance.curHasCash;
		// A 0.6 s gap exceeds half a second, so each tap restarts the count.
		TapTimes(11, 0.6f);   // too slow: the count starts again each time
		TapTimes(10, 0.1f);
		// After ten quick taps, this pause resets the count before the next ten.
		StandInHost.RunSeconds(0.6f);
		TapTimes(10, 0.1f);   // a pause between: ten again
		Assert.Equal(cash, ProgressGlobalData.instance.curHasCash);

		StandInHost.RunSeconds(0.6f);
		TapTimes(10, 0.1f);
		Assert.Equal(cash, ProgressGlobalData.instance.curHasCash);
		// The eleventh quick tap gives the reward.
		TapTimes(1, 0.1f);
		Assert.Equal(cash + 500, ProgressGlobalData.instance.curHasCash);
		Assert.Equal(cash + 500, ObscuredPrefs.GetDouble("cur_has_cash", 0));
		Assert.True(ObscuredPrefs.GetBool("bAlreadyTakeHiddenCoupon", false));
		Assert.Equal(string.Format(Text(500), 500), LastToast().labelDesc.text);
		Assert.Equal(NumberConverter.Convert(cash + 500), ProgressManager.instance.uiManager.labelCash.text);

		// The reward is given once; further quick taps add nothing.
		TapTimes(12, 0.1f);
		Assert.Equal(cash + 500, ProgressGlobalData.instance.curHasCash);
		Assert.Empty(StandInHost.Exceptions);
	}
}
