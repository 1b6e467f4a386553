/*
 * Builds a small game scene in code: a ground collider, a tagged Player, and a zombie prefab
 * carrying three disabled state components and a trigger box. It registers the enemy and game
 * installers on a SceneContext, then steps the engine while `Report` prints each unit's state.
 * `Report` and `Frames` share the `states` dictionary, so a unit is printed only when it first
 * appears or when its enabled state changes. The run moves the Player into and out of the first
 * unit's trigger, then calls `EnemiesController.DoDamage` until that unit is destroyed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EnemyModule;
using SpawnSystem;
using Survival.Signals;
using UnityEngine;
using UnityEngine.AI;
using Zenject;

/// <summary>
/// The game scene spawns the enemy group, units patrol, attack the Player in their
/// trigger, and a killed unit is replaced.
/// </summary>
public static class EnemiesExample
{
    public static void Run()
    {
        // The box has centre y -0.5 and height 1, so its top face lies at y 0, across a 60 by 60
        // area.
        var ground = new GameObject("Ground") { layer = LayerMask.NameToLayer("Ground") };
        var floor = ground.AddComponent<BoxCollider>();
        floor.center = new Vector3(0, -0.5f, 0);
        floor.size = new Vector3(60, 1, 60);

        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<BoxCollider>().center = Vector3.up;
        // (25,0,25) is far outside the spawn distance of 5 around the origin, so at first no unit
        // has the Player in its trigger.
        player.transform.position = new Vector3(25, 0, 25);

        var prefab = Engine.Prefab("ZombieUnit");
        prefab.AddComponent<UnitStateSwitch>();
        // All three states start disabled; `Report` takes whichever one is enabled as the unit's
        // state, and prints "none" while none is.
        foreach (var state in new[] { typeof(UnitIdleState), typeof(UnitPatrolState), typeof(UnitAttackState) })
            ((Behaviour)prefab.AddComponent(state)).enabled = false;
        prefab.AddComponent<Animator>();
        prefab.AddComponent<NavMeshAgent>();
        var trigger = prefab.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
        // The half-width of 2 is why a Player set 1 unit beside a unit lands inside that unit's
        // trigger.
        trigger.size = new Vector3(4, 2, 4);

        var settings = ScriptableObject.CreateInstance<EnemiesSettings>();
        settings.SpawnSettings = new SpawnSettings
            { Type = SpawnType.InArea, SpawnPoint = Vector3.zero, SpawnDistance = new Vector3(5, 0, 5) };
        settings.EnemyGroup = new EnemyGroup
        {
            MaxAmount = 3,
            Type = new EnemyModule.Enemy { Name = "Zombie", HP = 30, Speed = 2, Damage = 7.9f, AttacRate = 1, prefab = prefab }
        };
        var settingsInstaller = ScriptableObject.CreateInstance<EnemiesSettingsInstaller>();
        // The settings reach the installer through `Engine.Set` before the installer is added to
        // the context.
        Engine.Set(settingsInstaller, "_enemySettings", settings);

        var context = new GameObject("SceneContext").AddComponent<SceneContext>();
        context.Installers.Add(context.gameObject.AddComponent<EnemiesInstaller>());
        context.Installers.Add(context.gameObject.AddComponent<GameSceneInstaller>());
        context.ScriptableObjectInstallers.Add(settingsInstaller);

        // Every installer is registered before `Engine.Start`, and the container is read only
        // after it.
        Engine.Start();
        var container = context.Container;
        container.Resolve<Damage>().Listen((name, damage) => Console.WriteLine($"Damage signal: {name} deals {damage}"));
        var parent = GameObject.Find("Zombie").transform;
        var states = new Dictionary<Transform, string>();

        void Report()
        {
            // Children are read by index on each call, so units that join the group later are
            // picked up as well.
            foreach (var unit in Enumerable.Range(0, parent.childCount).Select(parent.GetChild))
            {
                var state = unit.GetComponents<AbstractEnemyState>().FirstOrDefault(s => s.enabled)?.GetState().ToString() ?? "none";
                if (!states.ContainsKey(unit)) Console.WriteLine($"{unit.name} #{unit.GetHashCode()} spawned at {unit.position}");
                // A new unit has no entry yet, so it prints both its spawn line and its first
                // state line.
                if (!states.TryGetValue(unit, out var was) || was != state) Console.WriteLine($"{unit.name} #{unit.GetHashCode()} enters {state} at {unit.position}");
                states[unit] = state;
            }
        }

        void Frames(float seconds)
        {
            // The loop takes 0.1 s steps, about ten per second of the requested time, and reports
            // after each step.
            for (var t = 0f; t < seconds; t += 0.1f)
            {
                Engine.Step(0.1f);
                Report();
            }
        }

        Report();
        Frames(6);

        var target = parent.GetChild(0);
        Console.WriteLine($"The Player walks into #{target.GetHashCode()}'s trigger");
        player.transform.position = target.position + new Vector3(1, 0, 0);
        Frames(3.5f);
        Console.WriteLine("The Player walks away");
        player.transform.position = new Vector3(25, 0, 25);
        Frames(1);

        var controller = container.Resolve<EnemiesController>();
        // `while (target)` uses Unity's object test, which turns false once the object is
        // destroyed. With HP 30 and 12 per hit, the values run 18, then 6, then -6.
        while (target)
        {
            Console.WriteLine($"EnemiesController.DoDamage(#{target.GetHashCode()}, 12)");
            controller.DoDamage(target.gameObject, 12);
            Frames(0.1f);
        }
        Console.WriteLine($"#{target.GetHashCode()} destroyed; {parent.childCount} units in the group");
    }
}
