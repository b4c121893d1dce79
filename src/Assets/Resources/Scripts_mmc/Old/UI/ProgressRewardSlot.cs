/*
 * Shows one reward entry as an icon with a count or a done label. Set with one value shows an
 * exact amount and can mark the reward as already taken, while Set with min and max shows a range.
 * Both end in SetIcon, which picks the atlas and sprite by prize type; for pet, helmet and
 * accessory types the value serves as the item's index. Most icons end up at 90% of their native
 * size.
 */
using UnityEngine;

public class ProgressRewardSlot : MonoBehaviour {

    public GameObject firstPrizeSprite;
    public UISprite iconSprite;
    public UILabel countLabel;
    public UILabel completeLabel;
    public UISprite spriteTagReward;

    [HideInInspector()]
    public int index { get; set; }

    /// <summary>
    /// With the Japanese language, the reward tag sprite is swapped and resized to its native size.
    /// </summary>
    void Start()
    {
        if (ProgressGlobalData.instance.lang == GameLanguege.jp && spriteTagReward != null)
        {
            spriteTagReward.spriteName = "Img_UI_Mark_FirstPrize_Jp";
            spriteTagReward.MakePixelPerfect();
        }
    }

    void Update () {	    
	}

    /// <summary>
    /// Gold, Cash, Cube, Nyanco, Medal and MaterialBox amounts are shortened by NumberConverter,
    /// prize types 101 to 113 print the raw number, and any other type hides the count. A taken
    /// reward hides the count even when one was shown above, and shows the done label instead.
    /// </summary>
    public void Set(ProgressPrizeType prizeType, double value, bool bAlreadyTaken)
    {
        if (firstPrizeSprite != null)
        {
            firstPrizeSprite.SetActive(true);
        }

        if (prizeType == ProgressPrizeType.Gold || prizeType == ProgressPrizeType.Cash || prizeType == ProgressPrizeType.Cube  || prizeType == ProgressPrizeType.Nyanco || prizeType == ProgressPrizeType.Medal || prizeType == ProgressPrizeType.MaterialBox)
        {
            countLabel.gameObject.SetActive(true);
            countLabel.text = NumberConverter.Convert(value);
        }
        else  if ((int)prizeType >= 101 && (int)prizeType <= 113)
        {
            countLabel.gameObject.SetActive(true);
            countLabel.text = value.ToString();
        }
        else
        {
            countLabel.gameObject.SetActive(false);
        }

        completeLabel.text = ProgressStringSet.instance.GetString(394);        
        if (bAlreadyTaken)
        {
            countLabel.gameObject.SetActive(false);
            completeLabel.gameObject.SetActive(true);
        }
        else
        {
            completeLabel.gameObject.SetActive(false);
        }

        SetIcon(prizeType, value);
    }

    /// <summary>
    /// Works like the single-value Set but prints a "min ~ max" range with both ends converted.
    /// RedCube is counted here but not in the other overload, and this overload never touches
    /// firstPrizeSprite or completeLabel.
    /// </summary>
    public void Set(ProgressPrizeType prizeType, double min, double max)
    {
        if (prizeType == ProgressPrizeType.Gold || prizeType == ProgressPrizeType.Cash || prizeType == ProgressPrizeType.Cube
            || prizeType == ProgressPrizeType.Nyanco || prizeType == ProgressPrizeType.Medal || prizeType == ProgressPrizeType.RedCube)
        {
            countLabel.gameObject.SetActive(true);
            countLabel.text = string.Format("{0} ~ {1}", NumberConverter.Convert(min), NumberConverter.Convert(max));
        }
        else if ((int)prizeType >= 101 && (int)prizeType <= 113)
        {
            countLabel.gameObject.SetActive(true);
            countLabel.text = string.Format("{0} ~ {1}", NumberConverter.Convert(min), NumberConverter.Convert(max));
        }
        else if (prizeType == ProgressPrizeType.MaterialBox)
        {
            countLabel.gameObject.SetActive(true);
            countLabel.text = string.Format("{0} ~ {1}", NumberConverter.Convert(min), NumberConverter.Convert(max));
        }
        else
        {
            countLabel.gameObject.SetActive(false);
        }

        // The icon is chosen from min, so for pet and item types min must carry the index.
        SetIcon(prizeType, min);
    }

