using System;
using System.IO;
using System.Xml.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A game started as the README starts it, on its own save folder, driven by the host's commands.
/// </summary>
public class Play
{
	readonly StringWriter output = new StringWriter();
	public readonly string Dir;
	public Game Game;

	public Play(string dir = null)
	{
		Dir = dir ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_SAVE_DIR", Dir);
		Game = new Game(output);
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	public string Do(params string[] lines)
	{
		output.GetStringBuilder().Clear();
		foreach (string line in lines) Game.Run(line);
		return output.ToString();
	}

	public string Show() { return Do("show"); }

	public XElement Saved(string file) { return XDocument.Load(Path.Combine(Dir, file)).Root; }

	/// <summary>A new start of the player on the same save folder.</summary>
	public Play Restart() { return new Play(Dir); }
}
