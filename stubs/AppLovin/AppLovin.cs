// Stand-in for AppLovin's Unity plug-in class AppLovin (no ad is ever ready; load and show do nothing).
public static class AppLovin
{
	public static bool IsIncentInterstitialReady() => false;
	public static void LoadRewardedInterstitial() { }
	public static void ShowRewardedInterstitial() { }
}
