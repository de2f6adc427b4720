// Plays the game from typed lines: the keys held (left, right, up, down, jump, joined by '+', or
// none) and a count of frames, such as "right+jump 30". Jump is pressed on the first of them.
using System;
using System.Linq;
using UnityEngine;

string[] keyNames = { "left", "right", "up", "down", "jump" };
Game.Register();
Engine.Load("Menu");
Console.WriteLine(Game.Report());
string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    var keys = words.Length == 2 && words[0] != "none" ? words[0].Split('+') : new string[0];
    if (words.Length != 2 || !int.TryParse(words[1], out int frames) || frames < 0 || keys.Any(k => !keyNames.Contains(k)))
    {
        Console.WriteLine($"can't read \"{line}\": type the keys held (left, right, up, down, jump, joined by '+', or none) and a count of frames, such as: right+jump 30");
        continue;
    }
    Input.Hold(keys);
    Engine.Run(frames);
    Console.WriteLine(Game.Report());
}
