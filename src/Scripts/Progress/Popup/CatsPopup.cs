/*
 * Offers a reward for having a companion app on the device. Init checks whether a package named
 * packageName is installed. If it is, the yes button is bound to the reward claim; if not, it is
 * bound to the install action. The claim either opens a popup given the global data and the method
 * name RecvCash, or tells the player the reward was already taken.
 */
using UnityEngine;
using System.Collections.Generic;

public class CatsPopup : ProgressTwoButtonPopup
{
    public UILabel[] textLines;

    private EventDelegate yesEvent;

    public string packageName = "com.ceo.zenrovex.catsaveus";
    public string bundleIdentifier = "com.ceo.zenrovex.catsaveus";

    private void Start()
    {
        Init();
    }

    private void Update()
    {
    }

    void OnClickInstall()
    {
        // Only Android opens the store page; on other platforms the click does nothing.
        if (Application.platform == RuntimePlatform.Android)
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.ceo.zenrovex.catsaveus");
    }

    void OnClickReceiveCompensation()
    {
        // The newline is inserted twice, which leaves a blank line between the two strings.
        string desc = string.Format("{0}{1}{1}{2}", ProgressStringSet.instance.GetString(132), System.Environment.NewLine, ProgressStringSet.instance.GetString(134)); //"보상 캐쉬 지급이 완료되었습니다.", "100 캐쉬는 테스트 완료 후 지급됩니다."
        string descNo = string.Format("{0}{1}{1}{2}", ProgressStringSet.instance.GetString(133), System.Environment.NewLine, ProgressStringSet.instance.GetString(134)); //"이미 보상 캐쉬를 지급받으셨습니다.", "100 캐쉬는 테스트 완료 후 지급됩니다."

        // canRewardCats chooses between the claim popup, tied to RecvCash on ProgressGlobalData,
        // and the already-received notice.
        if (ProgressGlobalData.instance.canRewardCats)
        {
            ProgressPopupManager.instance.OpenPopup(ProgressStringSet.instance.GetString(131), desc, ProgressGlobalData.instance, ProgressStringSet.instance.GetString(148), "RecvCash", false);
        }
        else
        {
            ProgressPopupManager.instance.OpenPopup(ProgressStringSet.instance.GetString(131), descNo, true);
        }
    }

    private void Init()
    {
        // Removes the old handler first, so running Init again leaves only one action on the yes
        // button.
        if (yesEvent != null)
            yesButton.onClick.Remove(yesEvent);

        yesEvent = null;

        textLines[0].text = ProgressStringSet.instance.GetString(120);//"스마트폰(PC)에서 플레이중인";
        textLines[1].text = ProgressStringSet.instance.GetString(121);//"고양이수호자 정식 버전의 게임 데이터를";
        textLines[2].text = "100";
        textLines[3].text = ProgressStringSet.instance.GetString(122);//"세이브데이터가 공유됩니다.";
        textLines[4].text = ProgressStringSet.instance.GetString(123);//"보상 수령 후 스마트폰(PC) 고양이수호자에도 동일하게 적용됩니다.";

        if (isExistApp())
        {
            yesLabel.text = ProgressStringSet.instance.GetString(142); //"보상 수령";
            yesEvent = new EventDelegate(this, "OnClickReceiveCompensation");
            EventDelegate.Add(yesButton.onClick, yesEvent);
        }
        else
        {
            yesLabel.text = ProgressStringSet.instance.GetString(145); //"설치하러 가기";
            yesEvent = new EventDelegate(this, "OnClickInstall");
            EventDelegate.Add(yesButton.onClick, yesEvent);
        }
    }

    bool isExistApp()
    {
		// Android asks the package manager through JNI for every installed package and compares
		// each one's packageName with this field. iOS and all other platforms report false, so
		// they always get the install button.
		if (Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");
			AndroidJavaObject appList = packageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);

			int appCount = appList.Call<int>("size");
			for (int i = 0; i < appCount; i++)
			{
				AndroidJavaObject appinfo = appList.Call<AndroidJavaObject>("get", i);
				string package_name = appinfo.Get<string>("packageName");
				if (package_name == packageName)
					return true;
			}

			return false;
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return false;
		}
		else
		{
			return false;
		}
    }

    public void OnFinished()
    {

    }
}
