/*
 * Turns text into base64 of its UTF-8 bytes and back again.
 */
using System;
using System.Text;

// 서버와 주고받는 본문: UTF-8 텍스트의 base64
public static class MBase64Tool
{
	public static string Encoding(string text)
	{
		return Convert.ToBase64String(UTF8Encoding.UTF8.GetBytes(text));
	}

	public static string Decoding(string base64)
	{
		// Leading and trailing whitespace is trimmed before decoding; a null argument throws.
		return UTF8Encoding.UTF8.GetString(Convert.FromBase64String(base64.Trim()));
	}
}
