/*
 * Tests of the enemy group, driven through simulated frames. StartScene builds the scene: a 20 by
 * 20 ground, a Player far off it, a Unit prefab whose state behaviours start disabled, and a
 * SceneContext with the enemy and game installers. Engine.Start then runs those installers, and
 * StartScene keeps the container and the spawned "Zombie" group for the test. The tests advance
 * time with Engine.Run or Engine.Step. They read units back as the group's children, and a unit's
 * state as its one enabled AbstractEnemyState. Every test calls StartScene first, because that is
 * what sets the three fields.
 */
using System.Collections.Generic;
using System.Linq;
using EnemyModule;
using SpawnSystem;
using Survival.Signals;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using Zenject;

public class EnemiesTests
{
    /// <summary>
    /// _player, _group and _container are filled by StartScene, so a test reads them only after
    /// calling it.
    /// </summary>
    private GameObject _player;
    private Transform _group;
    private DiContainer _container;

    /// <summary>The game scene: a 20x20 ground, the Player away from it, the enemy group's settings.</summary>
    private void StartScene(SpawnType type, Vector3 point, int amount, Vector3 distance = default)
    {
        // The scene is emptied first so that GameObject.Find("Zombie") at the end finds this
        // test's group and no earlier one.
        Engine.Reset();
        var ground = new GameObject("Ground") { layer = LayerMask.NameToLayer("Ground") };
        var floor = ground.AddComponent<BoxCollider>();
        // A centre of -0.5 with a height of 1 puts the top face at y = 0. The size of 20 spans x
        // and z from -10 to 10, which is the edge the off-mesh test relies on.
        floor.center = new Vector3(0, -0.5f, 0);
        floor.size = new Vector3(20, 1, 20);
        _player = new GameObject("Player") { tag = "Player" };
        _player.AddComponent<BoxCollider>();
        // At (50, 0, 50) the Player is off the ground and outside every unit's trigger until a
        // test moves it.
        _player.transform.position = new Vector3(50, 0, 50);

        var prefab = Engine.Prefab("Unit");
        prefab.AddComponent<UnitStateSwitch>();
        // All three states start disabled, so whatever State() finds enabled was switched on by
        // the game code.
        foreach (var state in new[] { typeof(UnitIdleState), typeof(UnitPatrolState), typeof(UnitAttackState) })
            ((Behaviour)prefab.AddComponent(state)).enabled = false;
        prefab.AddComponent<Animator>();
        prefab.AddComponent<NavMeshAgent>();
        var trigger = prefab.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
        // The 4 by 4 trigger reaches 2 units from the unit's centre along x and z, so a Player
        // placed 1 unit away is inside it.
        trigger.size = new Vector3(4, 2, 4);

        var settings = ScriptableObject.CreateInstance<EnemiesSettings>();
        settings.SpawnSettings = new SpawnSettings { Type = type, SpawnPoint = point, SpawnDistance = distance };
        settings.EnemyGroup = new EnemyGroup
            { MaxAmount = amount, Type = new EnemyModule.Enemy { Name = "Zombie", HP = 30, Damage = 7.9f, AttacRate = 1, prefab = prefab } };
        var settingsInstaller = ScriptableObject.CreateInstance<EnemiesSettingsInstaller>();
        Engine.Set(settingsInstaller, "_enemySettings", settings);

        // SceneContext runs its installer lists in Awake, so both lists are filled here before
        // Engine.Start. The MonoInstallers run first, then the settings installer.
        var context = new GameObject("SceneContext").AddComponent<SceneContext>();
        context.Installers.Add(context.gameObject.AddComponent<EnemiesInstaller>());
        context.Installers.Add(context.gameObject.AddComponent<GameSceneInstaller>());
        context.ScriptableObjectInstallers.Add(settingsInstaller);
        Engine.Start();
        _container = context.Container;
        // The group object is named after the enemy type's Name, and its children are the units.
        _group = GameObject.Find("Zombie").transform;
    }

    /// <summary>
    /// Where(u =&gt; u) uses Unity's Object truth test, which skips children that have been
    /// destroyed but are still listed.
    /// </summary>
    private List<Transform> Units() => Enumerable.Range(0, _group.childCount).Select(_group.GetChild).Where(u => u).ToList();

    /// <summary>
    /// SingleOrDefault throws if two states are enabled at once, and gives null if none is, so each
    /// check also proves exactly one state is on.
    /// </summary>
    private static EnemyState? State(Transform unit) => unit.GetComponents<AbstractEnemyState>().SingleOrDefault(s => s.enabled)?.GetState();

