using System;
using UnityEngine;

/// <summary>
/// Plays the engine's part: each part builds its scene in code, starts it, steps frames, taps and
/// clicks, and prints what the game did.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Part("Enemy units", EnemiesExample.Run);
        Part("Mobs and damage routing", MobsExample.Run);
        Part("Windows: privacy window, exit popup", WindowsExample.Run);
        Part("Resource harvesting", HarvestExample.Run);
        Part("Outline, Caster and weapon data", OutlineExample.Run);
        Part("Local push", LocalPushExample.Run);
        Part("Map locations and map camera", MapExample.Run);
        Part("Island event panel and event reward window", EventsExample.Run);
    }

    private static void Part(string title, Action run)
    {
        Console.WriteLine();
        Console.WriteLine("=== " + title);
        Engine.Reset();
        run();
    }
}
