/*
 * Builds a row or column of tab items from a prefab under a UIGrid and marks one of them selected.
 * MTabOption holds the layout and labelling settings; the cellWidth and cellHeight getters derive
 * cell sizes from it and from the container, writing the computed values back into the option.
 * Init must run first: it creates the items, sizes and labels them, chains OnClickPage and the
 * caller's callback on each item, then applies option.selectTabNumber. OnEnable does nothing until
 * Init has set isInited, and the Set methods index into the list Init filled.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class MTabOption {
	public int number;	// 몇개의 sub 목록을 가지는지
	public int screenW;
	public int screenH;

	public int cellWidth;
	public int cellHeight;
	
	public int cellMarginX;
	public int cellMarginY;
	
	public int startTextNumber;	// localization 시 시작 하는 번호... 8라면 8번부터.
	public int selectTabNumber;
	
	public UIGrid.Arrangement arrangement;	// Horizontal / Veritical 
	public int maxPerLine;	// 한줄에 몇개까지 벌릴 것인가.
	
	public bool imgUse;	// 이미지 이용 여부
	public UIAtlas atlas;
	public string[] selectedImgName;	// 선택시 이미지 이름
	public string[] deselectedImgName;	// 비선택시 이미지 이름
	
	public Vector3 imgPosition;	// sprite 이미지 위치 조절을 위한 값
	public Vector3 labelPosition;

	public Color disableColor = Color.gray;	// disable 시 text 색상
}

public class MTab : MonoBehaviour {
	#region member
	public MTabOption			option;			// tab에 필요한 기본 옵션
	public MTabItemOption		selectOption;	// tab 선택 시 설정 옵션
	public MTabItemOption		deselectOption;	// tab 미선택 시 설정 옵션
	
	public UIWidget				container;
	
	public UIGrid 				grid;
	public GameObject 			ItemPrefab;

	/// <summary>
	/// Filled only by Init with one entry per tab in page order, so the list index equals
	/// MTabItem.page; calling Init again appends a second set.
	/// </summary>
	private List<MTabItem>		mTabList = new List<MTabItem>();
	
	private bool				isInited;

	#endregion

	#region property & accesser
	private GameObject item {
		// Loads the default prefab from Resources only when none was assigned, and caches it in
		// ItemPrefab.
		get{
			if(ItemPrefab == null){
				ItemPrefab = Resources.Load("MLib/MTab Item Prefab") as GameObject;
			}
			return ItemPrefab;
		}
	}
	// object's unity depth
	public int depth {
		// Requires a UIPanel on this GameObject; Init places the items one depth above it.
		get{
			return GetComponent<UIPanel>().depth;
		}
	}
	// we use cell width for widget's width.
	public int cellWidth {
		get {
			int width = option.cellWidth;
			int val;
			// maxPerLine of zero or less means one line holding all option.number tabs; otherwise
			// widths divide by maxPerLine. Each branch writes its result back through the setter,
			// so a zero option.cellWidth is filled after the first read, while a positive margin
			// recomputes on every read.
			if(option.maxPerLine <= 0){
				if(option.arrangement == UIGrid.Arrangement.Horizontal){
					if(option.cellWidth == 0) {
						// Example: screenW 100 and number 4 give 25; with cellMarginX 5 the next
						// step replaces it with (100 - 5*5) / 4 = 18, because margins sit before,
						// between and after the cells and integer division drops the remainder.
						val = screenW / option.number;
						cellWidth = val;
						width = val;
					}
					if(option.cellMarginX > 0) {
						val = (option.screenW - option.cellMarginX * (option.number+1)) / option.number;
						cellWidth = val;
						width = val;
					}
				}else if(option.arrangement == UIGrid.Arrangement.Vertical){
					if(option.cellWidth == 0) {
						val = screenW;
						cellWidth = val;
						width = val;
					}
					if(option.cellMarginX > 0) {
						// A single column gets the full width minus a margin on each side, e.g.
						// 100 - 2*10 = 80.
						val = option.screenW - option.cellMarginX * 2;
						cellWidth = val;
						width = val;
					}
				}
			}else{
				if(option.arrangement == UIGrid.Arrangement.Horizontal){
					int maxPerLine = option.maxPerLine;
					if(option.cellWidth == 0) {
						val = screenW / maxPerLine;
						cellWidth = val;
						width = val;
					}
					if(option.cellMarginX > 0) {
						val = (option.screenW - option.cellMarginX * (maxPerLine+1)) / maxPerLine;
						cellWidth = val;
						width = val;
					}
				}else if(option.arrangement == UIGrid.Arrangement.Vertical){
					if(option.cellWidth == 0) {
						val = screenW / option.maxPerLine;
						cellWidth = val;
						width = val;
					}
					if(option.cellMarginX > 0) {
						val = option.screenW / option.maxPerLine - option.cellMarginX * 2;
						cellWidth = val;
						width = val;
					}
				}
			}
			return width;
		}
		set {
			option.cellWidth = value;
		}
	}
	// we use cell height for widget's height.
	public int cellHeight {
		get {
			int height = option.cellHeight;
			int val;
			if(option.maxPerLine <= 0){
				if(option.arrangement == UIGrid.Arrangement.Horizontal){
					if(option.cellHeight == 0) {
						val = screenH;
						cellHeight = val;
						height = val;
					}
					if(option.cellMarginY > 0) {
						val = option.screenH - option.cellMarginY * 2;
						cellHeight = val;
						height = val;
					}
				}else if(option.arrangement == UIGrid.Arrangement.Vertical){
					if(option.cellHeight == 0) {
						val = screenH;
						cellHeight = val;
						height = val;
					}
					if(option.cellMarginY > 0) {
						// A single column splits the height among number cells with margins around
						// each, e.g. screenH 60, number 3, margin 5 gives (60 - 20) / 3 = 13.
						val = (option.screenH - option.cellMarginY * (option.number+1)) / option.number;
						cellHeight = val;
						height = val;
					}
				}
			}else{
				if(option.arrangement == UIGrid.Arrangement.Horizontal){
					// Ceiling division gives the row count, e.g. number 5 and maxPerLine 3 give (5
					// + 2) / 3 = 2 rows, each screenH / 2 tall before margins.
					int lineCount = (option.number + option.maxPerLine - 1) / option.maxPerLine;
					if(option.cellHeight == 0) {
						val = screenH / lineCount;
						cellHeight = val;
						height = val;
					}
					if(option.cellMarginY > 0) {
						val = option.screenH / lineCount - option.cellMarginY * 2;
						cellHeight = val;
						height = val;
					}
				}else if(option.arrangement == UIGrid.Arrangement.Vertical){
					if(option.cellHeight == 0) {
						val = screenH;
						cellHeight = val;
						height = val;
					}
					if(option.cellMarginY > 0) {
						val = (option.screenH - option.cellMarginY * (option.number+1)) / option.number;
						cellHeight = val;
						height = val;
					}
				}
			}
			return height;
		}
		set {
			option.cellHeight = value;
		}
	}
	// container's width is specific width if it isn't null.
	private int screenW {
		get {
			int width = option.screenW;
			// A zero size falls back to 100, but a non-null container always overrides it; both
			// results are stored back into option.screenW.
			if(width == 0) option.screenW = width = 100;
			if(container != null) option.screenW = width = container.width;
			return width;
		}
	}
	// container's height is specific width if it isn't null.
	private int screenH {
		get {
			int height = option.screenH;
			if(height == 0) option.screenH = height = 60;
			if(container != null) option.screenH = height = container.height;
			return height;
		}
	}
	
	// 현재 페이지 확인
	public int selectPage {
		// Returns the index of the first selected item, or 0 when none is selected or the list is
		// empty.
		get{
			for(int i=0 ;i<mTabList.Count;i++){
				if(mTabList[i].isSelected) {
					return i;
				}
			}
			return 0;
		}
		// Selects the matching index and deselects every other item; a value outside the list
		// leaves all items deselected.
		set {
			for(int i=0 ;i<mTabList.Count;i++){
				mTabList[i].isSelected = (i == value)?true:false;
			}
		}
	}
	#endregion
	#region function
	/// <summary>
	/// Copies arrangement and maxPerLine onto the grid; Init sets arrangement again, but maxPerLine
	/// is set only here.
	/// </summary>
	void Start () {
		grid.arrangement = option.arrangement;
		grid.maxPerLine = option.maxPerLine;
	}
	
	void Update () {
	}
	public void OnEnable(){
		// Runs on each re-enable after Init to refit grid spacing and item widths to the current
		// container size.
		if(!isInited) return;
		int cw = cellWidth;
		int ch = cellHeight; 
		if(option.arrangement == UIGrid.Arrangement.Horizontal){
			// Grid spacing divides the full width evenly and ignores margins, while items get cw,
			// so screenW 100, number 4 and margin 5 give 25-unit steps with 18-wide frames.
			grid.cellWidth = screenW / option.number;
			grid.cellHeight = ch;
		}else if(option.arrangement == UIGrid.Arrangement.Vertical){
			grid.cellWidth = cw;
			grid.cellHeight = screenH / option.number;
		}
	
		// cell size 맞춤
		for(int i=0 ;i<mTabList.Count;i++){
			// In either arrangement only the frame width is reset to cw; heights keep the values
			// Init gave them.
			if(option.arrangement == UIGrid.Arrangement.Horizontal){
				if(mTabList[i].cellWidth != cw){
					mTabList[i].cellWidth = cw;
				}
			}else if(option.arrangement == UIGrid.Arrangement.Vertical){
				if(mTabList[i].cellWidth != cw){
					mTabList[i].cellWidth = cw;
				}
			}
		}
	}

	// set callback
	public void SetCallback (MTabItem.OnClickPageDelegate callback) {
		for(int i=0 ;i<mTabList.Count;i++){
			// Replaces any earlier delegate chain with OnClickPage followed by callback, so the
			// selection changes before the caller hears of the click.
			mTabList[i].onClickPageCallback = new MTabItem.OnClickPageDelegate (OnClickPage) + callback;
			selectPage = option.selectTabNumber;
		}
	}
	// tabNames 이 null 인 경우 
	// tabCount 만큼 numbering 된다.
	public void Init(int tabCount, MTabItem.OnClickPageDelegate callback, string[] tabNames = null) {
		// Set first because the sizing and the item loop in Init read option.number.
		option.number = tabCount;
		Init(callback,tabNames);
	}
	// init
	// tabCount'S must set 
	public void Init(MTabItem.OnClickPageDelegate callback, string[] tabNames = null){
		// Reading these properties also fills option.cellWidth, cellHeight, screenW and screenH as
		// side effects.
		int cw = cellWidth;
		int ch = cellHeight; 
		grid.arrangement = option.arrangement;
		if(option.arrangement == UIGrid.Arrangement.Horizontal) {
			grid.cellWidth = cw;
			grid.cellHeight = ch;
		}else if(option.arrangement == UIGrid.Arrangement.Vertical) {
			grid.cellWidth = cw;
			grid.cellHeight = ch;
		}

		for(int i=0 ;i<option.number;i++){
			// add child
			MTabItem insChild = NGUITools.AddChild(grid.gameObject,item).GetComponent<MTabItem>();
			// Names are zero padded to two digits, e.g. page 3 becomes 03.
			insChild.name = string.Format("{0:00}",i);
			insChild.page = i;
			
			// Items sit one panel depth above this tab's UIPanel; the item prefab also needs a
			// UIPanel.
			insChild.depth = depth+1;
			insChild.cellWidth = cw;
			insChild.cellHeight = ch;
			
			// setting label
			insChild.label.transform.localPosition = option.labelPosition;
			insChild.label.text = GetTabName(i,tabNames);
			
			// add button callback
			insChild.onClickPageCallback += new MTabItem.OnClickPageDelegate (OnClickPage);
			// if not null 
			// if null then you need to add callback after call Init();
			insChild.onClickPageCallback += callback;

			// The same selectOption object goes to every item, and MTabItem reads its cellWidth
			// and cellHeight from it, so a zero size there is filled once from the first computed
			// cell size.
			if(selectOption.width == 0) selectOption.width = cw;
			if(selectOption.height == 0) selectOption.height = ch;

			insChild.selectOption = selectOption;
			insChild.deselectOption = deselectOption;
			
			mTabList.Add(insChild);
		}
		
		// repositioning of grid
		grid.Reposition();

		// add sprite
		AddImg();

		// Applied after AddImg so that selecting an item also switches its image sprite, which
		// MTabItem does only when img is set.
		selectPage = option.selectTabNumber;
		
		// Lets OnEnable refit the layout from now on.
		isInited = true;
	}
	
	public void SetLabelFontSize (int fontSize) {
		for(int i=0 ;i<mTabList.Count;i++){
			mTabList[i].label.fontSize = fontSize;
		}
	}

	public void SetLabelFontSize (int index,int fontSize) {
		mTabList[index].label.fontSize = fontSize;
	}

	public void SetLabelFontPivot (UIWidget.Pivot pivot) {
		for(int i=0 ;i<mTabList.Count;i++){
			mTabList[i].label.pivot = pivot;
		}
	}

	public void SetLabelSize (int width, int height) {
		for(int i=0 ;i<mTabList.Count;i++){
			mTabList[i].label.width = width;
			mTabList[i].label.height = height;
		}
	}
	public void SetActiveItem(int index, bool value) {
		mTabList[index].gameObject.SetActive(value);
	}

	public void SetEnabled (bool value) {
		for(int i=0 ;i<mTabList.Count;i++){
			SetEnabled(i,value);
		}
	}
	public void SetEnabled (int index, bool value) {
		// Colour follows the current selection, using the select or deselect font colour when
		// enabling and option.disableColor when disabling.
		if(value) {
			if(mTabList[index].isSelected) {
				SetFontColor(index,selectOption.fontColor);
			}else{
				SetFontColor(index,deselectOption.fontColor);
			}
		}else{
			SetFontColor(index, option.disableColor);
		}
		mTabList[index].button.isEnabled = value;
	}

	// enable, disable
	public void SetEnabled (int index, string imgName, bool value) {
		SetEnabled(index, value);
		SetImg(index, imgName);
	}

	public void SetImg (int index, string imgName) {
		// Does nothing unless images are in use, since items only get an img through AddImg.
		if(option.imgUse) {
			mTabList[index].ChangeImg(imgName);
		}
	}
	
	public void SetFontColor(int index,Color c){
		mTabList[index].label.color = c;
	}

	private void AddImg() {
		// selectedImgName and deselectedImgName need at least option.number entries; each sprite
		// starts with the selected image and is created at depth int.MaxValue before AddImage sets
		// it to 5, below the label's 10.
		if(option.imgUse) {
			for(int i = 0; i < option.number ;i++){
				// add child
				UISprite img = NGUITools.AddSprite(mTabList[i].gameObject, option.atlas, option.selectedImgName[i], int.MaxValue);
				img.MakePixelPerfect();
				mTabList[i].AddImage(img, option.selectedImgName[i], option.deselectedImgName[i], option.imgPosition);
			}
		}
	}

	private string GetTabName(int index, string[] tabNames = null) {
		// Without names, the text comes from SystemStrings numbered from startTextNumber, e.g.
		// startTextNumber 8 gives tabs 8, 9 and 10.
		if(tabNames != null) {
			return tabNames[index];
		}else{
			return SystemStrings.GetString(option.startTextNumber+index);
		}
	}

	/// <summary>
	/// Runs first in each item's delegate chain, making the clicked page the only selected one.
	/// </summary>
	public void OnClickPage(int page){
		selectPage = page;
	}
	
	/// <summary>
	/// The index is the page number; an index outside the list throws from List.
	/// </summary>
	public MTabItem GetItem(int index) {
		return mTabList[index];
	}
	#endregion
}
