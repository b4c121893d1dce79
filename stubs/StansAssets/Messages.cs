// Stand-in for Stan's Assets' AndroidMessage, AndroidToast and AN_PoupsProxy (nothing shown; each is recorded in its Shown list).
using System.Collections.Generic;

public class AndroidMessage
{
	public static readonly List<string> Shown = new List<string>();

	public static AndroidMessage Create(string title, string message)
	{
		Shown.Add(title + "|" + message);
		return new AndroidMessage();
	}

	/// <summary>
	/// The ok label is dropped; only title and message are recorded.
	/// </summary>
	public static AndroidMessage Create(string title, string message, string ok) => Create(title, message);
}

public static class AndroidToast
{
	public static readonly List<string> Shown = new List<string>();

	public static void ShowToastNotification(string text) => Shown.Add(text);
}

public static class AN_PoupsProxy
{
	public static readonly List<string> Shown = new List<string>();

	public static void showMessage(string title, string message) => Shown.Add(title + "|" + message);
}
