/*
 * Redeems a coupon code. The yes click reads the input and sends it with the user id to the
 * server. Recv then shows an error text for a used or unknown code, a toast on success, or a
 * connection error when the request did not finish.
 */
using UnityEngine;

public class CouponPopup : ProgressTwoButtonPopup
{
	public UILabel errorLabel;
	public UIInput input;
	public UISprite titleIcon;

	public string couponSerial;

	void Start()
	{
		errorLabel.text = string.Empty;

		// With icon 40 and label 100 the origin is -(145 / 2) = -72. The cursor then puts the icon
		// centre at -52 and the label centre at 23.
		int totalWidth = (titleIcon.width + titleLabel.width + 5) / 2;
		float origin = -totalWidth;
		float cursor = origin;

		cursor += titleIcon.width;
		titleIcon.transform.localPosition = new Vector3(cursor - titleIcon.width / 2, 0, 0);
		cursor += 5;
		cursor += titleLabel.width;
		titleLabel.transform.localPosition = new Vector3(cursor - titleLabel.width / 2, 0, 0);
	}

	void Update()
	{
		
	}

	public override void OnClickYes()
	{
		couponSerial = input.value;

		// An empty code returns with no message and no request.
		if (couponSerial == string.Empty)
		{
			return;
		}

		Send();
	}

	void Send()
	{
		ProgressQuerryController.instance.UserCoupon(ProgressUserAccountManager.instance.userid, couponSerial, Recv);
	}

	void Recv(PID pid, BestHTTP.HTTPRequestStates state, string jsonData)
	{
		if (state == BestHTTP.HTTPRequestStates.Finished)
		{
			switch (pid)
			{
				case PID.PROGRESS_USER_COUPON:
					{
						ProgressCounponRecvPacket packet = LitJson.JsonMapper.ToObject<ProgressCounponRecvPacket>(jsonData);

						// Error texts other than the ones checked below leave errorLabel
						// unchanged.
						if (packet.status == "error")
						{
							//이미 수령한 쿠폰 번호입니다.
							if (packet.res == "alreadyused")
							{
								errorLabel.text = ProgressStringSet.instance.GetString(118);
							}
							//등록되지 않은 쿠폰번호입니다.
							else if (packet.res == "not registerd coupon" || packet.res == "Coupon info No Exist")
							{
								errorLabel.text = ProgressStringSet.instance.GetString(119);
							}
						}
						else if (packet.status == "ok")
						{
							errorLabel.text = string.Empty;
							ProgressManager.instance.ShowToastMessage(ProgressStringSet.instance.GetString(330), 0);
						}
					}
					break;
			}
		}
		else
		{
			errorLabel.text = ProgressStringSet.instance.GetString(479);	//서버에 연결할 수 없습니다.
		}
	}
}
