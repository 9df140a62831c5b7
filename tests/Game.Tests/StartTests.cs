using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void logoInitLoadsStartGame()
	{
		Program.run(new StringReader("frames 10\n"));
		string log = output.ToString();
		Assert.Contains("Loading version 2.41 build 18", log);
		Assert.Contains("Setting quality level to index: 3", log);
		Assert.Equal("StartGame", Application.loadedLevelName);
	}
}
