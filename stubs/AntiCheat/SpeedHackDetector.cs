// Stand-in for Code Stage Anti-Cheat Toolkit's SpeedHackDetector (never detects, so the callback never runs).
using System;

namespace CodeStage.AntiCheat.Detectors
{
	public static class SpeedHackDetector
	{
		public static void StartDetection(Action callback) { }
	}
}
