/*
 * Lets the player craft armour or weapons for one hero from a list of recipes. Init builds one box
 * per recipe of the given type and selects the first recipe not yet made. From then on
 * selectedIndex drives the screen: SetMakeBox shows the chosen recipe's materials and icon, and
 * RefreshButtons enables both craft buttons only when every required material is in stock and
 * shows both prices. SetEquipRefresh marks the box the hero has equipped. The craft buttons go
 * through a confirm popup that calls MakeNyanco or MakeCrystal by name, and a successful craft
 * refreshes that box and moves the selection to the next unmade recipe.
 */
using UnityEngine;
using System.Collections.Generic;

public class MakeEquipmentPopup : ProgressOneButtonPopup {
    public UISprite                       titleIconSprite;
    public UILabel[]                      smallTitleLabel;

    public UISprite                       targetIconSprite;
    public UISprite                       blackSmithSprite;
    public UILabel                        blackSmithLabel;
    
    public GameObject                     makeEquipmentByNaynco;
    public GameObject                     makeEquipmentByCrystal;
    
    public UIGrid                         materialGrid;
	public UIGrid							equipmentGrid;
	public UIScrollView					equipmentScroll;
	
    public UILabel                        nyancoLabel;
	public UILabel						crystalLabel;

    public UILabel                        nyancoPriceLabel;
    public UILabel                        crystalPriceLabel;

    public GameObject                     materialPrefab;
    public GameObject                     makeEquipPrefab;
    
    public UIButton                       makeNyancoButton;
    public UISprite                       makeNyancoBgSprite;
    public UISprite                       makeNyancoIconSprite;
    
    public UIButton                       makeCrystalButton;
    public UISprite                       makeCrystalBgSprite;
    public UISprite                       makeCrystalIconSprite;

    /// <summary>
    /// Index into packetHeroList read by SetEquipRefresh and passed to the craft calls.
    /// </summary>
    private int                                             playerID;
	private ProgressEquipType								currentType;
	public GameObject										targetSlot;
    
    /// <summary>
    /// Found lazily in Update and refreshed in OnClickThis. It stays null if the scene has no
    /// ProgressItemMenu.
    /// </summary>
    private ProgressItemMenu                                itemMenu;

    private List<ProgressMaterialSlot>	materialList	= new List<ProgressMaterialSlot>();
	private List<ProgressMakeWeaponBox>	equipmentList	= new List<ProgressMakeWeaponBox>();
	/// <summary>
	/// Recipe index of the selected box, or -1 for none. SelectBox also leaves -1 when no box
	/// matches the index it is given.
	/// </summary>
	private int 										selectedIndex = -1;

    void Start()
    {
        // Centres the title icon and title as one row with a 5 unit gap. The int widths are halved
        // with integer division: an icon of 30 and a label of 120 give totalWidth 77, an icon
        // centre of -62 and a label centre of 23.
        float totalWidth = (titleIconSprite.width + titleLabel.width + 5) / 2;
        float x = -totalWidth;
        titleIconSprite.transform.localPosition = new Vector3(x + titleIconSprite.width / 2, 0, 0);
        titleLabel.transform.localPosition = new Vector3(x + titleIconSprite.width + titleLabel.width / 2 + 5, 0, 0);
        for (int i = 0; i < smallTitleLabel.Length; i++)
        {
            // Each small title's centre is placed half its width plus 15 right of its parent, so
            // its left edge sits 15 units in.
            smallTitleLabel[i].transform.localPosition = new Vector3(smallTitleLabel[i].width / 2 + 15, 0, 0);
        }
    }
	
	void Update () 
    {
        if (itemMenu == null)
        {
            // FindObjectOfType searches the whole scene, so it runs only while itemMenu is still
            // unset.
            itemMenu = GameObject.FindObjectOfType<ProgressItemMenu>();
        }
    }

    public void OnEnabel()
    {
        
    }
	
