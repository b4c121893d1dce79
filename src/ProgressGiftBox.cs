/*
 * Shows one gift entry and grants it. Init parses the given strings into a prize type and an
 * amount, then sets the title, icon, count and comment and hands the button to UIController with
 * slotNumber. Reward later applies the stored prizeType and count to ProgressGlobalData and may
 * show a toast. Remove detaches and destroys the entry.
 */
using UnityEngine;

public class ProgressGiftBox : MonoBehaviour
{
    public int slotNumber
    {
        get;
        set;
    }
    public UISprite itemIconSprite;
    public UILabel titleLabel;
    public UILabel commentLabel;
    public UILabel itemCountLabel;
    public UILabel recvLabel;

    public UIButton button;

    /// <summary>
    /// Set by Init and read by Reward, so Reward uses default values if Init never ran.
    /// </summary>
    ProgressPrizeType prizeType;
    double count;

	void Start( )
	{
        recvLabel.text = ProgressStringSet.instance.GetString( 137 );
	}
	
	
	void Update( )
	{
	
	}

    #region 인터페이스
    /// <summary>
    /// itemid and itemcount go through int.Parse or double.Parse, so text that is not a number
    /// throws FormatException.
    /// </summary>
    public void Init( int slotNumber, string itemid, string comment, string itemcount, string commentID, MonoBehaviour target, string methodName )
    {
        this.slotNumber = slotNumber;
        prizeType = ( ProgressPrizeType ) int.Parse( itemid );
		// Enum values below 5, plus Medal and RedCube, are amounts: count is the quantity and the
		// icon comes from the resource icon table.
		if( ( int ) prizeType < 5 || prizeType == ProgressPrizeType.Medal || prizeType == ProgressPrizeType.RedCube )
        {
            if( prizeType == ProgressPrizeType.Gold )
            {
                titleLabel.text = ProgressStringSet.instance.GetString( 53 );
            }
            else if( prizeType == ProgressPrizeType.Cash )
            {
                titleLabel.text = ProgressStringSet.instance.GetString( 54 );
            }
            else if( prizeType == ProgressPrizeType.Cube )
            {
                titleLabel.text = ProgressStringSet.instance.GetString( 309 );
            }
            else if( prizeType == ProgressPrizeType.Nyanco )
            {
                titleLabel.text = ProgressStringSet.instance.GetString( 310 );
            }
			else if( prizeType == ProgressPrizeType.Medal )
			{
				titleLabel.text = ProgressStringSet.instance.GetString( 311 );
			}
			else if( prizeType == ProgressPrizeType.RedCube )
			{
				titleLabel.text = ProgressStringSet.instance.GetString( 312 );
			}
            count = double.Parse( itemcount );
            itemCountLabel.text = NumberConverter.Convert( count );
            itemIconSprite.atlas = ProgressManager.instance.GetAtlas( AtlasType.ui_atlas );
            itemIconSprite.spriteName = ProgressManager.instance.GetResourceIconName( ( int ) prizeType );
        }
		else if( prizeType == ProgressPrizeType.Ad || prizeType == ProgressPrizeType.MovieAd )
		{
			if( prizeType == ProgressPrizeType.Ad )
			{
				titleLabel.text = ProgressStringSet.instance.GetString( 314 );
			}
			else
			{
				titleLabel.text = ProgressStringSet.instance.GetString( 315 );
			}

			
			count = double.Parse( itemcount );
			itemCountLabel.text = NumberConverter.Convert( count );
			itemIconSprite.atlas = ProgressManager.instance.GetAtlas( AtlasType.ui_atlas );
			// Both ad types show the Cash icon because Reward also grants cash for them.
			itemIconSprite.spriteName = ProgressManager.instance.GetResourceIconName( ( int ) ProgressPrizeType.Cash );
		}
        else if( prizeType == ProgressPrizeType.MaterialBox )
        {
            itemIconSprite.atlas = ProgressManager.instance.GetAtlas( AtlasType.ui_atlas );
            itemIconSprite.spriteName = "Img_UI_MaterialChest02";
            itemIconSprite.MakePixelPerfect();
            titleLabel.text = "재료 상자";
            count = double.Parse( itemcount );

            itemCountLabel.text = NumberConverter.Convert( count );

        }
        else
        {
            // For pets, helmets and accessories itemcount is an item index, so the label shows the
            // raw text and count holds that index.
            itemCountLabel.text = itemcount;
            int itemIndex = int.Parse( itemcount );
            count = itemIndex;
            if( prizeType == ProgressPrizeType.Pet )
            {
                itemIconSprite.atlas = ProgressManager.instance.GetAtlas( AtlasType.ui_atlas );
				xmlProgressPetData data = ProgressGlobalData.instance.FindPetData( itemIndex );
				if( data != null )
				{
					titleLabel.text = data.name;
					itemIconSprite.spriteName = data.icon_name;
				}
                itemIconSprite.MakePixelPerfect();
            }
            else if( prizeType == ProgressPrizeType.Helmet || prizeType == ProgressPrizeType.Acce )
            {
                itemIconSprite.atlas = ProgressManager.instance.GetAtlas( AtlasType.item_atlas );
                // When no item data is found the title and sprite are left unchanged.
                xmlProgressEquipItems data = prizeType == ProgressPrizeType.Helmet ? ProgressGlobalData.instance.FindEquipItemInfo_Helmet( itemIndex ) :
                    ( prizeType == ProgressPrizeType.Acce ? ProgressGlobalData.instance.FindEquipItemInfo_Acce( itemIndex ) : null );
                if( data != null )
                {
                    titleLabel.text = data.name;
                    itemIconSprite.spriteName = "Img_UI_" + data.prefab_name;
                    itemIconSprite.MakePixelPerfect();
                }
            }
            else if( ( int ) prizeType >= 101 && ( int ) prizeType <= 113 )
            {
                itemIconSprite.atlas = ProgressManager.instance.GetAtlas( AtlasType.ui_atlas );

                // Types 101 to 113 are materials whose id is prizeType minus 100, e.g. 105 gives
                // material 5; count is then read as the amount.
                xmlMaterial data = ProgressGlobalData.instance.FindMaterial( (int)prizeType - 100 );

                if( data != null )
                {
                    titleLabel.text = string.Format( "제작 재료: {0}", data.name );
                    itemIconSprite.spriteName = data.icon_name;
                    itemIconSprite.MakePixelPerfect();

                    count = double.Parse( itemcount );
                }
            }
        }

        // Convert.ToInt32 turns a null commentID into 0, so the raw comment is used.
        int commentNumber = System.Convert.ToInt32( commentID );
        if( commentNumber > 0 ) //아이템 설명 ID가 있다면?
        {
            commentLabel.text = ProgressGlobalData.instance.GetServerString( commentNumber );
        }
        else
        {
            commentLabel.text = comment;
        }

        // UIController gets the button, the target, the method name and slotNumber.
        UIController.instance.MakeEventDelegate( button, target, methodName, slotNumber );
    }

