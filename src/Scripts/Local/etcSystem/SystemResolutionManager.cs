/*
 * Offers three screen quality steps, each pairing a screen height with a target frame rate, and
 * saves the chosen step as curQualityScreenStep. Init reads the device resolution and fills
 * ResolutionTable. Step 3 uses entry 0, step 2 uses entry 1, and step 1 uses entry 2. SetScreen
 * applies the current step. SetToggle advances the step, applies it and saves it. Init must run
 * before SetScreen, because the table and the aspect ratio come from it.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

/// <summary>
/// 해상도 관련 처리
/// </summary>

public class SystemResolutionManager
{
    //시스템 내 지원 해상도
    public int deviceScreenWidth;
    public int deviceScreenHeight;
    public int deviceFPS;

    //시스템 기본 화면비
    public float deviceScreenRatio;

    //현재 해상도
    public int currentWidth;
    public int currentHeight;

    //설정 단계
    public int currentStep;

    //현재 초당 프레임
    public float currentFPS;

    //프레임 고정 여부
    public bool bLockFPS;

    //최대 3 단계. 2, 3이 잠겨있을때를 대비하여 배열로 작성
    public int[] ResolutionTable = new int[3];       //세로 길이만 알면 기존 비율에 맞춰 화면이 나옴




    public SystemResolutionManager()
    {

    }

    public int Init()
    {
        Resolution dev = Screen.currentResolution;

        deviceScreenWidth = dev.width;
        deviceScreenHeight = dev.height;

        // Width is later rebuilt from height times this ratio. For example, 1080x2340 gives about
        // 0.4615, so a height of 1280 becomes a width of 590 after truncation.
        deviceScreenRatio = (float)deviceScreenWidth / (float)deviceScreenHeight;


        deviceFPS = Application.targetFrameRate;

        // With nothing stored, the step defaults to 3, the full device height.
        currentStep = ObscuredPrefs.GetInt("curQualityScreenStep", 3);

        // Screens taller than 1280 get fixed heights of 1280 and 640 for the lower steps and set
        // bLockFPS. Shorter screens use half height for both lower steps, so a height of 720 gives
        // 720, 360 and 360.
        if(deviceScreenHeight>1280)
        {
            ResolutionTable[0] = deviceScreenHeight;
            ResolutionTable[1] = 1280;
            ResolutionTable[2] = 640;  
            bLockFPS = true;
        }
        else
        {
            ResolutionTable[0] = deviceScreenHeight;
            ResolutionTable[1] = deviceScreenHeight / 2;
            ResolutionTable[2] = deviceScreenHeight / 2;
            bLockFPS = false;
        }        
        
        

		return currentStep;
    }
    
    public void SetScreen(bool _bShowToast = true)
    {
        switch (currentStep)
        {
            // Any step outside 1 to 3 falls through to the lowest setting. Steps 1, 2 and 3 set
            // 24, 30 and 60 frames per second.
            case 1:
            default:
                currentHeight = ResolutionTable[2];
                currentWidth = (int)(currentHeight * deviceScreenRatio);
                Application.targetFrameRate = 24;
                break;
            case 2:
                currentHeight = ResolutionTable[1];
                currentWidth = (int)(currentHeight * deviceScreenRatio);
                Application.targetFrameRate = 30;
                break;
            case 3:
                currentHeight = ResolutionTable[0];
                currentWidth = (int)(currentHeight * deviceScreenRatio);
                Application.targetFrameRate = 60;
                break;
        }
        Screen.SetResolution(currentWidth, currentHeight, true);

        
        if (_bShowToast)
        {
            // String 498 is used only for step 1 on screens that did not set bLockFPS. Every other
            // case uses 499. Both strings are formatted with the width and the height.
            if(currentStep==1 && bLockFPS == false)
            {
                ProgressManager.instance.ShowToastMessage(string.Format(ProgressStringSet.instance.GetString(498), currentWidth, currentHeight), ProgressToastMessageType.Green);
            }
            else
            {
                ProgressManager.instance.ShowToastMessage(string.Format(ProgressStringSet.instance.GetString(499), currentWidth, currentHeight), ProgressToastMessageType.Green);
            }
        }
        
    }


    /// <summary>
    /// Cycles the step in the order 3, 1, 2, 3. For example, 3 becomes 4, which wraps to 1.
    /// </summary>
    public int SetToggle()
    {
        currentStep++;
        if(currentStep>3)currentStep = 1;

        SetScreen();
        SaveScreenResolution();
        return currentStep;
    }


    public void SaveScreenResolution()
    {
        ObscuredPrefs.SetInt("curQualityScreenStep", currentStep);
    }

}
