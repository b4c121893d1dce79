// The example host: the host program's part and no more. It builds each scene when it is loaded, runs the
// frame loop, passes taps and keys in and prints the screen. Commands on standard input:
// wait S, tap NAME, key escape, screen, quit. With no input it starts the game, runs a fixed time and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		// the game server's stand-in, on this machine at the port of the game's own setting (progress_server_url)
		using GameServer server = GameServer.Start(new Uri(PacketManager.GetServerUrl()).Port);
		RegisterScenes();
		StandInHost.LoadScene(TitleScene.Name);
		bool any = false;
		for (string line; !StandInHost.QuitRequested && (line = Console.ReadLine()) != null;)
			if (line.Trim().Length > 0) { any = true; if (!Run(line.Trim())) break; }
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
		int seen = StandInHost.Exceptions.Count;
		string[] w = line.Split(' ', 2);
		string arg = w.Length > 1 ? w[1].Trim() : "";
		switch (w[0])
		{
			case "wait": StandInHost.RunSeconds(float.Parse(arg, CultureInfo.InvariantCulture)); break;
			case "tap":
				UIButton b = FindButton(arg);
				if (b == null) Console.WriteLine("no active button " + arg);
				else { b.StandInClick(); StandInHost.Step(); }
				break;
			case "key":
				if (arg == "escape") { StandInHost.TapKey(KeyCode.Escape); StandInHost.RunFrames(2); }
				else Console.WriteLine("unknown key " + arg);
				break;
			case "screen": Console.Write(Screen()); break;
			case "quit": Quit(); return false;
			default: Console.WriteLine("unknown command " + line); break;
		}
		var shown = new HashSet<string>();
		for (int i = seen; i < StandInHost.Exceptions.Count; i++)
		{
			Exception e = StandInHost.Exceptions[i];
			string at = e.StackTrace?.Split('\n')[0].Trim();
			if (shown.Add(e.Message + at)) Console.WriteLine("exception: " + e.GetType().Name + ": " + e.Message + " " + at);
		}
		return true;
	}

	/// What quitting does in Unity: OnApplicationQuit to the scripts, then the prefs are written.
	public static void Quit()
	{
		StandInHost.SendToAll("OnApplicationQuit");
		PlayerPrefs.Save();
	}

	/// The active labels, sprites and buttons, one a line with their object paths, in hierarchy order.
	public static string Screen()
	{
		var sb = new StringBuilder();
		foreach (GameObject root in UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects())
			Print(root.transform, sb);
		return sb.ToString();
	}

	static void Print(Transform t, StringBuilder sb)
	{
		if (!t.gameObject.activeInHierarchy) return;
		foreach (Component c in t.GetComponents<Component>())
		{
			if (c is Behaviour be && !be.enabled) continue;
			if (c is UILabel l) sb.Append("label  ").Append(PathOf(t)).Append(": ").AppendLine(l.text?.Replace("\n", "\\n"));
			else if (c is UISprite s) sb.Append("sprite ").Append(PathOf(t)).Append(": ").AppendLine(s.spriteName);
			else if (c is UIButton) sb.Append("button ").AppendLine(PathOf(t));
		}
		foreach (Transform child in t) Print(child, sb);
	}

	public static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

	/// The active, enabled button whose object has that name or path (the first found).
	public static UIButton FindButton(string nameOrPath)
	{
		foreach (UIButton b in UnityEngine.Object.FindObjectsOfType<UIButton>())
			if (b.isActiveAndEnabled && (b.name == nameOrPath || PathOf(b.transform) == nameOrPath)) return b;
		return null;
	}
}