    /// <summary>
    /// Pet, Helmet and Acce grants use count as the item index; only currency, ad and medal
    /// branches set a toast.
    /// </summary>
    public void Reward( )
    {
        string toastMessage = string.Empty;
        if( prizeType == ProgressPrizeType.Gold )
        {
            ProgressGlobalData.instance.ChangeGold( count );
            toastMessage = ProgressStringSet.instance.GetString( 180 );
        }
        else if( prizeType == ProgressPrizeType.Cash )
        {
            ProgressGlobalData.instance.ChangeCash( count );
            toastMessage = ProgressStringSet.instance.GetString( 316 );
        }
        else if( prizeType == ProgressPrizeType.Cube )
        {
            ProgressGlobalData.instance.ChangeCube( count );
            toastMessage = ProgressStringSet.instance.GetString( 317 );
        }
        else if( prizeType == ProgressPrizeType.Nyanco )
        {
            ProgressGlobalData.instance.ChangeNyanco( count );
            toastMessage = ProgressStringSet.instance.GetString( 318 );
        }
		else if( prizeType == ProgressPrizeType.Ad )
		{
			ProgressGlobalData.instance.SetRemoveAds( true );
			ProgressGlobalData.instance.ChangeCash( count );
			toastMessage = ProgressStringSet.instance.GetString( 319 );
		}
		else if( prizeType == ProgressPrizeType.MovieAd )
		{
			ProgressGlobalData.instance.SetRemoveAds( true );
			ProgressGlobalData.instance.ChangeCash( count );
			toastMessage = ProgressStringSet.instance.GetString( 320 );
		}
		else if( prizeType == ProgressPrizeType.Medal )
		{
			ProgressGlobalData.instance.AddBadge((int)count);
			// A single medal picks string 321, any other count picks string 322.
			if( count == 1 )
			{
				toastMessage = ProgressStringSet.instance.GetString( 321 );
			}
			else
			{
				toastMessage = ProgressStringSet.instance.GetString( 322 );
			}

		}
        else if( prizeType == ProgressPrizeType.Pet )
        {
            ProgressGlobalData.instance.BuyPet( (int)count );
        }
        else if( prizeType == ProgressPrizeType.Helmet )
        {
            ProgressGlobalData.instance.BuyHelmet( (int)count );
        }
        else if( prizeType == ProgressPrizeType.Acce )
        {
            ProgressGlobalData.instance.BuyAcce( (int)count );
        }
        else if( prizeType == ProgressPrizeType.MaterialBox )
        {
            ProgressGlobalData.instance.ChangeMaterialBox( (int)count );
        }
        else if( ( int ) prizeType >= 101 && ( int ) prizeType <= 113 )
        {
            ProgressGlobalData.instance.ChangeMaterial( (int)prizeType - 100, (int)count );
        }

        #region 토스토 처리
        // toastMessage starts empty, so branches that never set it show no toast; {0} in the text
        // becomes the converted count.
        if( toastMessage != null && toastMessage != string.Empty )
        {
            ProgressManager.instance.ShowToastMessage( string.Format( toastMessage, NumberConverter.Convert( count ) ), ProgressToast.ToastType.ToastType_2sec );
        }
        #endregion
    }

    /// <summary>
    /// Destroy runs only at the end of the frame, so the parent is cleared first to take the object
    /// out of its container at once.
    /// </summary>
    public void Remove()
    {
        this.transform.parent = null;
        GameObject.Destroy( this.gameObject );
    }
    #endregion
}