    public void Remove()
    {
        transform.parent = null;
        Destroy(gameObject);
    }

    /// <summary>
    /// Materials that are found in the data and material boxes return early with their own sizes.
    /// Every other path falls to the 10% shrink at the end, with truncation: 100x80 becomes 90x72,
    /// and a width of 55 loses 5 to become 50.
    /// </summary>
    void SetIcon(ProgressPrizeType prizeType, double value)
    {
        if (prizeType == ProgressPrizeType.Gold || prizeType == ProgressPrizeType.Cash || prizeType == ProgressPrizeType.Cube
             || prizeType == ProgressPrizeType.Nyanco || prizeType == ProgressPrizeType.Medal || prizeType == ProgressPrizeType.RedCube)
        {
            iconSprite.atlas = ProgressManager.instance.GetAtlas(AtlasType.ui_atlas);
            iconSprite.spriteName = ProgressManager.instance.GetResourceIconName((int)prizeType);

            iconSprite.MakePixelPerfect();
        }
        else if (prizeType == ProgressPrizeType.Pet)
        {
            iconSprite.atlas = ProgressManager.instance.GetAtlas(AtlasType.ui_atlas);
            // For pets the value is cast to a pet index. An unknown pet keeps whatever sprite name
            // was set before, but is still resized.
            var petData = ProgressGlobalData.instance.FindPetData((int)value);
            if (petData != null)
            {
                iconSprite.spriteName = petData.icon_name;
            }

            iconSprite.MakePixelPerfect();
        }
        else if (prizeType == ProgressPrizeType.Helmet
            || prizeType == ProgressPrizeType.Acce)
        {
            iconSprite.atlas = ProgressManager.instance.GetAtlas(AtlasType.item_atlas);
            xmlProgressEquipItems tmpItem = null;
            if (prizeType == ProgressPrizeType.Helmet)
            {
                tmpItem = ProgressGlobalData.instance.FindEquipItemInfo_Helmet((int)value);
            }
            else if (prizeType == ProgressPrizeType.Acce)
            {
                tmpItem = ProgressGlobalData.instance.FindEquipItemInfo_Acce((int)value);
            }

            if (tmpItem != null)
            {
                iconSprite.spriteName = "Img_UI_" + tmpItem.prefab_name;
            }
            iconSprite.MakePixelPerfect();
        }
        else if ((int)prizeType >= 101 && (int)prizeType <= 113)
        {
            iconSprite.atlas = ProgressManager.instance.GetAtlas(AtlasType.ui_atlas);
            // Material ids are the prize type minus 100, so type 101 looks up material 1 and type
            // 113 looks up material 13. A missing material falls through to the 10% shrink and
            // keeps the previous sprite.
            xmlMaterial materialData = ProgressGlobalData.instance.FindMaterial((int)prizeType-100);

            if (materialData != null)
            {
                iconSprite.spriteName = materialData.icon_name;

                iconSprite.MakePixelPerfect();
                iconSprite.width = 46;
                iconSprite.height = 42;
                return;
            }
        }
        else if (prizeType == ProgressPrizeType.MaterialBox)
        {
            iconSprite.atlas = ProgressManager.instance.GetAtlas(AtlasType.ui_atlas);
            iconSprite.spriteName = "Img_UI_Item_MaterialBox01"; 
            iconSprite.MakePixelPerfect();
            // The fixed 46x42 size applies only to slots without a first-prize marker; slots that
            // have one keep the native size. Either way, the return skips the shrink below.
            if (firstPrizeSprite == null)
            {
                iconSprite.width = 46;
                iconSprite.height = 42;
            }
            return;
        }        
        iconSprite.width -= (int)(iconSprite.width * 0.1f);
        iconSprite.height -= (int)(iconSprite.height * 0.1f);
    }
}
