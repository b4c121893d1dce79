using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

// A game test with the game-server stand-in running on a free port; PacketManager posts to it.
// Waiting for an answer runs frames of no game time, so the network's speed never moves the game's clocks.
public abstract class ServerTest : GameTest
{
	/// <summary>
	/// Each test gets its own instance and port, so tests share no users or data.
	/// </summary>
	protected readonly GameServer server = GameServer.Start();

	protected ServerTest()
	{
		PacketManager.serverUrl = server.Url;
	}

	public override void Dispose()
	{
		// Drains pending requests before the server stops. A TimeoutException is swallowed so the
		// server is still disposed and the url still cleared.
		try { Answered(); } catch (TimeoutException) { }	// no answer left to land in the next test
		server.Dispose();
		PacketManager.serverUrl = null;
		base.Dispose();
	}

	protected static void Until(Func<bool> condition, string what)
	{
		var clock = Stopwatch.StartNew();
		while (!condition())
		{
			// After ten seconds of wall time the named wait fails instead of hanging.
			if (clock.Elapsed.TotalSeconds > 10) throw new TimeoutException(what);
			// Step(0f) runs a frame with zero delta, so game timers do not advance while waiting.
			StandInHost.Step(0f);
			// Gives the network threads time to deliver answers.
			Thread.Sleep(1);
		}
	}

	/// A frame (starts what was just opened), then until every request sent has had its answer handed to its callback.
	protected static void Answered()
	{
		StandInHost.Step(0f);
		// callbackList is private and is read by reflection. It holds one entry for each request
		// still waiting for its answer.
		var list = (List<ProgressCallback>)typeof(ProgressQuerryController).GetField("callbackList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ProgressQuerryController.instance);
		Until(() => list.Count == 0, "answers");
		// A second frame lets whatever the callbacks opened run its Start.
		StandInHost.Step(0f);
	}

	/// The jp log-in as the title starts it (ProgressUserAccountManager.Init) on an Android phone: the phone's player
	/// signs in (the sign-in stand-in), then the account is found or joined on the server.
	protected static ProgressUserAccountManager LogIn()
	{
		// Set before Init so the Android sign-in path runs.
		StandInHost.Platform = RuntimePlatform.Android;
		ProgressUserAccountManager account = ProgressUserAccountManager.instance;
		account.Init();
		// Both conditions are needed: signed in, and the server has given a userid.
		Until(() => account.isAuntificated && account.userid != null, "log-in");
		return account;
	}

	/// Logged in (jp; other languages do not log in), then the game scene as the example builds it, started.
	protected static ProgressManager StartGame(SystemLanguage language = SystemLanguage.Japanese, bool tutorialDone = false)
	{
		StandInHost.SystemLanguage = language;
		if (tutorialDone) ObscuredPrefs.SetBool("is_tutorial", false);
		if (language == SystemLanguage.Japanese) LogIn();
		Program.RegisterScenes();
		StandInHost.LoadScene(GameScene.Name);
		StandInHost.Step();
		return ProgressManager.instance;
	}

	protected static string[] Toasts(ProgressManager pm) => pm.uiManager.GetComponentsInChildren<ProgressToastMessageController>().Select(t => t.labelDesc.text).ToArray();
}