	public void Init(int player, ProgressEquipType type)
	{
        playerID = player;
		currentType			= type;
		var list			= ProgressGlobalData.instance.FindMakeEquipmentList(type);
		if(list != null)
		{
			for(int i = 0; i < list.Count; i++)
			{
				ProgressMakeWeaponBox _box	= NGUITools.AddChild(equipmentGrid.gameObject, makeEquipPrefab).GetComponent<ProgressMakeWeaponBox>();
				// Each box reports clicks to SelectBox and equip changes to SetEquipRefresh by
				// method name, so renaming either method breaks these events.
				_box.Init(player, type, list[i].index);
				_box.SetSelectEvent(this, "SelectBox");
                _box.SetEquipEvent(this, "SetEquipRefresh");
				equipmentList.Add(_box);
			}
			equipmentGrid.Reposition();
			equipmentScroll.ResetPosition();	
		}

        // Selects the first recipe not yet made. If every box is made, no selection happens here
        // and selectedIndex keeps its earlier value.
        for (int i = 0; i < equipmentList.Count; i++)
        {
			if (!equipmentList[i].isMaked)
			{
                SelectBox(equipmentList[i].thisIndex);
				break;
			}
        }
        
        nyancoLabel.text = ProgressStringSet.instance.GetString(381);
		crystalLabel.text = ProgressStringSet.instance.GetString(381);
        // Called here as well as in SelectBox, because SelectBox is skipped when every box is made
        // and returns early when nothing changes.
        SetMakeBox();
        RefreshButtons();
        
        // Only during the equipment tutorial at sub page 205: runs tutorial script 19, switches
        // the game to the tutorial dialog state and ends the arrow page.
        if(ProgressManager.instance.tutorialManager.isMakeEquipmentTutorial && ProgressManager.instance.tutorialManager.tutorialSubPage == 205)
        {
            ProgressManager.instance.dialogManager.RunTutorialScript(19, 1f);
            ProgressManager.instance.gameState    = ProgressGameState.eTutorialDialog;
            ProgressManager.instance.tutorialManager.EndArrowPage();
            
        }
        SetEquipRefresh();
    }

    void SetMakeBox()
    {
        // Old material slots are removed first, so switching recipes never stacks the slots of two
        // recipes.
        for (int i = 0; i < materialList.Count; i++)
        {
            materialList[i].Remove();
        }
        materialList.Clear();
		var item	= ProgressGlobalData.instance.FindMakeEquipItems(currentType, selectedIndex);
		if(item != null)
		{
            targetIconSprite.gameObject.SetActive(true);
			targetIconSprite.spriteName = string.Format("Img_UI_{0}", item.icon_name);
			targetIconSprite.MakePixelPerfect();
            // Each of up to three materials gets a slot only when its type is positive and a
            // material pack is found. The slot receives the owned count from the pack and the
            // required count from the recipe.
            if (item.material_type_1 > 0)
			{
                var _pack = ProgressGlobalData.instance.FindMaterialPack(item.material_type_1);
                if (_pack != null)
					{
                    var _count = _pack.count;
	                ProgressMaterialSlot _material = NGUITools.AddChild(materialGrid.gameObject, materialPrefab).GetComponent<ProgressMaterialSlot>();
	                _material.Init(item.material_type_1, _count, item.material_count_1);
	                materialList.Add(_material);
				}
			}
			if(item.material_type_2 > 0)
			{
                var _pack = ProgressGlobalData.instance.FindMaterialPack(item.material_type_2);
                if (_pack != null)
						{
                    var _count = _pack.count;
	                ProgressMaterialSlot _material = NGUITools.AddChild(materialGrid.gameObject, materialPrefab).GetComponent<ProgressMaterialSlot>();
	                _material.Init(item.material_type_2, _count, item.material_count_2);
	                materialList.Add(_material);
				}
			}
            
			if(item.material_type_3 > 0)
			{
                var _pack = ProgressGlobalData.instance.FindMaterialPack(item.material_type_3);
                if (_pack != null)
						{
                    var _count = _pack.count;
	                ProgressMaterialSlot _material = NGUITools.AddChild(materialGrid.gameObject, materialPrefab).GetComponent<ProgressMaterialSlot>();
	                _material.Init(item.material_type_3, _count, item.material_count_3);
	                materialList.Add(_material);
				}
			}
            
			makeEquipmentByNaynco.SetActive(true);
			makeEquipmentByCrystal.SetActive(true);
            blackSmithLabel.text = string.Format("{0}", ProgressStringSet.instance.GetString(392));
            // Centres the blacksmith sprite and label with a 5 unit gap. The label text has just
            // changed, so its new width is used.
            float totalWidth = (blackSmithSprite.width + blackSmithLabel.width + 5) / 2;
            float x = -totalWidth;
            blackSmithSprite.transform.localPosition = new Vector3(x + blackSmithSprite.width / 2, 0, 0);
            blackSmithLabel.transform.localPosition = new Vector3(x + blackSmithSprite.width + blackSmithLabel.width / 2 + 5, 0, 0);
            
            materialGrid.Reposition();	
		}
		else
		{
            // No recipe found: the target icon and both craft groups are hidden, and string 421
            // goes into the blacksmith label.
            targetIconSprite.gameObject.SetActive(false);
		    blackSmithLabel.text = ProgressStringSet.instance.GetString(421);
            float totalWidth = (blackSmithSprite.width + blackSmithLabel.width + 5) / 2;
            float x = -totalWidth;
            blackSmithSprite.transform.localPosition = new Vector3(x + blackSmithSprite.width / 2, 0, 0);
            blackSmithLabel.transform.localPosition = new Vector3(x + blackSmithSprite.width + blackSmithLabel.width / 2 + 5, 0, 0);
            makeEquipmentByNaynco.SetActive(false);
			makeEquipmentByCrystal.SetActive(false);
		}
    }

