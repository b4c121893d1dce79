/*
 * Shows a text balloon that follows a world object on screen and hides itself after a countdown.
 * Call ResetObject first, because it caches the transform, finds the label and records the
 * vertical offset. SetData then fills the text and shows the balloon. Each LateUpdate projects the
 * parent's position into a virtual canvas 1280 units high, clamps it near the edges, and shifts
 * the text box and tail so they stay on screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using MadCommons.MadString;
using MadCommons.MadDB;

public class ProgressBalloonController : MonoBehaviour
{
	public float delayShowTime;
	public Transform myTransform;
	public Transform parentTransform;
	public UISprite textSprite;
	public UISprite tagSprite;
	public UILabel textLabel;

	private bool isShow = false;
	private Vector3 oldPosition = Vector3.zero;
	private float posH = -1.6f;

	private float menualWidth = 720;
	private float menualHeight = 1280;
	private float timeFactor = 0.5f;
	
	void Start() {
		float curAspect =  FindObjectOfType<Camera>().aspect;
		// The canvas width follows the camera aspect, so an aspect of 0.5625 gives 720 units.
		menualWidth = menualHeight * curAspect;
	}
	
	void LateUpdate() {
		if (isShow) {
			if (parentTransform != null) {
				Vector3 pos = parentTransform.position;
				// A negative posH raises the anchor above the parent; the field default is -1.6
				// and ResetObject's default is -1.8.
				pos.y -= posH;
				Vector3 screenPos = Camera.main.WorldToViewportPoint(pos);

				// Viewport coordinates from 0 to 1 become centred canvas coordinates: x 0.5 maps
				// to 0 and x 1 maps to +width/2.
				Vector3 moveSet = new Vector3(screenPos.x * menualWidth - menualWidth / 2, screenPos.y * menualHeight - menualHeight / 2, 0);

				if (moveSet.x > menualWidth/2 - 40) {
					moveSet.x = menualWidth/2 - 40;
				}
				if (moveSet.x < -menualWidth/2 + 40) {
					moveSet.x = -menualWidth/2 + 40;
				}

				float textBoxX = 0;
				float tagSpriteX = 0;
				float centerX = moveSet.x;
				tagSpriteX = centerX;
				textBoxX = centerX;

				// When the box would cross an edge, its x is pulled inward. The difference is then
				// applied as a negative local offset, so the anchor stays on the target. Example:
				// width 720, centre 330, box width 200 gives textBoxX 260 and a shift of 70, so
				// the box's right edge lands at 360, the screen edge.
				if (centerX < -menualWidth/2 + textSprite.width/2) {
					textBoxX = -menualWidth/2 + textSprite.width/2;
				}
				else if (centerX > menualWidth/2 - textSprite.width/2) {
					textBoxX = menualWidth/2 - textSprite.width/2;
				}

				if (centerX < -menualWidth/2 + tagSprite.width/2) {
					tagSpriteX = -menualWidth/2 + tagSprite.width/2;
				}
				else if (centerX > menualWidth/2 - tagSprite.width/2) {
					tagSpriteX = menualWidth/2 - tagSprite.width/2;
				}

				float textBoxShift = centerX - textBoxX;
				float tagSpriteShift = centerX - tagSpriteX;

				myTransform.localPosition = moveSet;
				myTransform.localScale = Vector3.one;
				
				oldPosition = myTransform.localPosition;
				textSprite.transform.localPosition = new Vector3(-textBoxShift, 33, 0);
				// The tail sits 8 units below the text box's bottom edge.
				tagSprite.transform.localPosition = new Vector3(-tagSpriteShift, textSprite.transform.localPosition.y - (textSprite.height/2) - 8, 0);
			}
			
			// With timeFactor 0.5 the countdown runs at half speed, so a showTime of 2 lasts about
			// 4 seconds.
			delayShowTime -= Time.deltaTime * timeFactor;
			if (delayShowTime <= 0) {
				SetShow(false);
			}
		}
	}
	
	public void ResetObject (Transform parent, float positionH = -1.8f) {
		myTransform = transform;
		myTransform.localScale = Vector3.one;
		parentTransform = parent;
		if (textLabel == null) {
			textLabel = GetComponentInChildren<UILabel>();
		}
		posH = positionH;
		isShow = false;
		gameObject.SetActive(false);
	}
	
	public void SetData (string desc, float showTime, Color _fontColor) {
		textLabel.color = _fontColor;
		textLabel.text = desc;
		textLabel.alignment = NGUIText.Alignment.Center;
		// The box is as wide as the label's printed text plus 20 units of padding.
		textSprite.width = (int)textLabel.printedSize.x + 20;
		delayShowTime = showTime;
		gameObject.SetActive(true);
		SetShow(true);
		// Calling LateUpdate here places the balloon at once, so it does not show a frame at its
		// old position.
		LateUpdate();
	}
	
	public void SetShow (bool isShow) {
		this.isShow = isShow;
		if (isShow == false) {
			gameObject.SetActive(false);
		}
	}
}
