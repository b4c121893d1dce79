/*
 * Shows one helmet or accessory entry in a hero's equipment list. Init looks up the item data,
 * then Refresh finds the owned inventory packet and records which of the four heroes wear the
 * item. Refresh then picks equip, unequip or buy and updates the class icons and the button.
 * OnClickThis sends the action for that boxType to ProgressManager. The hero and inventory lists
 * are read from ProgressGlobalData on every access.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProgressItemBox : MonoBehaviour 
{
	public enum BoxType
	{
		equip,
		unequip,
		buy
	}

	/// <summary>
	/// Set in Refresh; decides the button's look in RefreshButton and the action in OnClickThis.
	/// </summary>
	public BoxType boxType; 

	public UITable table;
	public UIButton button;
	public UILabel nameLabel;
	public UISprite buttonBGSprite;
	public UILabel fullSizeAbillLabel;

	public UILabel buttonLabel; 
	public UISprite itemSprite;
	public UISprite resourceIconSprite;
	public UILabel resourceLabel;

	public Color unequipColor;
	public Color normalColor;
	
	public List<UISprite> jobIconList;
	
	public int currentIndex
	{
		get;
		set;
	}
	
	/// <summary>
	/// Read on every access, so it always reflects the current global list.
	/// </summary>
	List<ProgressHeroPacket> packetHeroList
	{
		get { return ProgressGlobalData.instance.packetHeroList; } 
	}
	
	List<ProgressInvItemPacket> helmet
	{
		get { return ProgressGlobalData.instance.packetInventoryHelmet; }
	}
	List<ProgressInvItemPacket> accessories
	{
		get { return ProgressGlobalData.instance.packetInventoryAcc; }
	}
	
	public UISprite window;
	
	int playerID;
	
	ProgressEquipType equipType;
	ProgressInvItemPacket packet;
	
	xmlProgressEquipItems _item;
	
	/// <summary>
	/// Hero slots 0 to 3 that wear this item, rebuilt by CalcEquipCount on each Refresh.
	/// </summary>
	List<int> equipList = new List<int>( );
	
	void Start( )
	{
		
	}
	
	void Update( )
	{
	}
	
	public void Init( int playerID, ProgressEquipType type, int index )
	{
		
		this.playerID = playerID;
		equipType = type;
		currentIndex = index;
		
		// index must exist in the item data: _item is used without a null check here and in
		// Refresh and RefreshButton.
		_item = ProgressManager.instance.FindEquipItemInfo( equipType, currentIndex );
		nameLabel.text = _item.name;
		fullSizeAbillLabel.text = ProgressGlobalData.instance.FindEquipEnchantString( _item.option_type ).GetCompleteString( _item.option_value1, _item.option_value2 );
		// Replaced by the table's child sprites; SetJobIcons reads indices 0 to 3, so at least
		// four are needed.
		jobIconList = new List<UISprite>( table.GetComponentsInChildren<UISprite>( ) );
		Refresh( );
		
		SetChangeIcon( );
	}
	
	void SetPacket( )
	{
		
		// Any type other than Helmet searches accessories; packet is null when the item is not
		// owned.
		if( equipType == ProgressEquipType.Helmet )
		{
			packet = helmet.Find( obj => obj.index == currentIndex );
		}
		else 
		{
			packet = accessories.Find( obj => obj.index == currentIndex );
		}
	}
	
	public void Remove( )
	{
		this.transform.parent = null;
		GameObject.Destroy( this.gameObject );
	}
	
	public void Refresh( )
	{
		
		SetPacket( );
		
		CalcEquipCount();
		
		#region 버튼 타입 정하기
		
		// If this hero wears the item it can be unequipped. Otherwise, if fewer than 4 copies are
		// owned and every copy is worn (e.g. 2 owned, 2 worn), it offers a buy. 2 owned with 1
		// worn, or 4 or more owned, gives equip. With no packet, boxType keeps its previous value.
		if( equipType == ProgressEquipType.Helmet )
		{
			
			if( packetHeroList[playerID].equipHelmet == currentIndex )
			{
				boxType = BoxType.unequip;
			}
			else
			{
				if( packet != null )
				{
					if( packet.count < 4 )
					{
						
						if( packet.count == equipList.Count )
						{
							boxType = BoxType.buy;
							resourceLabel.text = _item.price_value.ToString( );
						}
						else
						{
							boxType = BoxType.equip;	
						}
						
					}
					else
					{
						boxType = BoxType.equip;
					}
				}
			}
			
		}
		else if( equipType == ProgressEquipType.Acce )
		{
			
			if( packetHeroList[playerID].equipAcc == currentIndex )
			{
				boxType = BoxType.unequip;
			}
			else
			{
				if( packet != null )
				{
					if( packet.count < 4 )
					{
						
						if( packet.count == equipList.Count )
						{
							boxType = BoxType.buy;
							resourceLabel.text = _item.price_value.ToString( );
						}
						else
						{
							boxType = BoxType.equip;	
						}
					}
					else
					{
						boxType = BoxType.equip;
					}
				}
			}
		}

		SetJobIcons();
		RefreshButton();
		#endregion
		
	}
	
	/// <summary>
	/// The button is re-enabled first; only the buy case can disable it, when curHasNyanco is below
	/// price_value.
	/// </summary>
	public void RefreshButton()
	{
		button.enabled = true;
		if( boxType == BoxType.equip )
		{
			buttonLabel.text = ProgressStringSet.instance.GetString( 66 );
			buttonLabel.pivot = UIWidget.Pivot.Center;
			buttonLabel.alignment = NGUIText.Alignment.Center;
			buttonLabel.transform.localPosition = Vector3.zero;
			buttonLabel.effectColor = normalColor;
			buttonBGSprite.color = normalColor;
			resourceIconSprite.gameObject.SetActive( false );
			resourceLabel.gameObject.SetActive( false );
			window.spriteName = "Img_UI_WindowFrame03";
		}
		else if( boxType == BoxType.unequip )
		{
			buttonLabel.text = ProgressStringSet.instance.GetString( 67 );
			buttonLabel.pivot = UIWidget.Pivot.Center;
			buttonLabel.alignment = NGUIText.Alignment.Center;
			buttonLabel.transform.localPosition = Vector3.zero;
			buttonLabel.effectColor = unequipColor;
			buttonBGSprite.color = unequipColor;
			resourceIconSprite.gameObject.SetActive( false );
			resourceLabel.gameObject.SetActive( false );
			window.spriteName = "Img_UI_WindowFrame07";
		}
		else if( boxType == BoxType.buy )
		{
			buttonLabel.text = ProgressStringSet.instance.GetString( 65 );
			resourceIconSprite.gameObject.SetActive( true );
			resourceLabel.gameObject.SetActive( true );
			resourceIconSprite.spriteName = ProgressManager.instance.GetResourceIconName( _item.price_type );
			// Pixel-perfect size is taken with a free ratio, then the ratio is locked to width so
			// the 10% widening (e.g. 40 to 44) keeps the shape.
			resourceIconSprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
			resourceIconSprite.MakePixelPerfect();
			resourceIconSprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
			resourceIconSprite.width = ( int ) ( resourceIconSprite.width * 1.1f );
			if( ProgressGlobalData.instance.curHasNyanco >= _item.price_value )
			{
				button.enabled = true;
				buttonLabel.effectColor = normalColor;
				resourceIconSprite.color = Color.white;
				buttonBGSprite.color = normalColor;
			}	
			else
			{
				button.enabled = false;
				buttonLabel.effectColor = UIController.instance.MakeColor( 112, 115, 116, 255 );
				resourceIconSprite.color = Color.gray;
				buttonBGSprite.color = Color.gray;
			}
			window.spriteName = "Img_UI_WindowFrame03";
		}
	}
	
	public void OnClickThis( )
	{
		if( boxType == BoxType.equip )
		{
			ProgressManager.instance.EquipmentItem( playerID, equipType, currentIndex );
		}
		
		else if( boxType == BoxType.unequip )
		{
			ProgressManager.instance.UnEquipmentItem( playerID, equipType, currentIndex );
		}
		else if( boxType == BoxType.buy )
		{
			// A purchase is sent only when the price type is Nyanco; other price types do nothing
			// on click.
			if( _item.price_type == ( int ) ProgressPrizeType.Nyanco )
			{
				ProgressManager.instance.EquipmentBuy( playerID, equipType, currentIndex, _item.price_value );
			}
		}

	}
	
	void SetJobIcons()
	{
		// One icon per owned copy, up to four. The first equipList.Count icons show the wearers'
		// classes and the rest show empty, e.g. 3 owned and worn by heroes 0 and 2 gives Swordman,
		// Archer, empty.
		for( int i = 0; i < 4; i++ )
		{
			if( packet != null && i < packet.count )
			{
				jobIconList[i].gameObject.SetActive( true );
				if( i < equipList.Count )
				{
					jobIconList[i].spriteName = GetJobIconName( equipList[i], 0 );
				}
				else
				{
					jobIconList[i].spriteName = GetJobIconName( i, 1 );
				}
			}
			else
			{
				jobIconList[i].gameObject.SetActive( false );	
			}
		}
		table.Reposition();
	}
	
	/// <summary>
	/// Assumes packetHeroList has at least four heroes, indexed 0 to 3.
	/// </summary>
	void CalcEquipCount()
	{
		equipList.Clear();
		for( int i = 0; i < 4; i++ )
		{
			if( equipType == ProgressEquipType.Helmet )
			{
				if( packetHeroList[i].equipHelmet == currentIndex )
				{
					equipList.Add( i );
				}
			}
			else
			{
				if( packetHeroList[i].equipAcc == currentIndex )
				{
					equipList.Add( i );
				}
			}
		}
	}
	
	void SetChangeIcon()
	{
		// An index of 0 or below hides the item icon.
		if( currentIndex <= 0 )
		{
			itemSprite.gameObject.SetActive( false );
		}
		else
		{
			itemSprite.gameObject.SetActive( true );
			itemSprite.spriteName = getEquipIconName( ProgressManager.instance.FindEquipItemInfo( equipType, currentIndex).prefab_name );
		}
	}
	
	string getEquipIconName( string _prefabName )
	{
		return "Img_UI_" + _prefabName;
	}
	
	/// <summary>
	/// State 0 gives the class icon for hero slots 0 to 3 (any other slot leaves the class name
	/// empty), state 1 gives Empty01 and any other state gives Empty02.
	/// </summary>
	string GetJobIconName( int playerID, int state )
	{
		if( state == 0 )
		{
			string className = string.Empty;
			if( playerID == 0 )
			{
				className = "Swordman";
			}
			else if( playerID == 1 )
			{
				className = "Spearman";
			}
			else if( playerID == 2 )
			{
				className = "Archer";
			}
			else if( playerID == 3 )
			{
				className = "Magician";
			}
			return "Img_UI_Class_" + className + "Class01";
		}
		else if( state == 1 )
		{
			return "Img_UI_Class_Empty01";
		}
		
		return "Img_UI_Class_Empty02";
	}
}
