/*
 * Coupon entry popup. Init sets the title icon and the event name, and Yes reads the serial. Send
 * checks the serial and passes the user id, event name and serial to
 * ProgressQuerryController.UseYTopCoupon. Recv shows the outcome in errorLabel, which also serves
 * as the status line.
 */
using System.Globalization;
using UnityEngine;

public class ytopCouponPopup : ProgressTwoButtonPopup
{
	public UILabel errorLabel;

	public UIInput input;

	public UISprite titleIcon;

	public string couponSerial;

	public string eventName;

	private void Start ()
	{
		this.errorLabel.text = string.Empty;
		// Centres the icon and title as one row with a 5-unit gap. For an icon 40 wide and a title
		// 100 wide: halfWidth is 72, the icon sits at -52 and spans -72 to -32, and the title sits
		// at 23 and spans -27 to 73.
		int halfWidth = (this.titleIcon.width + this.titleLabel.width + 5) / 2;
		float left = -(float)halfWidth;
		float position = left + this.titleIcon.width;
		this.titleIcon.transform.localPosition = new Vector3 (position - this.titleIcon.width / 2, 0f, 0f);
		position += 5 + this.titleLabel.width;
		this.titleLabel.transform.localPosition = new Vector3 (position - this.titleLabel.width / 2, 0f, 0f);
	}

	private void Update ()
	{
	}

	public void Init (string _eventName, string _iconName)
	{
		this.titleIcon.spriteName = _iconName;
		this.eventName = _eventName;
	}

	public void OnClickYes ()
	{
		this.errorLabel.text = string.Empty;
		this.couponSerial = this.input.value;
		if (this.couponSerial == string.Empty) {
			return;
		}

		this.Send ();
	}

	private void Send ()
	{
		if (this.checkSerialCode (this.couponSerial)) {
			ProgressQuerryController.instance.UseYTopCoupon (ProgressUserAccountManager.instance.userid, this.eventName, this.couponSerial, this.Recv);
		} else {
			this.errorLabel.text = "영문과 숫자만 입력해 주세요";
		}
	}

	private bool checkSerialCode (string _code)
	{
		// Rejects any character in UnicodeCategory.OtherLetter, such as Hangul syllables or CJK
		// ideographs; Latin letters, digits and symbols pass.
		char[] chars = _code.ToCharArray ();
		for (int i = 0; i < chars.Length; i++) {
			char c = chars [i];
			if (char.GetUnicodeCategory (c) == UnicodeCategory.OtherLetter) {
				return false;
			}
		}
		return true;
	}

	private void Recv (PID pid, BestHTTP.HTTPRequestStates state, string jsonData)
	{
		// Only a finished request for this coupon PID changes the label; other states leave it
		// empty from the click.
		if (state == BestHTTP.HTTPRequestStates.Finished) {
			if (pid != PID.PROGRESS_USER_YTOP_COUPON) {
				return;
			}
			ProgressYTopCouponRecvPacket packet = LitJson.JsonMapper.ToObject<ProgressYTopCouponRecvPacket> (jsonData);
			if (packet.status == "ok") {
				this.errorLabel.text = "성공. 선물함을 확인하세요.";
			} else if (packet.reason == "already used User or Coupon") {
				this.errorLabel.text = "실패. 이미 사용한 쿠폰입니다.";
			} else {
				this.errorLabel.text = "잘못된 쿠폰입니다.";
			}
		}
	}
}
