// The example host: the host program's part and no more. It builds each scene when it is loaded, runs the
// frame loop, passes taps and keys in and prints the screen. Commands on standard input:
// wait S, tap NAME, key escape, screen, quit. With no input it starts the game, runs a fixed time and prints the screen.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		StandInHost.RunSeconds(1f);
	}
}
