/*
 * ProgressYtopPacket holds result, code and message as strings and prints them in ToString.
 * YTopPopup reads a coupon serial from its input when Yes is clicked and ignores an empty entry;
 * its error label starts hidden.
 */
using UnityEngine;

public class ProgressYtopPacket
{
	public string result
	{
		get;
		set;
	}

	public string code
	{
		get;
		set;
	}

	public string message
	{
		get;
		set;
	}

	public ProgressYtopPacket ()
	{
	}

	public override string ToString ()
	{
		return string.Format ("[ProgressYtopPacket: result={0}, code={1}, message={2}]", this.result, this.code, this.message);
	}
}
public class YTopPopup : ProgressTwoButtonPopup
{
	public UILabel errorLabel;

	public UIInput input;

	public string couponSerial;

	private void Start ()
	{
		this.errorLabel.gameObject.SetActive (false);
	}

	private void Update ()
	{
	}

	public override void OnClickYes ()
	{
		this.couponSerial = this.input.value;
		if (this.couponSerial == string.Empty) {
			return;
		}

		this.Send ();
	}

	private void Send ()
	{
	}
}
