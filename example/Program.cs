/*
 * Runs the game from the command line. It takes an optional --seed N pair out of the arguments and
 * starts the named scene with an optional stage. It prints the screen, then reads commands until
 * standard input ends, printing the screen again after each one that runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// dotnet run --project example -- main STAGE [--seed N]   or   -- endless [--seed N]
// then one command a line on standard input: wait SECONDS, throw X Y, click METHOD.
List<string> words = new List<string>(args);
// Without --seed, the tick count seeds the bubble colours, so two runs rarely match.
int seed = Environment.TickCount;
int at = words.IndexOf("--seed");
if (at >= 0)
{
    seed = int.Parse(words[at + 1]);
    // Removing the pair leaves the scene name first wherever --seed stood: "--seed 7 main 3"
    // becomes main, 3.
    words.RemoveRange(at, 2);
}
if (words.Count == 0)
{
    Console.WriteLine("usage: main STAGE [--seed N] | endless [--seed N]");
    return;
}
PlayerPrefs.Open("playerprefs.txt");
Host.Start(words[0], words.Count > 1 ? int.Parse(words[1]) : 0, seed);
Console.Write(Host.Screen());
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] command = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (command.Length == 0 || command[0].StartsWith("#"))
        continue;
    Console.WriteLine("> " + line.Trim());
    if (command[0] == "wait" && command.Length == 2)
        Host.Wait(float.Parse(command[1], CultureInfo.InvariantCulture));
    else if (command[0] == "throw" && command.Length == 3)
        Host.Throw(float.Parse(command[1], CultureInfo.InvariantCulture), float.Parse(command[2], CultureInfo.InvariantCulture));
    else if (command[0] == "click" && command.Length == 2 && typeof(BubblesController).GetMethod(command[1], Type.EmptyTypes) != null && UnityEngine.Object.FindObjectsOfType<BubblesController>().Length > 0)
        Host.Click(command[1]);
    else
    {
        Console.WriteLine("unknown command, or no such button here; use: wait SECONDS, throw X Y, click METHOD");
        continue;
    }
    Console.Write(Host.Screen());
}
