// The example host: registers the scenes that the engine would load (built from the game's own classes, art
// left blank), loads scene 0 or the one named on the command line, and runs the typed commands read from stdin.
using System;
using UnityEngine;

public static partial class Scenes
{
    public static void Register()
    {
        Host.AddScene(0, Menu);
        Host.AddScene(1, Mission);
        Host.AddScene(2, Build);
        Host.AddScene(3, Naval);
    }

    public static void Main(string[] args)
    {
        Register();
        Host.Load(args.Length > 0 ? int.Parse(args[0]) : 0);
        Host.Run(Console.In);
    }
}
