// Stands in for the engine's player: sets the quality level given as its one argument, loads
// level 0 and runs the engine stand-in's frame loop on commands typed on standard input, one a line
// (see README.md).
using System;
using System.Globalization;
using UnityEngine;

if (args.Length > 0)
	QualitySettings.SetQualityLevel(int.Parse(args[0]));
Engine.Start(Levels.Build, 0);
string line;
while (!Engine.Quit && (line = Console.ReadLine()) != null) {
	string[] words = line.Trim().Split(' ', 2);
	string rest = words.Length > 1 ? words[1].Trim() : "";
	int last = rest.LastIndexOf(' ');
	try {
		switch (words[0]) {
			case "wait": Engine.Run(double.Parse(rest, CultureInfo.InvariantCulture), true); break;
			case "key": Engine.PressKey(Enum.Parse<KeyCode>(rest, true)); break;
			case "button": Engine.PressButton(rest); break;
			case "axis": Engine.SetAxis(rest.Substring(0, last), float.Parse(rest.Substring(last + 1), CultureInfo.InvariantCulture)); break;
			case "mouse": Engine.MoveMouse(float.Parse(rest.Substring(0, last), CultureInfo.InvariantCulture), float.Parse(rest.Substring(last + 1), CultureInfo.InvariantCulture)); break;
			case "click": Engine.Click(); break;
			case "screen": Console.Write(Engine.Picture()); break;
			case "quit": return;
			case "": break;
			default: Console.WriteLine("Unknown command: " + line); break;
		}
	}
	catch (Exception e) when (e is FormatException || e is ArgumentException) {
		Console.WriteLine("Cannot read: " + line);
	}
}
