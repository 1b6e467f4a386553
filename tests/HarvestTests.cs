/*
 * Tests of resource harvesting: marking resources, walking to them, picking them up and the
 * marker's look. Scene places the camera, a Marker prefab with an Icon child and an Animator, and
 * a Player whose harvester marks resources between 3 and 12 units away, checking every 0.5 s. It
 * places resources along the z axis at the given distances from the Player at the origin, starts
 * the game installer, and runs 0.2 s so the first check has marked them. Tap aims the camera at a
 * resource and adds a touch at the screen centre. The tests then run time and read markers,
 * animator values and the DoPickup and MovementFinish signals.
 */
using System.Collections.Generic;
using Survival.Components;
using Survival.Controllers;
using Survival.Harvest;
using Survival.Signals;
using Things.Models;
using UnityEngine;
using Xunit;
using Zenject;

public class HarvestTests
{
    private GameObject _player, _camera;
    private DiContainer _container;

    /// <summary>
    /// xUnit makes a new instance for each test, so each test starts from a reset engine.
    /// </summary>
    public HarvestTests() => Engine.Reset();

    /// <summary>The game scene: camera, Player (harvester band 3..12) and resources at the given z.</summary>
    private GameObject[] Scene(params float[] zs)
    {
        _camera = new GameObject("Camera") { tag = "MainCamera" };
        _camera.AddComponent<Camera>();
        _camera.transform.position = new Vector3(0, 4, -4);
        var items = ScriptableObject.CreateInstance<Items>();
        Engine.Set(items, "_items", new[] { new Item { Uid = "wood", Icon = "Wood" } });
        var marker = Engine.Prefab("Marker");
        var icon = new GameObject("Icon");
        icon.AddComponent<SpriteRenderer>();
        icon.transform.parent = marker.transform;
        Engine.Set(marker.AddComponent<ResourceMarker>(), "_icon", icon);
        marker.AddComponent<Animator>();
        _player = new GameObject("Player") { tag = "Player" };
        _player.AddComponent<CharacterController>();
        var harvester = _player.AddComponent<ResourceHarvester>();
        // These fields give a band of 3 to 12 units and a check every 0.5 s. BandEdgesAreExclusive
        // shows that both edges are left unmarked.
        foreach (var (field, value) in new (string, object)[] { ("_resourceTag", "Resource"), ("_minDistanse", 3f), ("_maxDistanse", 12f), ("_frequence", 0.5f), ("_markPrefab", marker) })
            Engine.Set(harvester, field, value);
        var resources = new List<GameObject>();
        foreach (var z in zs)
        {
            var resource = new GameObject("Resource" + z) { tag = "Resource" };
            // The collider's centre sits 0.5 above the resource's position, which is the point Tap
            // aims at.
            resource.AddComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
            resource.AddComponent<PickableComponent>().Uid = "wood";
            resource.transform.position = new Vector3(0, 0, z);
            resources.Add(resource);
        }
        var context = new GameObject("SceneContext").AddComponent<SceneContext>();
        var installer = context.gameObject.AddComponent<GameSceneInstaller>();
        Engine.Set(installer, "_movementController", _player.AddComponent<MovementController>());
        Engine.Set(installer, "_items", items);
        context.Installers.Add(installer);
        Engine.Start();
        _container = context.Container;
        // The 0.2 s run lets the harvester's first check create markers before any test reads
        // them.
        Engine.Run(0.2f);
        return resources.ToArray();
    }

    /// <summary>
    /// A marker is the resource's first child. A resource with no children has none.
    /// </summary>
    private static ResourceMarker Marker(GameObject resource) =>
        resource.transform.childCount > 0 ? resource.transform.GetChild(0).GetComponent<ResourceMarker>() : null;

    private void Tap(GameObject target)
    {
        // A ray from the screen centre runs along the camera's forward, so aiming forward at the
        // collider's centre makes the touch hit this resource.
        _camera.transform.forward = target.transform.position + new Vector3(0, 0.5f, 0) - _camera.transform.position;
        Input.AddTouch(new Vector2(Screen.width / 2f, Screen.height / 2f));
    }

    [Fact]
    public void TapWalksToMarkedResourceAndPicksItUp()
    {
        var resources = Scene(2, 8, 20);
        // At z = 2 the resource is nearer than 3 and at z = 20 farther than 12, so only the one at
        // 8 gets a marker.
        Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(resources, r => Marker(r) != null));
        // The icon's sprite name comes from the item's Icon, looked up by the PickableComponent's
        // Uid "wood".
        Assert.Equal("Wood", Marker(resources[1]).transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
        var picked = new List<PickableComponent>();
        _container.Resolve<DoPickup>().Listen(picked.Add);
        var animator = Marker(resources[1]).GetComponent<Animator>();

        Tap(resources[1]);
        Engine.Run(1);
        Assert.Empty(picked);
        Engine.Run(0.8f);
        // After 1.8 s the Player has stopped at z = 6.5, 1.5 short of the resource at 8. Take is
        // set, and DoPickup has fired once for it.
        Assert.Equal(6.5f, _player.transform.position.z, 3);
        Assert.True(animator.GetBool("Take"));
        Assert.Equal(new[] { resources[1].GetComponent<PickableComponent>() }, picked);
        Engine.Run(1.1f);
        // 1.1 s after the pickup the marker is gone.
        Assert.Null(Marker(resources[1]));
    }

