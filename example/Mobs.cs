/*
 * Builds a game scene with an empty enemy group, then builds a zombie and a dog by hand with
 * `Mob`. Each gets its own brain and mover, plus the shared seeker, attacker and mortal
 * components. `Frames` steps the engine 0.1 s at a time and calls `Animate` on each mob that still
 * exists. `Animate` switches the animator state and prints a mob's line only when it changes,
 * tracked in the static `seen` dictionary. The run moves the Player near each mob, pauses and
 * resumes, and then damages the Player and the zombie through `DamageManager`.
 */
using System;
using System.Collections.Generic;
using DamageSystem;
using EnemyModule;
using SpawnSystem;
using Survival.Ai.Behaviour;
using Survival.Signals;
using UnityEngine;
using UnityEngine.AI;
using Zenject;

/// <summary>
/// A zombie and a dog in the game scene; damage routed to mobs through DamageManager.
/// </summary>
public static class MobsExample
{
    /// <summary>
    /// The dictionary is static, so it outlives one run; `Run` clears it first so old animators do
    /// not suppress new lines.
    /// </summary>
    private static readonly Dictionary<Animator, string> seen = new Dictionary<Animator, string>();

    public static void Run()
    {
        seen.Clear();
        var ground = new GameObject("Ground") { layer = LayerMask.NameToLayer("Ground") };
        var floor = ground.AddComponent<BoxCollider>();
        floor.center = new Vector3(0, -0.5f, 0);
        floor.size = new Vector3(80, 1, 80);
        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<BoxCollider>().center = Vector3.up;
        player.transform.position = new Vector3(30, 0, 30);

        var settings = ScriptableObject.CreateInstance<EnemiesSettings>();
        settings.SpawnSettings = new SpawnSettings();
        // `MaxAmount` 0 leaves the group with no units of its own, so the only mobs are the two
        // built below.
        settings.EnemyGroup = new EnemyGroup { Type = new EnemyModule.Enemy { Name = "Enemies" }, MaxAmount = 0 };
        var settingsInstaller = ScriptableObject.CreateInstance<EnemiesSettingsInstaller>();
        Engine.Set(settingsInstaller, "_enemySettings", settings);
        var context = new GameObject("SceneContext").AddComponent<SceneContext>();
        context.Installers.Add(context.gameObject.AddComponent<EnemiesInstaller>());
        context.Installers.Add(context.gameObject.AddComponent<GameSceneInstaller>());
        context.ScriptableObjectInstallers.Add(settingsInstaller);

        var zombie = Mob("Zombie", Vector3.zero, typeof(ZombieBrain), typeof(Persecutor), "_persecutor");
        // The zombie's brain takes a `Persecutor` in "_persecutor", while the dog's takes a
        // `Runaway` in "_runer".
        var dog = Mob("Dog", new Vector3(-20, 0, -20), typeof(DogBrain), typeof(Runaway), "_runer");
        dog.AddComponent<Covard>();
        Engine.Set(dog.GetComponent<Runaway>(), "_speed", 3f);
        // With 30 health and 12 per hit, the health runs 18, 6, then -6.
        Engine.Set(zombie.GetComponent<Mortal>(), "_health", 30f);
        var mobs = new[] { zombie, dog };

        Engine.Start();
        var container = context.Container;
        container.Resolve<Damage>().Listen((name, damage) => Console.WriteLine($"  Damage signal: {name} deals {damage}"));

        void Frames(float seconds)
        {
            // The 0.01 margin absorbs float drift in `Time.time`: `Frames(0.1f)` does exactly one
            // step and `Frames(12)` does 120.
            for (var end = Time.time + seconds - 0.01f; Time.time < end;)
            {
                Engine.Step(0.1f);
                // Unity's object test skips a mob once it has been destroyed.
                foreach (var mob in mobs) if (mob) Animate(mob);
            }
        }

        Console.WriteLine("The zombie and the dog wander; the Player is far away");
        Frames(12);
        Console.WriteLine("The Player comes 4.5 units from the zombie");
        player.transform.position = zombie.transform.position + new Vector3(4.5f, 0, 0);
        Frames(6);
        Console.WriteLine("The Player walks away from the zombie, up to the dog");
        player.transform.position = new Vector3(30, 0, 30);
        Frames(1);
        player.transform.position = dog.transform.position + new Vector3(3, 0, 0);
        Frames(4);

        var pause = container.Resolve<Pause>();
        Console.WriteLine("The Player comes back to the zombie; Pause(true)");
        player.transform.position = zombie.transform.position + new Vector3(4.5f, 0, 0);
        pause.Fire(true);
        // `Movers` prints whether the Walker, Persecutor and Attacker are enabled right after the
        // pause.
        Movers(zombie);
        var at = zombie.transform.position;
        Frames(3);
        Console.WriteLine($"  after 3 s the zombie is still at {zombie.transform.position} (was {at})");
        Console.WriteLine("Pause(false)");
        pause.Fire(false);
        // One step after unpausing passes before the movers are printed again.
        Frames(0.1f);
        Movers(zombie);
        Frames(3);

        Console.WriteLine("The Player walks away");
        player.transform.position = new Vector3(30, 0, 30);
        Frames(1);
        var damage = container.Resolve<DamageManager>();
        Console.WriteLine("DamageManager.DoDamage(Player, 50): the Player is not tagged Enemy");
        damage.DoDamage(player, 50);
        Frames(0.1f);
        Console.WriteLine("  nothing happened: no GetHit, the Player is still there: " + (bool)player);
        var zombieAnimator = zombie.transform.GetChild(0).GetComponent<Animator>();
        // The loop stops on the animator's Alive flag rather than after a set number of hits.
        while (zombieAnimator.GetBool("Alive"))
        {
            Console.WriteLine("DamageManager.DoDamage(Zombie, 12)");
            damage.DoDamage(zombie, 12);
            Frames(0.1f);
        }
        Console.WriteLine($"  the zombie has died (Alive False, collider removed: {!zombie.GetComponent<Collider>()})");
        // Subtracting one step dates the death to the start of the last frame, the one in which
        // Alive turned false.
        var died = Time.time - 0.1f;
        while (zombie) Frames(0.1f);
        Console.WriteLine($"  the zombie is destroyed {Time.time - died:F1} s later");
    }

