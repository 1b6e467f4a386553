/*
 * Builds a camera and three cube-meshed objects that each carry `Thing`, then outlines them in
 * turn with one `Outliner`, and `Report` prints each object's `Outline` component and materials.
 * It then casts from the screen centre with `Caster`, both before and after the camera is turned
 * away. It also fills a `WeaponModels` asset to show `GetAll`, `Get`, `Clone`, and the
 * `InvalidOperationException` thrown for an unknown uid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Survival;
using Survival.Helpers;
using Survival.Weapon.Models;
using UnityEngine;

/// <summary>
/// Outliner outlines an interactible's mesh and clears the previous one, Caster finds
/// what is at the screen centre, and the weapon data asset gives its models.
/// </summary>
public static class OutlineExample
{
    /// <summary>A scene script whose subject is its own object (what a game's chest or barrel would be).</summary>
    private class Thing : MonoBehaviour, IInteractible
    {
        public GameObject Subject => gameObject;
    }

    public static void Run()
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        // The camera at (0,1,-5) looks along +z at the same height as the chest at (0,1,0).
        camera.transform.position = new Vector3(0, 1, -5);
        var cube = Cube();
        var chest = Make("Chest", new Vector3(0, 1, 0), cube);
        var barrel = Make("Barrel", new Vector3(3, 1, 0), cube);
        var zombie = Make("Zombie", new Vector3(-3, 1, 0), cube);
        zombie.tag = "Enemy";
        Engine.Start();

        var outliner = new Outliner(new Color(1, 0.8f, 0), 4f);
        outliner.SetOutline(chest.GetComponent<Thing>());
        Report(chest);
        var uvs = new List<Vector3>();
        cube.GetUVs(3, uvs);
        // The first vertex belongs to the +x face: corner (0.5,-0.5,-0.5) with normal (1,0,0).
        Console.WriteLine($"Corner {cube.vertices[0]}: normal {cube.normals[0]}, UV channel 3 {uvs[0]}");
        outliner.SetOutline(barrel.GetComponent<Thing>());
        Report(chest);
        Report(barrel);
        outliner.SetOutline(zombie.GetComponent<Thing>());
        Report(barrel);
        Report(zombie);

        var caster = new Caster();
        var mask = LayerMask.GetMask("Default");
        Console.WriteLine("Cast from the screen centre hits: " + (caster.Cast<Thing>(10, mask)?.name ?? "null"));
        // Turned to -z, the 10-unit cast points away from all three objects.
        camera.transform.forward = new Vector3(0, 0, -1);
        Console.WriteLine("Cast after turning the camera away: " + (caster.Cast<Thing>(10, mask)?.name ?? "null"));

        var models = ScriptableObject.CreateInstance<WeaponModels>();
        Engine.Set(models, "_weapons", new[]
        {
            new WeaponModel { Uid = "axe", Icon = "icon_axe", Type = WeaponModel.EType.Melee, Range = 1.5f, Rare = 1, Durability = 100, MinDamage = 5, MaxDamage = 9 },
            new WeaponModel { Uid = "bow", Icon = "icon_bow", Type = WeaponModel.EType.Range, Range = 20, Rare = 2, Durability = 60, MinDamage = 3, MaxDamage = 12 }
        });
        Console.WriteLine("Weapons: " + string.Join(", ", models.GetAll().Select(w => $"{w.Uid} ({w.Type}, {w.MinDamage}-{w.MaxDamage})")));
        var bow = models.Get("bow");
        // `ReferenceEquals` shows whether `Clone` returned a new object or the same one.
        var clone = bow.Clone();
        Console.WriteLine($"Get(\"bow\"): range {bow.Range}; clone: uid {clone.Uid}, range {clone.Range}, same object {ReferenceEquals(clone, bow)}");
        try
        {
            // The asset has no "sword" uid, and the resulting exception is caught and printed.
            models.Get("sword");
        }
        catch (InvalidOperationException e)
        {
            Console.WriteLine("Get(\"sword\") fails: " + e.Message);
        }
    }

    private static GameObject Make(string name, Vector3 position, Mesh mesh)
    {
        var thing = new GameObject(name);
        thing.AddComponent<Thing>();
        thing.AddComponent<BoxCollider>();
        thing.transform.position = position;
        var child = new GameObject(name + "Mesh");
        child.transform.parent = thing.transform;
        child.AddComponent<MeshFilter>().sharedMesh = mesh;
        // Each mesh starts with the single "Wood" material; `Report` reads the last material as
        // the fill and the second to last as the mask.
        child.AddComponent<Renderer>().sharedMaterials = new[] { new Material { name = "Wood" } };
        return thing;
    }

    /// <summary>A unit cube: four vertices per face, so each corner is stored three times.</summary>
    private static Mesh Cube()
    {
        var half = new[] { -0.5f, 0.5f };
        // Eight corners are built, ordered by x, then y, then z.
        var corners = (from x in half from y in half from z in half select new Vector3(x, y, z)).ToList();
        var faces = new[] { new Vector3(1, 0, 0), new Vector3(-1, 0, 0), Vector3.up, Vector3.down, Vector3.forward, new Vector3(0, 0, -1) };
        // Each face keeps the 4 corners whose dot with its normal is positive, giving 24 vertex
        // and normal pairs and no triangles.
        var pairs = faces.SelectMany(n => corners.Where(c => Vector3.Dot(c, n) > 0).Select(c => (c, n))).ToList();
        return new Mesh { vertices = pairs.Select(p => p.c).ToArray(), normals = pairs.Select(p => p.n).ToArray() };
    }

    private static void Report(GameObject thing)
    {
        var mesh = thing.transform.GetChild(0).gameObject;
        var outline = mesh.GetComponent<Outline>();
        // Unity's object test treats a missing `Outline` as false.
        if (!outline)
        {
            Console.WriteLine($"{mesh.name}: no outline");
            return;
        }
        var materials = mesh.GetComponent<Renderer>().sharedMaterials;
        var fill = materials.Last();
        Console.WriteLine($"{mesh.name}: outline {outline.OutlineMode}, materials [{string.Join(", ", materials.Select(m => m.name))}], " +
            $"color {fill.GetColor("_OutlineColor")}, width {fill.GetFloat("_OutlineWidth")}, ZTest mask {ZTest(materials[^2])} fill {ZTest(fill)}");
    }

    private static UnityEngine.Rendering.CompareFunction ZTest(Material material)
    {
        // "_ZTest" is stored as a float, so it goes through int before the cast to
        // `CompareFunction`.
        return (UnityEngine.Rendering.CompareFunction)(int)material.GetFloat("_ZTest");
    }
}
