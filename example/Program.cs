// The start: plays Unity's part for World Shift on the console. It loads the menu, then plays one line of
// standard input a frame of 0.25 s and prints the state after each.
using System;
using UnityEngine;

Application.dataPath = args.Length > 0 ? args[0] : "src/World-Shift-Private/Assets";
Host.createScene = Scenes.Build;
// Quit from a menu button raises quitting, which ends the process here and so ends the input loop.
Application.quitting += () =>
{
    Console.WriteLine("quit");
    Environment.Exit(0);
};
Scenes.Load("Menu");
string line;
while ((line = Console.ReadLine()) != null)
{
    Scenes.Play(line);
    Console.WriteLine(Scenes.State());
}
