/*
 * Builds a camera, an item list, a marker prefab and a Player whose `ResourceHarvester` settings
 * are set through `Engine.Set`. It also adds three tagged resources at z 2, 8 and 20. After
 * `Engine.Start` it moves the Player step by step and prints, for each resource, whether a marker
 * child is present and that marker's animator parameters. It then fires `CanPickup` directly,
 * steps single frames to show how the marker turns and scales with the camera, and finally
 * releases the mouse over the tree to watch the walk and the pickup through the signal listeners.
 */
using System;
using Survival.Controllers;
using Survival.Components;
using Survival.Harvest;
using Survival.Signals;
using Things.Models;
using UnityEngine;
using Zenject;

/// <summary>
/// The Player's ResourceHarvester marks the resources in its band, a tap walks the
/// Player to one and picks it up; the marker faces the camera, scales and lights its neon.
/// </summary>
public static class HarvestExample
{
    public static void Run()
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        // The camera sits at (0,4,-4) and keeps its default forward of +z until it is turned
        // later.
        camera.transform.position = new Vector3(0, 4, -4);

        var items = ScriptableObject.CreateInstance<Items>();
        Engine.Set(items, "_items", new[]
        {
            new Item { Uid = "wood", Icon = "Wood", StackSize = 20 },
            new Item { Uid = "stone", Icon = "Stone", StackSize = 10 },
        });

        var marker = Engine.Prefab("Marker");
        marker.AddComponent<ResourceMarker>();
        marker.AddComponent<Animator>();
        var body = new GameObject("Body");
        body.transform.parent = marker.transform;
        var icon = new GameObject("Icon");
        icon.AddComponent<SpriteRenderer>();
        // Icon comes first so that it is Body's child 0; `Report` reaches the sprite through
        // GetChild(0).GetChild(0).
        foreach (var part in new[] { icon, new GameObject("Neon"), new GameObject("Hand") })
        {
            part.transform.parent = body.transform;
            // The field names follow from the object names: "_icon", "_neon" and "_hand".
            Engine.Set(marker.GetComponent<ResourceMarker>(), "_" + part.name.ToLower(), part);
        }

        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<CharacterController>();
        var movement = player.AddComponent<MovementController>();
        var harvester = player.AddComponent<ResourceHarvester>();
        Engine.Set(harvester, "_resourceTag", "Resource");
        Engine.Set(harvester, "_minDistanse", 3f);
        // The Player starts at the origin, so the resources lie 2, 8 and 20 away, and only the
        // tree is inside the 3 to 12 band.
        Engine.Set(harvester, "_maxDistanse", 12f);
        // Each `Engine.Run` below lasts at least 0.5 s, which matches this value.
        Engine.Set(harvester, "_frequence", 0.5f);
        Engine.Set(harvester, "_markPrefab", marker);

        GameObject Resource(string name, string uid, float z)
        {
            var resource = new GameObject(name) { tag = "Resource" };
            // Lifting the centre by 0.5 makes the unit box span y 0 to 1 over the resource's
            // position.
            resource.AddComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
            resource.AddComponent<PickableComponent>().Uid = uid;
            resource.transform.position = new Vector3(0, 0, z);
            return resource;
        }
        var resources = new[] { Resource("Stone (near)", "stone", 2), Resource("Tree (in band)", "wood", 8), Resource("Stone (far)", "stone", 20) };

        var context = new GameObject("SceneContext").AddComponent<SceneContext>();
        var installer = context.gameObject.AddComponent<GameSceneInstaller>();
        // The installer is given the Player's `MovementController` and the item list before it
        // joins the context.
        Engine.Set(installer, "_movementController", movement);
        Engine.Set(installer, "_items", items);
        context.Installers.Add(installer);

        Engine.Start();
        var container = context.Container;
        container.Resolve<DoPickup>().Listen(p => Console.WriteLine($"DoPickup: {p.name} ({p.Uid})"));
        container.Resolve<MovementFinish>().Listen(() => Console.WriteLine($"MovementFinish: Player at {player.transform.position}"));
        var tree = resources[1];

        ResourceMarker Marker(GameObject resource) =>
            resource.transform.childCount > 0 ? resource.transform.GetChild(0).GetComponent<ResourceMarker>() : null;

        void Report(string when)
        {
            Console.WriteLine($"{when} (Player at {player.transform.position}):");
            foreach (var resource in resources)
            {
                var mark = Marker(resource);
                var distance = Vector3.Distance(player.transform.position, resource.transform.position);
                if (mark == null) Console.WriteLine($"  {resource.name}, {distance:F1} away: no marker");
                else
                {
                    var animator = mark.GetComponent<Animator>();
                    // `sprite?.name` prints empty when no sprite has been assigned to the Icon.
                    var sprite = mark.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite;
                    Console.WriteLine($"  {resource.name}, {distance:F1} away: marker with icon {sprite?.name}, State {animator.GetInteger("State")}, " +
                                      $"Neon {animator.GetBool("Neon")}, Take {animator.GetBool("Take")}");
                }
            }
        }

        Engine.Run(0.5f);
        Report("Start");
        // At z 6 the distances become 4 to the near stone, 2 to the tree and 14 to the far stone,
        // so only the near stone is in the band.
        player.transform.position = new Vector3(0, 0, 6);
        Engine.Run(0.5f);
        Report("The Player walks close to the tree");
        // At z 1 the distances are 1, 7 and 19, so the tree is back in the band.
        player.transform.position = new Vector3(0, 0, 1);
        Engine.Run(0.5f);
        Report("The Player walks back");
        // At z -5 the distances are 7, 13 and 25, so the tree lies beyond the maximum of 12.
        player.transform.position = new Vector3(0, 0, -5);
        Engine.Run(0.5f);
        Report("The Player walks beyond the maximum");
        // The extra second shows whether a marker remains after its resource has left the band.
        Engine.Run(1f);
        Report("One second later");
        player.transform.position = Vector3.zero;
        Engine.Run(0.5f);
        Report("The Player comes back");

        var pickable = tree.GetComponent<PickableComponent>();
        container.Resolve<CanPickup>().Fire(pickable);
        Report("CanPickup(tree)");
        container.Resolve<CanPickup>().Fire(resources[0].GetComponent<PickableComponent>());
        Report("CanPickup(near stone)");

        var mark = Marker(tree);
        // A single step lets the marker react to the camera before its forward and body scale are
        // printed.
        Engine.Step();
        Console.WriteLine($"Camera looks along {camera.transform.forward}: marker forward {mark.transform.forward}, body scale {mark.transform.GetChild(0).localScale}");
        camera.transform.forward = new Vector3(1, -0.5f, 1);
        camera.transform.position = new Vector3(-6, 4, -10);
        Engine.Step();
        Console.WriteLine($"Camera looks along {camera.transform.forward} from farther: marker forward {mark.transform.forward}, body scale {mark.transform.GetChild(0).localScale}");

        camera.transform.position = new Vector3(0, 4, -4);
        // The camera is aimed at the tree's collider centre (0,0.5,8), so a ray through the screen
        // centre meets the tree.
        camera.transform.forward = tree.transform.position + new Vector3(0, 0.5f, 0) - camera.transform.position;
        Console.WriteLine("Mouse click on the tree at the screen's centre");
        // Button 0 is released at the exact screen centre, which lies on the line just aimed at
        // the tree.
        Input.ReleaseMouseButton(0, new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
        Engine.Run(0.5f);
        Report("Walking");
        Engine.Run(1f);
        Report("Arrived");
        Engine.Run(1.5f);
        Report("1.5 seconds later");
    }
}
