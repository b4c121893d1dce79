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
		int num = (this.titleIcon.width + this.titleLabel.width + 5) / 2;
		float num2 = (float)(-(float)num);
		float num3 = num2 + (float)this.titleIcon.width;
		this.titleIcon.transform.localPosition = new Vector3 (num3 - (float)(this.titleIcon.width / 2), 0f, 0f);
		num3 += (float)(5 + this.titleLabel.width);
		this.titleLabel.transform.localPosition = new Vector3 (num3 - (float)(this.titleLabel.width / 2), 0f, 0f);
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
			ProgressQuerryController.instance.UseYTopCoupon (ProgressUserAccountManager.instance.userid, this.eventName, this.couponSerial, new ProgressQuerryController.OnRecvDelegate (this.Recv));
		} else {
			this.errorLabel.text = "영문과 숫자만 입력해 주세요";
		}
	}

	private bool checkSerialCode (string _code)
	{
		char[] array = _code.ToCharArray ();
		char[] array2 = array;
		for (int i = 0; i < array2.Length; i++) {
			char c = array2 [i];
			if (char.GetUnicodeCategory (c) == UnicodeCategory.OtherLetter) {
				return false;
			}
		}
		return true;
	}

	private void Recv (PID pid, BestHTTP.HTTPRequestStates state, string jsonData)
	{
		if (state == BestHTTP.HTTPRequestStates.Finished) {
			if (pid != PID.PROGRESS_USER_YTOP_COUPON) {
				return;
			}
			ProgressYTopCouponRecvPacket progressYTopCouponRecvPacket = LitJson.JsonMapper.ToObject<ProgressYTopCouponRecvPacket> (jsonData);
			if (progressYTopCouponRecvPacket.status == "ok") {
				this.errorLabel.text = "성공. 선물함을 확인하세요.";
			} else if (progressYTopCouponRecvPacket.reason == "already used User or Coupon") {
				this.errorLabel.text = "실패. 이미 사용한 쿠폰입니다.";
			} else {
				this.errorLabel.text = "잘못된 쿠폰입니다.";
			}
		}
	}
}