    public void SelectBox(int selectIndex)
    {        
		// Reselecting the current box does nothing, so SetMakeBox and RefreshButtons run only on a
		// real change.
		if(selectedIndex == selectIndex)
		{

			return;
		}

		// Reset first, so an index that matches no box leaves nothing selected instead of keeping
		// the old recipe.
		selectedIndex = -1;
		for(int i = 0; i < equipmentList.Count; i++)
		{
			if(equipmentList[i].thisIndex == selectIndex)
			{
                selectedIndex = selectIndex;
				equipmentList[i].isSelected = true;
			}
			else
			{
				equipmentList[i].isSelected = false;
			}
		}
        SetMakeBox();
        RefreshButtons();
    }

    /// <summary>
    /// Hero equipment fields are 1-based while thisIndex is 0-based: the box with thisIndex 2 is
    /// marked when the field is 3. Any type other than Armor is compared against newEquipWeapon.
    /// </summary>
    void SetEquipRefresh()
    {
        for(int i = 0; i < equipmentList.Count; i++)
		{
            if(currentType == ProgressEquipType.Armor)
            {
                if (ProgressGlobalData.instance.packetHeroList[playerID].newEquipArmor == equipmentList[i].thisIndex + 1)
                {
                    equipmentList[i].isEquipment = true;
                }
                else
                {
                    equipmentList[i].isEquipment = false;
                }
            }
            else
            {
                if (ProgressGlobalData.instance.packetHeroList[playerID].newEquipWeapon == equipmentList[i].thisIndex + 1)
                {
                    equipmentList[i].isEquipment = true;
                }
                else
                {
                    equipmentList[i].isEquipment = false;
                }
            }
            
		}
    }