    [Fact]
    public void SpawnsTheGroupInItsAreaAndEachUnitPatrols()
    {
        StartScene(SpawnType.InArea, new Vector3(2, 0, 2), 6, new Vector3(3, 0, 3));
        var units = Units();

        Assert.Equal(6, units.Count);
        Assert.All(units, u => Assert.Equal(EnemyState.Patrol, State(u)));
        // -1..4 on x and z lies inside the ground's -10..10, so every unit of this area stands on
        // it.
        Assert.All(units, u => Assert.InRange(u.position.x, -1, 4));
        Assert.All(units, u => Assert.InRange(u.position.z, -1, 4));
    }

    [Fact]
    public void UnitPatrolsThenAttacksThePlayerInItsTriggerAndReturnsToPatrol()
    {
        StartScene(SpawnType.AtPoint, Vector3.zero, 1);
        var hits = new List<(string, int)>();
        _container.Resolve<Damage>().Listen((name, damage) => hits.Add((name, damage)));
        var unit = Units()[0];

        // After 11 simulated seconds a patrolling unit has left the spawn point and still stands
        // at ground height y = 0.
        Engine.Run(11);
        Assert.NotEqual(Vector3.zero, unit.position);
        Assert.Equal(0f, unit.position.y);

        _player.transform.position = unit.position + new Vector3(1, 0, 0);
        // Half a second after the Player enters the trigger the unit is attacking but has not hit
        // yet. Two more seconds at AttacRate 1 give exactly two hits.
        Engine.Run(0.5f);
        Assert.Equal(EnemyState.Attack, State(unit));
        Assert.Empty(hits);
        Engine.Run(2);
        Assert.Equal(new[] { ("Zombie", 7), ("Zombie", 7) }, hits);

        _player.transform.position = new Vector3(50, 0, 50);
        // A single frame after the Player leaves the trigger is enough for the unit to be back in
        // Patrol.
        Engine.Step();
        Assert.Equal(EnemyState.Patrol, State(unit));
    }

    [Fact]
    public void KilledUnitIsDestroyedAndReplaced()
    {
        StartScene(SpawnType.AtPoint, Vector3.zero, 3);
        var controller = _container.Resolve<EnemiesController>();
        var target = Units()[0];

        // HP is 30: 20 damage leaves the unit alive, and the next 10 bring it to zero. Each check
        // follows a Step, since a destroyed object only reads false once the frame ends.
        controller.DoDamage(target.gameObject, 20);
        Engine.Step();
        Assert.True(target);
        controller.DoDamage(target.gameObject, 10);
        Engine.Step();

        Assert.False(target);
        var units = Units();
        // The killed unit is replaced, so the count stays at MaxAmount 3 and the newcomer patrols
        // too.
        Assert.Equal(3, units.Count);
        Assert.All(units, u => Assert.Equal(EnemyState.Patrol, State(u)));
    }

    [Fact]
    public void HitOnOneOfSeveralUnitsOnTheSpawnPointHarmsOnlyThatOne()
    {
        StartScene(SpawnType.AtPoint, Vector3.zero, 3);
        var units = Units();

        // All three units stand on the same spawn point, so this shows damage goes to the given
        // GameObject and not to whatever overlaps it. 30 equals the full HP.
        _container.Resolve<EnemiesController>().DoDamage(units[1].gameObject, 30);
        Engine.Step();

        Assert.True(units[0]);
        Assert.False(units[1]);
        Assert.True(units[2]);
    }

    [Fact]
    public void UnitsOffTheNavMeshAreRemovedAndReplaced()
    {
        // Half of the area lies beyond the ground's edge at x = 10.
        StartScene(SpawnType.InArea, new Vector3(10, 0, 0), 20, new Vector3(2, 0, 2));
        // The count is taken before the first Step. It includes units spawned beyond the edge,
        // which is why it exceeds 20.
        var spawned = _group.childCount;
        Engine.Step();
        var units = Units();

        Assert.True(spawned > 20);
        Assert.Equal(20, units.Count);
        Assert.All(units, u => Assert.True(u.GetComponent<NavMeshAgent>().isOnNavMesh));
    }

    [Fact]
    public void SecondCreateInitialisesTheUnitsItAdds()
    {
        StartScene(SpawnType.AtPoint, Vector3.zero, 2);

        // A second Create adds another MaxAmount (2) units, giving 4, and each new one must also
        // start in Patrol.
        _container.Resolve<EnemiesController>().Create();

        Assert.Equal(4, Units().Count);
        Assert.All(Units(), u => Assert.Equal(EnemyState.Patrol, State(u)));
    }
}