    [Fact]
    public void TapOnResourceWithoutMarkerPicksItUpAndLaterFinishesIgnoreIt()
    {
        // At z = -2 the resource lies 2 units behind the Player, inside the minimum of 3, so it
        // has no marker but can still be tapped.
        var resource = Scene(-2)[0];
        var picked = new List<PickableComponent>();
        _container.Resolve<DoPickup>().Listen(picked.Add);
        Tap(resource);
        Engine.Run(2);
        // A later MovementFinish fired by hand must not pick the resource up a second time, so
        // picked keeps one entry.
        _container.Resolve<MovementFinish>().Fire();
        Engine.Run(1);
        Assert.Equal(new[] { resource.GetComponent<PickableComponent>() }, picked);
    }

    [Fact]
    public void MarkerLightsNeonFacesCameraYawAndScales()
    {
        var resources = Scene(8, 10);
        var marker = Marker(resources[0]);
        var animator = marker.GetComponent<Animator>();
        // CanPickup lights the neon only on the marker of the resource it names. Firing it with
        // another resource or with null turns the neon off.
        _container.Resolve<CanPickup>().Fire(resources[0].GetComponent<PickableComponent>());
        Assert.True(animator.GetBool("Neon"));
        _container.Resolve<CanPickup>().Fire(resources[1].GetComponent<PickableComponent>());
        Assert.False(animator.GetBool("Neon"));
        _container.Resolve<CanPickup>().Fire(null);
        Assert.False(animator.GetBool("Neon"));

        _camera.transform.forward = new Vector3(1, -1, 1);
        // 8 - 34 puts the camera 34 units behind the resource along z, at a height of 4.5.
        _camera.transform.position = new Vector3(0, 4.5f, 8 - 34);
        Engine.Step();
        // The marker copies only the camera's yaw: the forward (1, -1, 1) loses its y and is
        // normalised.
        Assert.Equal(new Vector3(1, 0, 1).normalized, marker.transform.forward);
        // At this camera distance the icon's scale is expected to be 2 on each axis.
        Assert.Equal(Vector3.one * 2, marker.transform.GetChild(0).localScale);
    }

    [Theory]
    [InlineData(3, false)]
    [InlineData(3.01f, true)]
    [InlineData(11.99f, true)]
    [InlineData(12, false)]
    public void BandEdgesAreExclusive(float z, bool marked)
    {
        Assert.Equal(marked, Marker(Scene(z)[0]) != null);
    }

    [Theory]
    [InlineData(6, 1)]
    [InlineData(0, 2)]
    [InlineData(-4, 2)]
    public void MoveChangesMarkerState(float z, int state)
    {
        // The marker is made with the Player at the origin, 8 units away.
        var marker = Marker(Scene(8)[0]);
        _player.transform.position = new Vector3(0, 0, z);
        Engine.Run(0.5f);
        // Player positions z = 6, 0 and -4 are 2, 8 and 12 units from the resource, and give
        // states 1, 2 and 2.
        Assert.Equal(state, marker.GetComponent<Animator>().GetInteger("State"));
    }

    [Fact]
    public void BeyondMaxRemovesMarkerAndMarksAgainOnReturn()
    {
        var resource = Scene(8)[0];
        var marker = Marker(resource);
        // At z = -5 the Player is 13 units away, beyond the maximum of 12. The marker first
        // switches to state 6, and one more second later it has been removed.
        _player.transform.position = new Vector3(0, 0, -5);
        Engine.Run(0.5f);
        Assert.Equal(6, marker.GetComponent<Animator>().GetInteger("State"));
        Engine.Run(1);
        Assert.Null(Marker(resource));
        // Back at the origin, 8 units away, the next check marks the resource again.
        _player.transform.position = Vector3.zero;
        Engine.Run(0.5f);
        Assert.NotNull(Marker(resource));
    }

    [Fact]
    public void TapOnUntaggedObjectDoesNothing()
    {
        var resource = Scene(8)[0];
        // With its tag changed the resource no longer matches the harvester's "Resource" tag, so
        // the tap neither moves the Player nor fires MovementFinish.
        resource.tag = "Untagged";
        var finished = 0;
        _container.Resolve<MovementFinish>().Listen(() => finished++);
        Tap(resource);
        Engine.Run(3);
        Assert.Equal(Vector3.zero, _player.transform.position);
        Assert.Equal(0, finished);
    }
}