    /// <summary>A mob as its scene object holds it: brain, movers, seacher, attacker, mortal, agent, animator child.</summary>
    private static GameObject Mob(string name, Vector3 at, Type brain, Type runner, string runnerField)
    {
        var mob = new GameObject(name) { tag = "Enemy" };
        mob.transform.position = at;
        var model = new GameObject(name + " model");
        model.transform.parent = mob.transform;
        // The animator sits on child 0, which is where `Animate` and `Run` look for it.
        var animator = model.AddComponent<Animator>();
        animator.SetBool("Alive", true);
        animator.Play("Idle");
        mob.AddComponent<NavMeshAgent>();
        mob.AddComponent<NavMeshObstacle>();
        mob.AddComponent<BoxCollider>().center = Vector3.up;
        var brainComponent = mob.AddComponent(brain);
        Engine.Set(brainComponent, "_walker", mob.AddComponent<Walker>());
        Engine.Set(brainComponent, runnerField, mob.AddComponent(runner));
        mob.AddComponent<PlayerSeacher>();
        mob.AddComponent<Attacker>();
        mob.AddComponent<Mortal>();
        return mob;
    }

    /// <summary>The controller asset's part: Run while Alarm is set, Idle again after; triggers consumed.</summary>
    private static void Animate(GameObject mob)
    {
        var animator = mob.transform.GetChild(0).GetComponent<Animator>();
        var idle = animator.GetCurrentAnimatorStateInfo(0).IsName("Idle");
        // Alarm set while in Idle switches to Run; Alarm cleared while out of Idle switches back
        // to Idle. In the other two cases nothing changes.
        if (animator.GetBool("Alarm") == idle)
        {
            animator.Play(idle ? "Run" : "Idle");
            Console.WriteLine($"  {Time.time:F1}s {mob.name}'s animator enters {(idle ? "Run" : "Idle")}");
        }
        foreach (var trigger in new[] { "Hit", "GetHit" })
        {
            // Triggers are read with `GetBool` and reset at once, so each Hit or GetHit is printed
            // only once.
            if (!animator.GetBool(trigger)) continue;
            animator.ResetTrigger(trigger);
            Console.WriteLine($"  {Time.time:F1}s {mob.name} plays {trigger}");
        }
        // Unity's object test prints "none" while the seeker has no enemy.
        var enemy = mob.GetComponent<Survival.Ai.Behaviour.Interfaces.IEnemySeacher>().Enemy;
        var agent = mob.GetComponent<NavMeshAgent>();
        var state = $"Enemy {(enemy ? enemy.name : "none")}, Alarm {animator.GetBool("Alarm")}, Move {animator.GetBool("Move")}" +
                    (agent.enabled ? $", heading to {agent.destination}" : "");
        // The line is printed only when the state string differs from the last one seen for this
        // animator.
        if (seen.TryGetValue(animator, out var was) && was == state) return;
        seen[animator] = state;
        var toPlayer = Vector3.Distance(mob.transform.position, GameObject.Find("Player").transform.position);
        Console.WriteLine($"  {Time.time:F1}s {mob.name} at {mob.transform.position} ({toPlayer:F1} from the Player): {state}");
    }

    private static void Movers(GameObject mob)
    {
        // The three movers are printed in a fixed order, and the zombie has each of them.
        foreach (var part in new Behaviour[] { mob.GetComponent<Walker>(), mob.GetComponent<Persecutor>(), mob.GetComponent<Attacker>() })
            Console.WriteLine($"  {mob.name}'s {part.GetType().Name} enabled: {part.enabled}");
    }
}
