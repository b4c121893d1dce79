using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test starts from an empty world and its own prefs folder, with a fixed random seed.
public abstract class GameTest : IDisposable
{
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "progress-tests", Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		StandInHost.Reset();
		StandInHost.PersistentDataPath = dataPath;
		UnityEngine.Random.InitState(1);
	}

	public virtual void Dispose()
	{
		StandInHost.Reset();
		try { Directory.Delete(dataPath, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
	}
}
