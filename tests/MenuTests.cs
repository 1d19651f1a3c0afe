using System;
using UnityEngine;
using MazeHost;
using Xunit;
using Xunit.Abstractions;

public class MenuTests
{
	ITestOutputHelper o;
	public MenuTests(ITestOutputHelper o) { this.o = o; }
	[Fact]
	public void Dbg()
	{
		Fresh.Launch(); Fresh.Frames(3);
		foreach (var e in EngineLoop.errors) o.WriteLine(e.ToString());
		o.WriteLine(EngineLoop.level + " " + (GamePlay.NomMaterials == null));
		Assert.True(false);
	}
}
