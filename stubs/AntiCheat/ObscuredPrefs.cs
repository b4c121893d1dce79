// Stand-in for Code Stage Anti-Cheat Toolkit's ObscuredPrefs (plain values handed on to UnityEngine.PlayerPrefs; doubles and longs as invariant round-trip strings, bools as 0/1).
using System.Globalization;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	/// <summary>
	/// Values are stored in PlayerPrefs as plain data under the given key, unlike Anti-Cheat
	/// Toolkit's ObscuredPrefs, which encrypts keys and values.
	/// </summary>
	public static class ObscuredPrefs
	{
		public static void SetInt(string key, int value) => PlayerPrefs.SetInt(key, value);
		public static int GetInt(string key, int defaultValue = 0) => PlayerPrefs.GetInt(key, defaultValue);

		public static void SetFloat(string key, float value) => PlayerPrefs.SetFloat(key, value);
		public static float GetFloat(string key, float defaultValue = 0f) => PlayerPrefs.GetFloat(key, defaultValue);

		public static void SetString(string key, string value) => PlayerPrefs.SetString(key, value);
		public static string GetString(string key, string defaultValue = "") => PlayerPrefs.GetString(key, defaultValue);

		public static void SetBool(string key, bool value) => PlayerPrefs.SetInt(key, value ? 1 : 0);
		public static bool GetBool(string key, bool defaultValue = false) => PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;

		public static void SetDouble(string key, double value) => PlayerPrefs.SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
		public static double GetDouble(string key, double defaultValue = 0)
			=> PlayerPrefs.HasKey(key) ? double.Parse(PlayerPrefs.GetString(key), CultureInfo.InvariantCulture) : defaultValue;

		public static void SetLong(string key, long value) => PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture));
		public static long GetLong(string key, long defaultValue = 0)
			=> PlayerPrefs.HasKey(key) ? long.Parse(PlayerPrefs.GetString(key), CultureInfo.InvariantCulture) : defaultValue;

		public static bool HasKey(string key) => PlayerPrefs.HasKey(key);
		public static void DeleteKey(string key) => PlayerPrefs.DeleteKey(key);

		public static void Save() => PlayerPrefs.Save();
	}
}
