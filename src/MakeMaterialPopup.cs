/*
 * Turns a stock of one material into one unit of the next material behind a two second progress
 * bar. Init picks the target and takes the material just below it as the source. RefreshInfo fills
 * the labels and reads the cash cost and source count from the target's entry. onClickMakeMaterial
 * checks cash and stock and starts the timer, and Update advances it and applies the exchange only
 * when it completes.
 */
using UnityEngine;

public class MakeMaterialPopup : ProgressOneButtonPopup {
    public UILabel labelTargetMaterial_Title;
    public UILabel labelTargetMaterial_Desc;
    public UILabel labelTargetMaterial_Count;

    public UILabel labelSrcMaterial_Title;
    public UILabel labelSrcMaterial_Count;
    public UILabel labelSrcMaterial_NeedCount;


    public UILabel labelNeedCash;

    public UISprite iconTargetMaterial;
    public UISprite iconSrcMaterial;

    public UISprite titleIcon;

    public int targetIndex;
    public int srcIndex;
    public GameObject groupButton;
    public UISlider makeProgressBar;
    /// <summary>
    /// Seconds since the current make started; reset to 0 on start and on completion.
    /// </summary>
    float curTick;

    private bool isMaking = false;


    /// <summary>
    /// Defaults only; RefreshInfo replaces both with the target material's make_cost and
    /// make_count.
    /// </summary>
    public int needCashCost = 100;
    public int needMaterialCount = 30;

	void Start () {
        float totalWidth = (titleIcon.width + titleLabel.width + 5) / 2;
        float x = -totalWidth;
        titleIcon.transform.localPosition       = new Vector3(x + titleIcon.width / 2, titleIcon.transform.localPosition.y);
        titleLabel.transform.localPosition      = new Vector3(x + titleIcon.width + titleLabel.width / 2 + 5, titleLabel.transform.localPosition.y);
	}
	
	void Update () {
        if (isMaking)
        {
            curTick                 += Time.deltaTime;
            // Progress is elapsed time over 2 seconds, clamped to 1: after 1.5 seconds the bar
            // reads 0.75.
            makeProgressBar.value   = curTick / 2f;
            if (makeProgressBar.value > 1.0f)
            {
                makeProgressBar.value = 1.0f;
            }
            if (curTick >= 2f)
            {
                isMaking                        = false;
                // The exchange is applied here, two seconds after the checks in
                // onClickMakeMaterial. One target unit is added, and needMaterialCount source
                // units and needCashCost cash are taken away.
                ProgressGlobalData.instance.ChangeMaterial(targetIndex, 1);
                ProgressGlobalData.instance.ChangeMaterial(srcIndex, -needMaterialCount);
				ProgressGlobalData.instance.ChangeCash(-needCashCost);
                groupButton.SetActive(true);
                makeProgressBar.gameObject.SetActive(false);
                RefreshInfo();
                curTick = 0f;
            }
        }
	}

    public void Init(int _targetIndex)
    {
        targetIndex = _targetIndex;
        // The source is always the material one index below the target, so target 4 is made from
        // material 3.
        srcIndex = targetIndex - 1;
        RefreshInfo();
    }

    public void RefreshInfo()
    {
        labelTargetMaterial_Count.text  = ProgressGlobalData.instance.GetMaterialCount(targetIndex).ToString();
        labelTargetMaterial_Desc.text   = ProgressGlobalData.instance.FindMaterial(targetIndex).desc;
        labelTargetMaterial_Title.text  = ProgressGlobalData.instance.FindMaterial(targetIndex).name;
        iconTargetMaterial.spriteName   = ProgressGlobalData.instance.FindMaterial(targetIndex).icon_name;
        iconSrcMaterial.spriteName      = ProgressGlobalData.instance.FindMaterial(srcIndex).icon_name;


        // The cost and count come from the target material's entry, not the source's.
        needCashCost                    = ProgressGlobalData.instance.FindMaterial(targetIndex).make_cost;
        needMaterialCount               = ProgressGlobalData.instance.FindMaterial(targetIndex).make_count;
        labelSrcMaterial_NeedCount.text = string.Format("X{0}", needMaterialCount);
        labelSrcMaterial_Title.text     = string.Format(ProgressStringSet.instance.GetString(492), ProgressGlobalData.instance.FindMaterial(srcIndex).name);
        labelSrcMaterial_Count.text     = ProgressGlobalData.instance.GetMaterialCount(srcIndex).ToString();

        labelNeedCash.text              = needCashCost.ToString();
    }

    public void onClickMakeMaterial()
    {
        if (ProgressGlobalData.instance.curHasCash < needCashCost)
        {
            ProgressManager.instance.ShowToastMessage(ProgressStringSet.instance.GetString(331), 0);
            return;
        }
        if (ProgressGlobalData.instance.GetMaterialCount(srcIndex) < needMaterialCount)
        {
            ProgressManager.instance.ShowToastMessage(ProgressStringSet.instance.GetString(493), 0);
            return;
        }
        // Checked after the stock tests, so a click during making can still show a shortage toast
        // before it is ignored.
        if (isMaking)
        {
            return;
        }
        curTick                                 = 0;
        // Buttons are hidden and the bar is shown for the duration. Update reverses both when the
        // make completes.
        groupButton.SetActive(false);
        makeProgressBar.gameObject.SetActive(true);
        makeProgressBar.value                   = 0.0f;
        isMaking                                = true;
    }
}
