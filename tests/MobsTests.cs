/*
 * Drives enemy mobs inside a dependency-injected scene and checks damage, death, chasing, pausing
 * and the dog's fleeing. The constructor builds the ground, a player at (40, 0, 40), the enemy
 * settings and the scene installers. Each test then calls Mob, tunes fields through Engine.Set and
 * calls Start, in that order: Start starts the engine, takes the container and records every
 * Damage signal into _damages. Frames advances simulated time in 0.1 s steps and plays the Run and
 * Idle animator states by hand, and Anim, Near, Alarm and Distance all read the latest mob.
 */
using System.Collections.Generic;
using DamageSystem;
using EnemyModule;
using Survival.Ai.Behaviour;
using Survival.Signals;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using Zenject;

public class MobsTests
{
    /// <summary>
    /// Its Container is read only in Start, after Engine.Start has run.
    /// </summary>
    private readonly SceneContext _context;
    private readonly GameObject _player;
    private DiContainer _container;
    private GameObject _mob;
    /// <summary>
    /// Each Damage signal is stored as (mob name, amount), so tests can assert on either the
    /// content or the count.
    /// </summary>
    private readonly List<(string, int)> _damages = new List<(string, int)>();

    public MobsTests()
    {
        // xUnit builds a new instance for each test, so the engine is reset here before any object
        // is created.
        Engine.Reset();
        // Center -0.5 with height 1 puts the top face of this 100 by 100 box at y = 0.
        var floor = new GameObject("Ground") { layer = LayerMask.NameToLayer("Ground") }.AddComponent<BoxCollider>();
        floor.center = new Vector3(0, -0.5f, 0);
        floor.size = new Vector3(100, 1, 100);
        _player = new GameObject("Player") { tag = "Player" };
        _player.AddComponent<BoxCollider>();
        // The player starts far from mobs spawned at the origin until Near moves it.
        _player.transform.position = new Vector3(40, 0, 40);
        var settings = ScriptableObject.CreateInstance<EnemiesSettings>();
        settings.EnemyGroup = new EnemyGroup { Type = new EnemyModule.Enemy { Name = "Enemies" } };
        var installer = ScriptableObject.CreateInstance<EnemiesSettingsInstaller>();
        Engine.Set(installer, "_enemySettings", settings);
        _context = new GameObject("SceneContext").AddComponent<SceneContext>();
        _context.Installers.Add(_context.gameObject.AddComponent<EnemiesInstaller>());
        _context.Installers.Add(_context.gameObject.AddComponent<GameSceneInstaller>());
        _context.ScriptableObjectInstallers.Add(installer);
    }

    /// <summary>
    /// Must follow Mob and any Engine.Set tuning, because the tests resolve services only through
    /// _container, which stays null until here.
    /// </summary>
    private void Start()
    {
        Engine.Start();
        _container = _context.Container;
        _container.Resolve<Damage>().Listen((name, damage) => _damages.Add((name, damage)));
    }

    private GameObject Mob(bool dog, string tag = "Enemy")
    {
        // _mob is assigned first because Anim, called just below, reads it.
        var mob = _mob = new GameObject(dog ? "Dog" : "Zombie") { tag = tag };
        // The Animator sits on child 0, which is where Anim looks for it.
        new GameObject("Model").AddComponent<Animator>().transform.parent = mob.transform;
        Anim.SetBool("Alive", true);
        Anim.Play("Idle");
        mob.AddComponent<NavMeshAgent>();
        mob.AddComponent<NavMeshObstacle>();
        mob.AddComponent<BoxCollider>();
        // The brain field names differ: a dog gets a Runaway as "_runer", a zombie gets a
        // Persecutor as "_persecutor".
        var brain = dog ? (Component)mob.AddComponent<DogBrain>() : mob.AddComponent<ZombieBrain>();
        Engine.Set(brain, "_walker", mob.AddComponent<Walker>());
        Engine.Set(brain, dog ? "_runer" : "_persecutor", dog ? mob.AddComponent<Runaway>() : mob.AddComponent<Persecutor>());
        mob.AddComponent<PlayerSeacher>();
        mob.AddComponent<Attacker>();
        mob.AddComponent<Mortal>();
        if (dog) mob.AddComponent<Covard>();
        return mob;
    }

    private Animator Anim => _mob.transform.GetChild(0).GetComponent<Animator>();

    /// <summary>Steps frames; as the controller asset, plays Run while Alarm is set, Idle after.</summary>
    private void Frames(float seconds)
    {
        // The 0.01 margin absorbs float drift, so a 0.3 s call runs exactly three steps: t = 0,
        // 0.1, 0.2 give t = 0.3, which passes end = 0.29.
        for (var end = Time.time + seconds - 0.01f; Time.time < end;)
        {
            Engine.Step(0.1f);
            // A destroyed mob tests false, so stepping stops once it has died and been removed.
            if (!_mob) return;
            var idle = Anim.GetCurrentAnimatorStateInfo(0).IsName("Idle");
            // With Alarm set while in Idle, Run is played; with Alarm cleared outside Idle, Idle
            // is played back.
            if (Anim.GetBool("Alarm") == idle) Anim.Play(idle ? "Run" : "Idle");
        }
    }

    private void Near(float distance) => _player.transform.position = _mob.transform.position + new Vector3(distance, 0, 0);

    /// <summary>
    /// Works only for dogs, since a zombie has no DogBrain.
    /// </summary>
    private bool Alarm => _mob.GetComponent<DogBrain>().Alarm;

