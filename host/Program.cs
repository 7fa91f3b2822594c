// The start: plays the game at a level, as pressing Play on a scene in Unity's editor does, and reads the
// player's commands from standard input, one a line, until the input ends or the game quits.
using System;
using Host;

try
{
    var game = new Game(args.Length > 0 ? args[0] : "Nuclear");
    game.Do("wait 0.02");
    for (string line; !game.Ended && (line = Console.ReadLine()) != null;) game.Do(line);
}
catch (ArgumentException e)
{
    Console.Error.WriteLine(e.Message);
    return 2;
}
return 0;
