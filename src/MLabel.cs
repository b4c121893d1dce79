/*
 * UILabel subclass that takes its TrueType font and size from GlobalManager by key. The serialized
 * FontKey selects the font entry default, big or small, or the serialized mKeyValue string for
 * Customize, and Start applies it once after the base label starts. When GlobalManager returns no
 * entry, the label keeps its current font and size.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MLabel : UILabel {
	[HideInInspector]
	[SerializeField] FontKey mFontKey;
	[HideInInspector]
	[SerializeField] private string mKeyValue;
	public FontKey fontKey {
		get{
			return mFontKey;
		}
		set{
			if (mFontKey != value) {
				mFontKey = value;
			}
		}
	}
	#region function
	void Start () {
		Debug.Log ("m label User = "+gameObject.name);
		base.Start ();
		SetFont ();
	}
	void Update () {
		base.Update ();
	}
	void OnEnable () {
		base.OnEnable ();
	}
	/// Set TrueTypeFont
	public void SetFont () {
		SetFont (fontKey);
	}

	/// <summary>
	/// Stores the key before the lookup so a later SetFont() reuses it; any enum value outside the
	/// four known ones logs an error and leaves the font unchanged.
	/// </summary>
	public void SetFont(FontKey fontSizeKey){
		fontKey = fontSizeKey;

		xmlFont _XmlFontdata = null;
		if (fontKey == FontKey.Default) {
			_XmlFontdata = GlobalManager.instance.GetFontXml("default");
		} else if (fontKey == FontKey.Big) {
			_XmlFontdata = GlobalManager.instance.GetFontXml("big");
		} else if (fontKey == FontKey.Small) {
			_XmlFontdata = GlobalManager.instance.GetFontXml("small");
		} else if(fontKey == FontKey.Customize){
			_XmlFontdata = GlobalManager.instance.GetFontXml(mKeyValue);
		} else {
			Debug.LogError ("폰트의 키 값이 잘못 되었습니다.");
			return;
		}
		
		if(_XmlFontdata != null){
			trueTypeFont	= GlobalManager.instance.GetFontByName (_XmlFontdata.fontName);
			fontSize 		= _XmlFontdata.fontSize;
		}
	}
	
	/// <summary>
	/// Looks the key up directly without changing fontKey or mKeyValue, so a later SetFont() with
	/// no arguments restores the keyed font.
	/// </summary>
	public void SetFont (string keyValue) {
		xmlFont _XmlFontdata = GlobalManager.instance.GetFontXml (keyValue);

		if(_XmlFontdata != null){
			trueTypeFont	= GlobalManager.instance.GetFontByName (_XmlFontdata.fontName);
			fontSize 		= _XmlFontdata.fontSize;
		}
	}
	#endregion
	#region enum
	public enum FontKey {
		Default,
		Big,
		Small,
		Customize
	}
	#endregion
}