    public void RefreshButtons()
    {	
		var item	= ProgressGlobalData.instance.FindMakeEquipItems(currentType, selectedIndex);
		if(item != null)
		{
			int[] 	requireMaterialTypes	= new int[3]{item.material_type_1,  item.material_type_2,  item.material_type_3};
			int[] 	requireMaterialCounts	= new int[3]{item.material_count_1, item.material_count_2, item.material_count_3};
			int		validMaterialCount		= 0;
			// Moves the valid requirements, those with a positive type and a positive count, to
			// the front of both arrays. Types {5,0,7} with counts {10,0,3} become {5,7,...} and
			// {10,3,...}, with validMaterialCount 2.
			if (requireMaterialTypes[0] > 0 && requireMaterialCounts[0] > 0)
			{
				validMaterialCount++;
			}
			if (requireMaterialTypes[1] > 0 && requireMaterialCounts[1] > 0)
			{
				requireMaterialTypes[validMaterialCount]	= requireMaterialTypes[1];
				requireMaterialCounts[validMaterialCount]	= requireMaterialCounts[1];
				validMaterialCount++;
			}
			if (requireMaterialTypes[2] > 0 && requireMaterialCounts[2] > 0)
			{
				requireMaterialTypes[validMaterialCount]	= requireMaterialTypes[2];
				requireMaterialCounts[validMaterialCount]	= requireMaterialCounts[2];
				validMaterialCount++;
			}
			// Crafting is allowed only when every valid requirement is met. A recipe with no valid
			// requirement leaves both buttons disabled.
			bool makeEnable	= false;
			
			if (validMaterialCount > 0)
			{
				ProgressMaterialPacket[]	packages	= new ProgressMaterialPacket[validMaterialCount];
				for (int i = 0; i < validMaterialCount; i++)
				{
					packages[i]	= ProgressGlobalData.instance.FindMaterialPack(requireMaterialTypes[i]);
				}
				if (validMaterialCount == 1)
				{
					if (packages[0].count >= requireMaterialCounts[0])
					{
						makeEnable	= true;
					}
				}
				else if (validMaterialCount == 2)
				{
					if (packages[0].count >= requireMaterialCounts[0] && packages[1].count >= requireMaterialCounts[1])
					{
						makeEnable	= true;
					}
				}
				else if (validMaterialCount == 3)
				{
					if (packages[0].count >= requireMaterialCounts[0] && packages[1].count >= requireMaterialCounts[1] && packages[2].count >=	requireMaterialCounts[2])
					{
						makeEnable	= true;
					}
				}
			}
			if (makeEnable)
			{
				SetMakeButtonEnable();
			}
			else
			{
				SetMakeButtonDisable();
			}
            // Prices longer than four characters go through NumberConverter: 12345 is converted,
            // while 9999 is shown as it is.
            var _priceString = item.make_cost_nyanco.ToString();
            if (_priceString.Length > 4)
            {
                nyancoPriceLabel.text = NumberConverter.Convert(item.make_cost_nyanco);
            }
            else
            {
                nyancoPriceLabel.text = _priceString;
            }
            _priceString = item.make_cost_crystal.ToString();
            if (_priceString.Length > 4)
            {
                crystalPriceLabel.text = NumberConverter.Convert(item.make_cost_crystal);
            }
            else
            {
                crystalPriceLabel.text = _priceString;
            }
		}
	}
	
	void SetMakeButtonEnable()
    {
	    makeCrystalButton.isEnabled		= true;
	    makeNyancoButton.isEnabled 		= true;
	    makeNyancoBgSprite.color				= UIController.instance.MakeColor(35, 146, 152, 255);
	    nyancoLabel.effectColor 		= UIController.instance.MakeColor(35, 146, 152, 255);
	    makeCrystalBgSprite.color				= UIController.instance.MakeColor(35, 146, 152, 255);
	    crystalLabel.effectColor 		= UIController.instance.MakeColor(35, 146, 152, 255);
	    makeNyancoIconSprite.spriteName 		= ProgressManager.instance.GetResourceIconName((int)ProgressPrizeType.Nyanco);
	    makeCrystalIconSprite.spriteName 		= ProgressManager.instance.GetResourceIconName((int)ProgressPrizeType.Cash);
	}
	
	/// <summary>
	/// The disabled look uses gray colours and the resource icon names with "_gray" appended.
	/// </summary>
	void SetMakeButtonDisable()
    {
	    makeCrystalButton.isEnabled	                = false;
	    makeNyancoButton.isEnabled 	                = false;
	    makeNyancoBgSprite.color	                = Color.gray;
	    nyancoLabel.effectColor 	                = Color.gray;
		makeCrystalBgSprite.color	                = Color.gray;
	    crystalLabel.effectColor 	                = Color.gray;
	    makeNyancoIconSprite.spriteName             = string.Format("{0}_gray", ProgressManager.instance.GetResourceIconName((int)ProgressPrizeType.Nyanco));
        makeCrystalIconSprite.spriteName            = string.Format("{0}_gray", ProgressManager.instance.GetResourceIconName((int)ProgressPrizeType.Cash));
	}
	
	public void RefreshList()
	{
		for(int i = 0; i < equipmentList.Count; i++)
		{
			equipmentList[i].Refresh();	
		}
	}
    
	/// <summary>
	/// Refreshes only the first box whose thisIndex matches; the overload above refreshes them all.
	/// </summary>
	public void RefreshList(int index)
	{
		for(int i = 0; i < equipmentList.Count; i++)
		{
		    if(equipmentList[i].thisIndex == index)
			{
				equipmentList[i].Refresh();
				break;				
			}	
		}
    }

	public void OnOpenMaterialPopup()
	{
		ProgressPopupManager.instance.OpenPopup("Progress Material Popup", ProgressStringSet.instance.GetString(388), string.Empty, null, ProgressStringSet.instance.GetString(150), string.Empty);
	}
	
