using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class ZProbe : HeroGameTest
{
	readonly ITestOutputHelper o; public ZProbe(ITestOutputHelper o) { this.o = o; }
	[Fact]
	public void Probe()
	{
		Save("cur_has_gold", 10000);
		StartGame();
		o.WriteLine(pm.gameState + " " + pm.isTutorial);
		foreach (var e in StandInHost.Exceptions.Take(5)) o.WriteLine(e.ToString().Substring(0, 600));
		o.WriteLine(string.Join("\n", Program.Screen().Split('\n').Where(l => l.Contains("Tab/Grid/06"))));
	}
}
