using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test starts from an empty world and its own prefs folder, with a fixed random seed.
public abstract class GameTest : IDisposable
{
	/// <summary>
	/// A new folder for each test instance, so prefs saved by one test never reach the next.
	/// </summary>
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "progress-tests", Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		StandInHost.Reset();
		StandInHost.PersistentDataPath = dataPath;
		// A fixed seed makes random rolls such as summons and box rewards the same on every run.
		UnityEngine.Random.InitState(1);
	}

	protected static ProgressGlobalData Data => ProgressGlobalData.instance;
	protected static string Text(int index) => ProgressStringSet.instance.GetString(index);

	// The open popup of that type (the top one when several are open).
	protected static T Popup<T>() where T : ProgressNonButtonPopup
	{
		T[] open = UnityEngine.Object.FindObjectsOfType<T>();
		return open.Length == 0 ? null : open[open.Length - 1];
	}

	public virtual void Dispose()
	{
		StandInHost.Reset();
		// A folder that cannot be removed does not fail a test that has already passed.
		try { Directory.Delete(dataPath, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
	}
}
