// The program's start, in Unity's place: builds the scenes, opens the main menu, then plays the commands typed on
// standard input until it ends.
using System;

var commands = new Commands(Console.Out);
for (string line; (line = Console.ReadLine()) != null;)
    commands.Run(line);
