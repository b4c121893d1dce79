/*
 * Shows whether a monthly-package reward is waiting by playing or stopping the icon's scale tween.
 * Start checks once, and other code can call CheckIconTween again whenever the reward state may
 * have changed.
 */
using UnityEngine;

/// <summary>
/// 메인 화면의 월정액 패키지 아이콘: 받을 보상이 남아 있으면 아이콘을 흔든다(TweenScale).
/// </summary>
public class MonthlyPackageIconController : MonoBehaviour
{
    public TweenScale tweenIcon;

    void Start()
    {
        CheckIconTween();
    }

    public void CheckIconTween()
    {
        if (ProgressGlobalData.instance.monthlyPackageManager.isRemainReward())
        {
            if (!tweenIcon.enabled)
            {
                // Rewinds the tween before enabling it, so it always restarts from its first frame
                // instead of resuming partway.
                tweenIcon.ResetToBeginning();
                tweenIcon.enabled = true;
                tweenIcon.PlayForward();
            }
        }
        else if (tweenIcon.enabled)
        {
            tweenIcon.ResetToBeginning();
            tweenIcon.enabled = false;
            // Disabling the tween freezes the icon at whatever scale it had reached, so the scale
            // is put back to 1 by hand.
            tweenIcon.transform.localScale = Vector3.one;
        }
    }
}
