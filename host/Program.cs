using System;

/// <summary>
/// Starts the game and reads one command a line from standard input until quit, Escape or the end.
/// </summary>
public static class Program
{
	public static void Main()
	{
		var game = new Game(Console.Out);
		string line;
		while (!game.Quit && (line = Console.ReadLine()) != null)
			if (!game.Run(line)) break;
	}
}
