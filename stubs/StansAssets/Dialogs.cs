// Stand-in for Stan's Assets' AndroidDialog and IOSDialog (recorded in Shown; answer Answer, default NO, on a later frame via StandInHost.Post).
using System;
using System.Collections.Generic;

public enum AndroidDialogResult { YES, NO }

public class AndroidDialog
{
	public static AndroidDialogResult Answer = AndroidDialogResult.NO;
	public static readonly List<string> Shown = new List<string>();

	public event Action<AndroidDialogResult> ActionComplete;

	public static AndroidDialog Create(string title, string message, string yes, string no)
	{
		var dialog = new AndroidDialog();
		Shown.Add(title + "|" + message);
		// Answer is read at Create; a real dialog waits for the user's choice.
		AndroidDialogResult answer = Answer;
		UnityEngine.StandInHost.Post(() => dialog.ActionComplete?.Invoke(answer));
		return dialog;
	}
}

public enum IOSDialogResult { YES, NO }

public class IOSDialog
{
	public static IOSDialogResult Answer = IOSDialogResult.NO;
	public static readonly List<string> Shown = new List<string>();

	public event Action<IOSDialogResult> OnComplete;

	public static IOSDialog Create(string title, string message, string yes, string no)
	{
		var dialog = new IOSDialog();
		Shown.Add(title + "|" + message);
		IOSDialogResult answer = Answer;
		UnityEngine.StandInHost.Post(() => dialog.OnComplete?.Invoke(answer));
		return dialog;
	}
}
