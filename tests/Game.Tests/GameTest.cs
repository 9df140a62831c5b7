using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine state with its own save folder, and the printed output captured.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected string saveDir;
	protected StringWriter output = new StringWriter();
	private TextWriter oldOut;

	protected GameTest()
	{
		saveDir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(saveDir);
		oldOut = Console.Out;
		Console.SetOut(output);
		Player.reset(saveDir);
	}

	/// <summary>
	/// Plays device commands as the start reads them, one a line.
	/// </summary>
	protected void play(params string[] commands)
	{
		foreach(string command in commands) {
			Program.runCommand(command);
		}
	}

	public virtual void Dispose()
	{
		Console.SetOut(oldOut);
		try { Directory.Delete(saveDir, true); } catch(IOException) {}
	}
}
