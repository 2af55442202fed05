// The start: builds the scene (horse and level from the command line), then runs the ride script
// read from standard input, a command a line, printing what the scripts changed after each.
using System;
using System.Collections.Generic;
using System.Globalization;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
int Arg(int i) => args.Length > i ? int.Parse(args[i]) : 0;
using var scene = new Scene(Arg(0), Arg(1));
scene.Start();
bool results = false;
string line;
while ((line = Console.ReadLine()) != null) {
	var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	try {
		switch (w[0]) {
			case "knob": scene.Knob(float.Parse(w[1]), float.Parse(w[2])); break;
			case "frames": for (int n = int.Parse(w[1]); n > 0; n--) scene.Frame(); break;
			case "space": scene.Space(); break;
			case "jump": scene.Jump(); break;
			case "hit": scene.Hit(w[1]); break;
			default: throw new FormatException();
		}
	} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is KeyNotFoundException) {
		Console.WriteLine("can't read: " + line);
		continue;
	}
	Console.WriteLine(scene.Line());
	if (!results && (results = scene.game.PopupWin.activeSelf)) Console.WriteLine(scene.Results());
}
