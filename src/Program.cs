using System;
using System.IO;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The game's start in place of the Unity player: creates the first scene's object (LogoInit), hands the
/// engine stand-in the project's scene setup and runs frames while it reads device commands, one a line,
/// from standard input or from the file given as the first argument.
/// </summary>
public class Program
{
	/// <summary>
	/// Frames that every command runs after it is given, so that input is seen and answered.
	/// </summary>
	public static int FRAMES_PER_COMMAND = 5;

	public static int Main(string[] args)
	{
		TextReader input = Console.In;
		if(args.Length > 0) {
			input = new StreamReader(args[0]);
		}
		Application.setPersistentDataPath(Path.Combine(AppContext.BaseDirectory, "save"));
		run(input);
		return 0;
	}

	/// <summary>
	/// Starts the game in the current engine state and plays the device commands until quit or the end
	/// of the input.
	/// </summary>
	public static void run(TextReader input)
	{
		Player.sceneBuilder = SceneSetup.build;
		new GameObject("LogoInit").AddComponent<LogoInit>();
		Player.runFrames(1);

		string line;
		while(!Player.quitRequested && (line = input.ReadLine()) != null) {
			runCommand(line.Trim());
		}
	}

	/// <summary>
	/// Runs one device command: tap X Y, drag X1 Y1 X2 Y2, rdrag X1 Y1 X2 Y2, wheel N, key NAME, text WORDS,
	/// frames N, pause, resume, screen or quit.
	/// </summary>
	public static void runCommand(string line)
	{
		if(line.Length == 0 || line.StartsWith("#")) {
			return;
		}
		string[] parts = line.Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries);
		string cmd = parts[0].ToLowerInvariant();
		int frames = FRAMES_PER_COMMAND;
		try {
			switch(cmd) {
			case "tap":
				Input.simulateTap(num(parts[1]), num(parts[2]));
				break;
			case "drag":
			case "rdrag":
				Input.simulateDrag(num(parts[1]), num(parts[2]), num(parts[3]), num(parts[4]), cmd == "rdrag" ? 1 : 0);
				frames += 10;
				break;
			case "wheel":
				Input.simulateWheel(num(parts[1]));
				break;
			case "key":
				Input.simulateKey((KeyCode)Enum.Parse(typeof(KeyCode), parts[1], true));
				break;
			case "text":
				TouchScreenKeyboard.simulateText(line.Substring(parts[0].Length).Trim());
				break;
			case "frames":
				frames = int.Parse(parts[1], CultureInfo.InvariantCulture);
				break;
			case "pause":
				// the device sends the app to the background: a paused app runs no frames
				Player.sendApplicationPause(true);
				frames = 0;
				break;
			case "resume":
				Player.sendApplicationPause(false);
				break;
			case "screen":
				Console.Write(Camera.describeScreen());
				frames = 0;
				break;
			case "quit":
				Application.Quit();
				frames = 0;
				break;
			default:
				Console.WriteLine("Unknown command: " + line);
				frames = 0;
				break;
			}
		} catch(Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException) {
			Console.WriteLine("Bad command: " + line);
			frames = 0;
		}
		for(int i = 0; i < frames && !Player.quitRequested; i++) {
			Player.step();
		}
	}

	private static float num(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}
}
