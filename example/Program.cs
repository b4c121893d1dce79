// The example host: the host program's part and no more. It builds each scene when it is loaded, runs the
// frame loop as an Android phone does, passes taps, typed text, touches and keys in and prints the screen. Commands on
// standard input: wait S, tap NAME[#N], type NAME TEXT, touch X Y, key escape, screen, quit. With no input it starts
// the game, runs a fixed time and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		// the game server's stand-in, on this machine at the port of the game's own setting (progress_server_url)
		using GameServer server = GameServer.Start(new Uri(PacketManager.GetServerUrl()).Port);
		RegisterScenes();
		StandInHost.Platform = RuntimePlatform.Android;	// the phone the game runs on
		// Scenes must be registered and the platform set before this first load, because each
		// scene is built as it loads.
		StandInHost.LoadScene(TitleScene.Name);
		// With no non-blank input line at all, the default run below starts the game, waits ten
		// seconds and prints the screen.
		bool any = false;
		// Stops when the game asks to quit or standard input ends.
		for (string line; !StandInHost.QuitRequested && (line = Console.ReadLine()) != null;)
			if (line.Trim().Length > 0) { any = true; if (!Run(line.Trim())) return; }
		if (!any) { Run("wait 10"); Run("screen"); }
		Run("quit");
	}

	/// The scenes of the build: the title (loaded first), the loading scene and the game scene.
	public static void RegisterScenes()
	{
		StandInHost.RegisterScene(TitleScene.Name, TitleScene.Build);
		StandInHost.RegisterScene(LoadingScene.Name, LoadingScene.Build);
		StandInHost.RegisterScene(GameScene.Name, GameScene.Build);
	}

	static bool Run(string line)
	{
		// Exceptions raised before this command are skipped; only new ones are printed below.
		int seen = StandInHost.Exceptions.Count;
		// The limit of 2 keeps "type NAME TEXT" whole in arg, spaces in TEXT included.
		string[] w = line.Split(' ', 2);
		string arg = w.Length > 1 ? w[1].Trim() : "";
		switch (w[0])
		{
			case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
			case "tap":
				UIButton b = FindButton(arg);
				if (b == null) Console.WriteLine("no active button " + arg);
				else { b.StandInClick(); StandInHost.Step(); }
				break;
			case "type":
				string[] t = arg.Split(' ', 2);
				UIInput input = Find<UIInput>(t[0]);
				if (input == null) Console.WriteLine("no active input " + t[0]);
				else { input.value = t.Length > 1 ? t[1] : ""; StandInHost.Step(); }
				break;
			case "touch":
				string[] xy = arg.Split(' ');
				StandInHost.Tap(new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture)));
				StandInHost.RunFrames(3);	// the finger down, up, gone
				break;
			case "key":
				if (arg == "escape") { StandInHost.TapKey(KeyCode.Escape); StandInHost.RunFrames(2); }
				else Console.WriteLine("unknown key " + arg);
				break;
			case "screen": Console.Write(Screen()); break;
			case "quit": Quit(); return false;
			default: Console.WriteLine("unknown command " + line); break;
		}
		List<string> native = Native();
		// s_NativeSeen carries over between commands, so each native item is printed once.
		for (; s_NativeSeen < native.Count; s_NativeSeen++) Console.WriteLine("native: " + native[s_NativeSeen]);
		// The same message thrown at the same place is printed once per command.
		var shown = new HashSet<string>();
		for (int i = seen; i < StandInHost.Exceptions.Count; i++)
		{
			Exception e = StandInHost.Exceptions[i];
			// Only the first stack line is kept; an exception with no trace leaves at null, which
			// prints as nothing.
			string at = e.StackTrace?.Split('\n')[0].Trim();
			if (shown.Add(e.Message + at)) Console.WriteLine("exception: " + e.GetType().Name + ": " + e.Message + " " + at);
		}
		return true;
	}

	/// Runs S seconds of frames; while a request to the server is in flight, game time does not run ahead of real time (as on a phone).
	static void Wait(float seconds)
	{
		// Rounded to whole frames, so a wait shorter than half a frame runs none.
		for (int i = (int)Math.Round(seconds / StandInHost.FrameTime); i > 0; i--)
		{
			// One frame of real time is slept per frame while a request is out, so timeouts on the
			// server side see real time.
			if (BestHTTP.HTTPRequest.InFlight > 0) Thread.Sleep(TimeSpan.FromSeconds(StandInHost.FrameTime));
			StandInHost.Step();
		}
	}

	static int s_NativeSeen;

	/// What the phone shows outside the game's UI: native dialogs, messages and toasts, the leaderboards.
	static List<string> Native()
	{
		var list = new List<string>();
		AndroidDialog.Shown.ForEach(d => list.Add("dialog " + d));
		AndroidMessage.Shown.ForEach(m => list.Add("message " + m));
		AN_PoupsProxy.Shown.ForEach(m => list.Add("message " + m));
		AndroidToast.Shown.ForEach(t => list.Add("toast " + t));
		UM_GameServiceManager um = UM_GameServiceManager.Instance;
		for (int i = 0; i < um.LeaderBoardsShown; i++) list.Add("leaderboards " + string.Join(", ", um.Scores));
		return list;
	}

	/// What quitting does in Unity: OnApplicationQuit to the scripts, then the prefs are written.
	public static void Quit()
	{
		StandInHost.SendToAll("OnApplicationQuit");
		PlayerPrefs.Save();
	}

	/// The active labels, sprites, buttons and textures, one a line with their object paths, in hierarchy order.
	public static string Screen()
	{
		var sb = new StringBuilder();
		foreach (GameObject root in UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects())
			Print(root.transform, sb);
		return sb.ToString();
	}

	static void Print(Transform t, StringBuilder sb)
	{
		// An inactive object hides its whole subtree.
		if (!t.gameObject.activeInHierarchy) return;
		foreach (Component c in t.GetComponents<Component>())
		{
			// Disabled behaviours are not printed; components that are not labels, sprites,
			// buttons or textures print nothing.
			if (c is Behaviour be && !be.enabled) continue;
			if (c is UILabel l) sb.Append("label  ").Append(PathOf(t)).Append(": ").AppendLine(l.text?.Replace("\n", "\\n"));
			else if (c is UISprite s) sb.Append("sprite ").Append(PathOf(t)).Append(": ").AppendLine(s.spriteName);
			else if (c is UIButton) sb.Append("button ").AppendLine(PathOf(t));
			else if (c is UITexture) sb.Append("texture ").AppendLine(PathOf(t));
		}
		foreach (Transform child in t) Print(child, sb);
	}

	/// <summary>
	/// Example: "Root/Panel/Ok" for Ok under Panel under Root.
	/// </summary>
	public static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

	/// The active, enabled button whose object has that name or path; "NAME#N" is the N-th of them (clones of one prefab share a name).
	public static UIButton FindButton(string nameOrPath)
	{
		// LastIndexOf keeps an earlier '#' as part of the name; the part after the last '#' must
		// parse as an int.
		int hash = nameOrPath.LastIndexOf('#');
		return hash < 0 ? Find<UIButton>(nameOrPath) : Find<UIButton>(nameOrPath.Substring(0, hash), int.Parse(nameOrPath.Substring(hash + 1)));
	}

	/// The n-th (from 1) active, enabled T whose object has that name or path, in hierarchy order.
	static T Find<T>(string nameOrPath, int n = 1) where T : Behaviour
	{
		foreach (GameObject root in UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects())
			foreach (T c in root.GetComponentsInChildren<T>())
				if (c.enabled && (c.name == nameOrPath || PathOf(c.transform) == nameOrPath) && --n == 0) return c;
		return null;
	}
}
