using UnityEngine;

[System.Serializable]
public class MTabItemOption {
	public bool isUse;	// use
	public string 	spriteName;	// sprite name
	public int		width;	// width
	public int		height;	// height
	public Color 	fontColor = Color.white;

}

public class MTabItem : MonoBehaviour {
	#region public members
	public UISprite	frame;
	public UISprite img;
	
	public UILabel label;	// text을 표시

	public MButton 	button;
	
	// delegate
	public delegate void OnClickPageDelegate(int page);
	public OnClickPageDelegate onClickPageCallback;
	#endregion

	#region private members
	private string selectImgName;
	private string deselectImgName;

	private bool			mIsSelected;

	#endregion

	#region property
	public MTabItemOption	selectOption{
		get;
		set;
	}
	
	public MTabItemOption	deselectOption{
		get;
		set;
	}
	public Color temp {
		get;
		set;
	}
	public int depth {
		get{
			// Needs a UIPanel on the same GameObject.
			return GetComponent<UIPanel>().depth;
		}
		set{
			GetComponent<UIPanel>().depth = value;
		}
	}
	
	/// <summary>
	/// Reads the select option's width but writes the frame width.
	/// </summary>
	public int cellWidth {
		get {
			return selectOption.width;
		}
		set {
			width = value;
		}
	}
	
	public int cellHeight {
		get {
			return selectOption.height;
		}
		set {
			height = value;
		}
	}
	
	public int width {
		get {
			return frame.width;
		}
		set {
			frame.width = value;
		}
	}
	
	public int height {
		get {
			return frame.height;
		}
		set {
			frame.height = value;
		}
	}
	
	// 선택옵션일때와 미선택옵션 일때 각각의 값을 적용
	// 처리내용
	// 1. isSelected 가 true 이면 frame의 자신의 선택옵션인 spriteName을 가져와 selectionSprite에 저장한다.
	//	  그리고 label과 img하위 객체가 있을 경우 해당 객체들에 대해서도 적용한다.
	// 2. else 
	//	  해당 버튼이 enable인 경우에만 frame의 자신의 미선택옵션인 spriteName을 가져와 selectionSprite에 저장한다.
	//	  그리고 label과 img하위 객체가 있을 경우 해당 객체들에 대해서도 적용한다.
	public bool isSelected {
		get {
			return mIsSelected;
		}
		set {
			mIsSelected = value;
			string sprite;
			if (value) {
				sprite 			= button.normalSprite = selectOption.spriteName;
				frame.spriteName = sprite;
				if(img != null) {
					img.spriteName 	= selectImgName;
				}
				if(selectOption.isUse) {
					width			= selectOption.width;
					height			= selectOption.height;

					// option width & height
					if(deselectOption.width != 0){
						Vector3 temp = transform.localPosition;
						temp.x = 0;
						transform.localPosition = temp;
					}else if(deselectOption.height != 0){
						Vector3 temp = transform.localPosition;
						temp.y = 0;
						transform.localPosition = temp;
					}

					label.color 	= selectOption.fontColor;
				}
			} else {
				if(button.isEnabled) {
					sprite = button.normalSprite = deselectOption.spriteName;
					frame.spriteName = sprite;
					if(img != null) {
						img.spriteName 	= deselectImgName;
					}
					if(deselectOption.isUse) {
						// Deselect sizes are added to the select size: select 100 wide with
						// deselect 20 gives 120.
						width			= selectOption.width + deselectOption.width;
						height			= selectOption.height + deselectOption.height;

						// option width & height
						if(deselectOption.width != 0){
							Vector3 temp = transform.localPosition;
							// Integer division: a deselect width of 20 shifts x to -10, a width of
							// 21 also to -10.
							temp.x = -(deselectOption.width / 2);
							transform.localPosition = temp;
						}else if(deselectOption.height != 0){
							Vector3 temp = transform.localPosition;
							// Unlike x, y moves positive: a deselect height of 20 puts y at 10.
							temp.y = (deselectOption.height / 2);
							transform.localPosition = temp;
						}
					}
					
					label.color 	= deselectOption.fontColor;
				}
			}
		}
	}
	
	public int page {
		get;
		set;
	}
	#endregion

	#region function
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	// 이미지 추가
	public void AddImage(UISprite img, string selectImgName, string deselectImgName, Vector3 position){
		this.img = img;
		// Label depth 10 above image depth 5 keeps the text drawn over the image.
		this.img.depth = 5;
		this.label.depth = 10;
		this.selectImgName = selectImgName;
		this.deselectImgName = deselectImgName;
		this.img.transform.localPosition = position;
	}
	
	// 이미지 변경
	public void ChangeImg(string spriteName) {
		img.spriteName = spriteName;
	}

	public void OnClickPage () {
		if(onClickPageCallback != null) onClickPageCallback(page);
	}
	#endregion
}
