/*
 * Encrypts a UTF-8 string and decrypts back to one with BlowFishCS's ECB mode, building a new
 * cipher from the UTF-8 key bytes on every call.
 */
using UnityEngine;

public class MBlowfish {
	public static byte[] Encrypt_ECB(string data, string key) {
		byte[] byData = System.Text.Encoding.UTF8.GetBytes(data);
		byte[] byKey = System.Text.Encoding.UTF8.GetBytes(key);

		BlowFishCS.BlowFish oBlowFish = new BlowFishCS.BlowFish(byKey);

		return oBlowFish.Encrypt_ECB(byData);
	}
	
	public static string Decrypt_ECB(byte[] ct, string key) {
		byte[] byKey = System.Text.Encoding.UTF8.GetBytes(key);

		BlowFishCS.BlowFish oBlowFish = new BlowFishCS.BlowFish(byKey);
		   
		return System.Text.Encoding.UTF8.GetString(oBlowFish.Decrypt_ECB(ct)); 
	}
}
