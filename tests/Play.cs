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
	/// <summary>What the game printed while it loaded.</summary>
	public readonly string Started;

	public Play(string dir = null)
	{
		Dir = dir ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_SAVE_DIR", Dir);
		Game = new Game(output);
		Started = output.ToString();
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	public string Do(params string[] lines)
	{
		output.GetStringBuilder().Clear();
		foreach (string line in lines) Game.Run(line);
		return output.ToString();
	}

	public string Show() { return Do("show"); }

	/// <summary>
	/// A press as quick as a player's, down in one frame and up in the next, where the event
	/// system runs onClick only on an interactable button; the host's click lets a second pass.
	/// </summary>
	public void Press(UnityEngine.UI.Button button)
	{
		Game.Press(Game.Interface, () => { if (button.interactable) button.onClick.Invoke(); }, 0);
	}

	public XElement Saved(string file) { return XDocument.Load(Path.Combine(Dir, file)).Root; }

	/// <summary>A new start of the player on the same save folder.</summary>
	public Play Restart() { return new Play(Dir); }
}

public static class Screen
{
	/// <summary>The names of the buttons shown in the selected item's strip.</summary>
	public static string Strip(string screen)
	{
		var names = new System.Collections.Generic.List<string>();
		foreach (string line in screen.Split('\n'))
			if (line.StartsWith("button SelectItem/Buttons/")) names.Add(line.Substring(26).Split(' ')[0]);
		return string.Join(" ", names);
	}
}
