// The start program: loads the game's scene, runs its frames and reads one command a line:
// pull [N], tap NAME, back, wait SECONDS. After each it prints what the screen shows.
using System;
using System.Globalization;
using UnityEngine;

CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
PlayerPrefs.FilePath = args.Length > 0 ? args[0] : "playerprefs.txt";
Scene game = Scene.Load();
game.Wait(1);
Console.Write(game.Screen());
for (string line; !Host.quit && (line = Console.ReadLine()) != null;)
{
    string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
    string argument = words.Length > 1 ? words[1] : "1";
    switch (words.Length > 0 ? words[0] : "")
    {
        case "pull":
            for (int i = int.Parse(argument); i > 0 && game.Pull(); i--) { }
            break;
        case "tap":
            game.Tap(argument);
            break;
        case "back":
            game.Back();
            break;
        case "wait":
            game.Wait(float.Parse(argument));
            break;
        default:
            Console.WriteLine("commands: pull [N], tap NAME, back, wait SECONDS");
            continue;
    }
    Console.Write(game.Screen());
}