    private float Distance => Vector3.Distance(_mob.transform.position, _player.transform.position);

    [Fact]
    public void DamageManagerHitsMobAndDestroysItTimeForDyingAfterDeath()
    {
        var zombie = Mob(false);
        // With 20 health, the first 12-point hit leaves 8 and the second one kills.
        Engine.Set(zombie.GetComponent<Mortal>(), "_health", 20f);
        Start();
        var damage = _container.Resolve<DamageManager>();
        damage.DoDamage(zombie, 12);
        Assert.True(Anim.GetBool("GetHit"));
        // Clearing the trigger makes the next assert see a fresh hit.
        Anim.ResetTrigger("GetHit");
        damage.DoDamage(zombie, 12);
        Assert.True(Anim.GetBool("GetHit") && !Anim.GetBool("Alive"));
        // After 0.9 s the collider is gone but the object still exists; one more 0.1 s step
        // destroys it.
        Frames(0.9f);
        Assert.True(zombie && !zombie.GetComponent<Collider>());
        Frames(0.1f);
        Assert.False(zombie);
    }

    /// <summary>
    /// "enemy" shows the tag check is case-sensitive: only "Enemy" takes damage.
    /// </summary>
    [Theory]
    [InlineData("Untagged")]
    [InlineData("enemy")]
    public void DamageManagerLeavesObjectsNotTaggedEnemyAlone(string tag)
    {
        var mob = Mob(false, tag);
        Start();
        _container.Resolve<DamageManager>().DoDamage(mob, 5000);
        Frames(2);
        Assert.True(mob && mob.GetComponent<Collider>() && Anim.GetBool("Alive") && !Anim.GetBool("GetHit"));
    }

    [Fact]
    public void ZombieWandersThenChasesPlayerToPersecutorDistanceAndDamagesIt()
    {
        var zombie = Mob(false);
        Engine.Set(zombie.GetComponent<Walker>(), "_timeInterval", 1f);
        Engine.Set(zombie.GetComponent<Persecutor>(), "_distance", 1.5f);
        Engine.Set(zombie.GetComponent<Attacker>(), "_damage", 3);
        Start();
        Frames(3);
        Assert.NotEqual(Vector3.zero, zombie.transform.position);
        Near(4.5f);
        Frames(6);
        // The zombie stops 1.5 units from the player, within two decimal places.
        Assert.Equal(1.5f, Distance, 2);
        Assert.True(Anim.GetBool("Hit"));
        Assert.Contains(("Zombie", 3), _damages);
    }

    [Fact]
    public void PauseStopsMoversAndAttackerAndResumeEnablesTheStatesOnesAndAttacksAgain()
    {
        var zombie = Mob(false);
        Start();
        Near(1.5f);
        Frames(1);
        _container.Resolve<Pause>().Fire(true);
        Frames(0.5f);
        // Damage from before the pause settles during the previous half second, so the next two
        // seconds must add none.
        _damages.Clear();
        Frames(2);
        Assert.Empty(_damages);
        Near(4);
        var at = zombie.transform.position;
        Frames(2);
        Assert.Equal(at, zombie.transform.position);
        Near(1.5f);
        _container.Resolve<Pause>().Fire(false);
        Frames(1);
        // Near at 1.5 after resuming: wandering stays off while chasing and attacking turn back
        // on.
        Assert.True(!zombie.GetComponent<Walker>().enabled && zombie.GetComponent<Persecutor>().enabled && zombie.GetComponent<Attacker>().enabled);
        Assert.NotEqual(at, zombie.transform.position);
        Assert.NotEmpty(_damages);
    }

    [Theory]
    [InlineData(1.5f, 1)]
    [InlineData(3f, 0)]
    public void DamageOnlyWhenTargetStaysInRangeForAttackDelay(float movedTo, int damages)
    {
        Mob(false);
        Start();
        Near(1.5f);
        while (!Anim.GetBool("Hit")) Frames(0.1f);
        Near(movedTo);
        Frames(0.4f);
        Assert.Equal(damages, _damages.Count);
    }

    [Fact]
    public void DogRunsAwayFromPlayerAndCalmsDownWhenItIsGone()
    {
        var dog = Mob(true);
        Engine.Set(dog.GetComponent<Runaway>(), "_speed", 3f);
        Start();
        Near(3);
        Frames(0.3f);
        Assert.True(Alarm);
        Frames(2);
        // At speed 3 for two seconds the dog opens the gap past 5, and its alarm clears.
        Assert.True(Distance > 5);
        Assert.False(Alarm);
    }

    [Fact]
    public void DogAlarmStaysOnWhilePlayerIsFoundOutsideCovardDistance()
    {
        var dog = Mob(true);
        // Speed 0 keeps the dog in place, so only the player's position changes the distance.
        Engine.Set(dog.GetComponent<Runaway>(), "_speed", 0f);
        Engine.Set(dog.GetComponent<Covard>(), "_distance", 3f);
        Start();
        Near(4);
        Frames(1);
        Assert.False(Alarm);
        Near(2.5f);
        Frames(1);
        // Back at 4, outside the Covard distance of 3, the alarm raised at 2.5 stays on until the
        // player is at 10.
        Near(4);
        Frames(1);
        Assert.True(Alarm);
        Near(10);
        Frames(1);
        Assert.False(Alarm);
    }
}