    public void OnClickMakeByNaynco()
    {
        OpenMakeEquipmentPopup((int)ProgressPrizeType.Nyanco);
    }

		
    public void OnClickMakeByCrystal()
    {
        OpenMakeEquipmentPopup((int)ProgressPrizeType.Cash);
    }
    
	/// <summary>
	/// Builds the confirm text from string 511 for nyanco or 510 for crystal, shortening the price
	/// the same way RefreshButtons does. The confirm button calls MakeNyanco or MakeCrystal on this
	/// popup by name. Any other priceType, or no recipe found for the selection, opens nothing.
	/// </summary>
	public void OpenMakeEquipmentPopup(int priceType)
    {
		var item	= ProgressGlobalData.instance.FindMakeEquipItems(currentType, selectedIndex);
		if(item != null)
		{
			string str = string.Empty;
			if(priceType == (int)ProgressPrizeType.Nyanco)
			{
                var _nyancoPriceString = item.make_cost_nyanco.ToString();
                if (_nyancoPriceString.Length > 4)
                {
                    str = string.Format(ProgressStringSet.instance.GetString(511), NumberConverter.Convert(item.make_cost_nyanco));
                }
                else
                {
                    str = string.Format(ProgressStringSet.instance.GetString(511), _nyancoPriceString);
                }
				ProgressPopupManager.instance.OpenPopup(string.Empty, str, this, ProgressStringSet.instance.GetString(512), "MakeNyanco", null, ProgressStringSet.instance.GetString(513));
			}
			else if (priceType == (int)ProgressPrizeType.Cash)
			{                 
			    var _crystalString = item.make_cost_crystal.ToString();
                if (_crystalString.Length > 4)
                {
                    str = string.Format(ProgressStringSet.instance.GetString(510), NumberConverter.Convert(item.make_cost_crystal));
                }
                else
                {
                    str = string.Format(ProgressStringSet.instance.GetString(510), _crystalString);
                }
				ProgressPopupManager.instance.OpenPopup(string.Empty, str, this, ProgressStringSet.instance.GetString(512), "MakeCrystal", null, ProgressStringSet.instance.GetString(513));
			}
		}
    }
    
    /// <summary>
    /// Confirm callback for a nyanco craft. On success it shows string 509, refreshes the made box,
    /// selects the first box still not made, and updates the equip marks. On failure it only shows
    /// string 515.
    /// </summary>
    void MakeNyanco()
    {
        if (ProgressManager.instance.MakeByNyanco(playerID, currentType, selectedIndex))
        {
            ProgressManager.instance.ShowToastMessage(ProgressStringSet.instance.GetString(509), 0);
			RefreshList(selectedIndex);
			int nextIndex = -1;
			for(int i = 0; i < equipmentList.Count; i++)
			{
				if(!equipmentList[i].isMaked)
				{
					nextIndex = equipmentList[i].thisIndex;
					break;
				}
			}
			// When every box is made, nextIndex is -1, and because the made recipe was selected,
			// SelectBox clears the selection.
			SelectBox(nextIndex);
            SetEquipRefresh();
        }
        else
        {
            ProgressManager.instance.ShowToastMessage(ProgressStringSet.instance.GetString(515), 0);
        }        
    }
    
    /// <summary>
    /// Same flow as MakeNyanco, but charged through MakeByCrystal and showing string 514 on
    /// failure.
    /// </summary>
    void MakeCrystal()
    {
        if (ProgressManager.instance.MakeByCrystal(playerID, currentType, selectedIndex))
        {
			ProgressManager.instance.ShowToastMessage(ProgressStringSet.instance.GetString(509), 0);
			RefreshList(selectedIndex);
			int nextIndex = -1;
			for(int i = 0; i < equipmentList.Count; i++)
			{
				if(!equipmentList[i].isMaked)
				{
					nextIndex = equipmentList[i].thisIndex;
					break;
				}
			}
			SelectBox(nextIndex);
			SetEquipRefresh();
        }
        else
        {
            ProgressManager.instance.ShowToastMessage(ProgressStringSet.instance.GetString(514), 0);
        }
    }
    
    /// <summary>
    /// Refreshes the item menu's equip display before the base close handling runs, so a newly made
    /// item shows there.
    /// </summary>
    public override void OnClickThis()
    {
        if (itemMenu != null)
        {
			itemMenu.RefreshEquipLevel(0,0);
        }
        base.OnClickThis();
    }
}
