// The Player: plays Unity's part for the game's scripts. Reads commands from standard input, one a line,
// and prints the screen after each. Usage: Player [--seed N] [--save FOLDER]
using System;
using System.IO;
using UnityEngine;

int? seed = null;
string save = Path.Combine(Environment.CurrentDirectory, "save");
for (int i = 0; i + 1 < args.Length; i += 2)
{
	if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
	else if (args[i] == "--save") save = Path.GetFullPath(args[i + 1]);
}

SceneBuilder.Build(save, seed);
Engine.Step();
Console.Write(Host.Screen());
string line;
while (!Application.hasQuit && (line = Console.ReadLine()) != null)
{
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0) continue;
	try
	{
		switch (words[0])
		{
			case "tap": Host.Tap(int.Parse(words[1]), int.Parse(words[2])); break;
			case "press": Host.Press(words[1], words.Length > 2 ? words[2] : null); break;
			case "toggle": Host.Toggle(); break;
			case "wait": Host.Wait(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); break;
			case "quit": return;
			default: Console.WriteLine("commands: tap ROW COL | press Type.Method [ARG] | toggle | wait SECONDS | quit"); continue;
		}
	}
	// The game's own exceptions are printed by the engine stand-in; what is left is a command that could not be read.
	catch (Exception e)
	{
		Console.WriteLine("? " + e.Message);
		continue;
	}
	Console.Write(Host.Screen());
}
