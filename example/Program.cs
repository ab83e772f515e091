// The start: boots the game as its first scene does, then plays each command read from standard
// input, one a line, until the input ends.
using System;

Scenes.Boot();
for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
    Commands.Run(line);
