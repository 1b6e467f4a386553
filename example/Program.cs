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
        Part("Enemy units (jobs 1-3)", EnemiesExample.Run);
        Part("Mobs and damage routing (jobs 4-6)", MobsExample.Run);
        Part("Windows: privacy window, exit popup (jobs 7, 10)", WindowsExample.Run);
        Part("Resource harvesting (jobs 8-9)", HarvestExample.Run);
        Part("Outline, Caster and weapon data (jobs 15-17)", OutlineExample.Run);
        Part("Local push (job 18)", LocalPushExample.Run);
        Part("Map locations and map camera (jobs 11-12)", MapExample.Run);
        Part("Island event panel and event reward window (jobs 13-14)", EventsExample.Run);
    }

    private static void Part(string title, Action run)
    {
        Console.WriteLine();
        Console.WriteLine("=== " + title);
        Engine.Reset();
        run();
    }
}
