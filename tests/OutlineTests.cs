/*
 * Checks the outline highlighting, the centre-of-screen casts and the weapon model lookup. The
 * constructor creates a main camera at the origin facing +z. Make builds a unit box collider whose
 * child carries a cube mesh and one "Wood" material. Tests build things before Engine.Start, then
 * drive an Outliner, an Outline component or a Caster and inspect the renderer's shared materials.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Survival;
using Survival.Helpers;
using Survival.Weapon.Models;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

public class OutlineTests
{
    /// <summary>
    /// IInteractible whose Subject is its own game object, so the outliner works on the thing
    /// itself.
    /// </summary>
    private class Thing : MonoBehaviour, IInteractible
    {
        public GameObject Subject => gameObject;
    }

    public OutlineTests()
    {
        Engine.Reset();
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
    }

    private static Thing Make(Vector3 position)
    {
        var half = new[] { -0.5f, 0.5f };
        // The eight cube corners, each coordinate being -0.5 or 0.5.
        var corners = (from x in half from y in half from z in half select new Vector3(x, y, z)).ToList();
        var faces = new[] { new Vector3(1, 0, 0), new Vector3(-1, 0, 0), Vector3.up, Vector3.down, Vector3.forward, new Vector3(0, 0, -1) };
        // A corner belongs to a face when its dot with the face normal is positive, which gives
        // four corners per face and 24 (corner, normal) pairs; each corner repeats once for each
        // of its three faces.
        var pairs = faces.SelectMany(n => corners.Where(c => Vector3.Dot(c, n) > 0).Select(c => (c, n))).ToList();
        var thing = new GameObject("Thing");
        thing.transform.position = position;
        thing.AddComponent<BoxCollider>();
        var child = new GameObject("Mesh");
        child.transform.parent = thing.transform;
        child.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = pairs.Select(p => p.c).ToArray(), normals = pairs.Select(p => p.n).ToArray() };
        child.AddComponent<Renderer>().sharedMaterials = new[] { new Material { name = "Wood" } };
        return thing.AddComponent<Thing>();
    }

    /// <summary>
    /// Materials of the child renderer, which the outline extends and restores.
    /// </summary>
    private static Material[] Materials(Component thing) => thing.transform.GetChild(0).GetComponent<Renderer>().sharedMaterials;

    [Fact]
    public void SetOutline_OutlinesTheSubjectAndClearsThePrevious()
    {
        var (first, second) = (Make(Vector3.zero), Make(new Vector3(3, 0, 0)));
        Engine.Start();
        var outliner = new Outliner(Color.white, 4f);

        outliner.SetOutline(first);
        var mesh = first.transform.GetChild(0).GetComponent<MeshFilter>().sharedMesh;
        var uvs = new List<Vector3>();
        mesh.GetUVs(3, uvs);
        // UV channel 3 must hold each vertex position normalized, so corner (0.5, 0.5, 0.5)
        // becomes roughly (0.577, 0.577, 0.577).
        Assert.Equal(mesh.vertices.Select(v => v.normalized), uvs);
        // Outlining instances the materials, hence the " (Instance)" names, and appends a mask and
        // a fill after the original.
        Assert.Equal(new[] { "Wood (Instance)", "OutlineMask (Instance)", "OutlineFill (Instance)" }, Materials(first).Select(m => m.name));
        var fill = Materials(first)[2];
        Assert.Equal(Color.white, fill.GetColor("_OutlineColor"));
        Assert.Equal(4f, fill.GetFloat("_OutlineWidth"));

        outliner.SetOutline(second);
        // fill still refers to the first thing's material, so this shows the earlier outline is
        // cleared to clear color and zero width rather than left on.
        Assert.Equal(Color.clear, fill.GetColor("_OutlineColor"));
        Assert.Equal(0f, fill.GetFloat("_OutlineWidth"));
        Assert.Equal(4f, Materials(second)[2].GetFloat("_OutlineWidth"));
    }

    [Fact]
    public void SetOutline_OnAnEnemy_ClearsAndOutlinesNothing()
    {
        var (thing, enemy) = (Make(Vector3.zero), Make(new Vector3(3, 0, 0)));
        // Tagged "Enemy", so setting it clears the current outline and adds none.
        enemy.tag = "Enemy";
        Engine.Start();
        var outliner = new Outliner(Color.white, 4f);
        outliner.SetOutline(thing);

        outliner.SetOutline(enemy);

        Assert.Equal(0f, Materials(thing)[2].GetFloat("_OutlineWidth"));
        Assert.Null(enemy.transform.GetChild(0).GetComponent<Outline>());
    }

    [Theory]
    [InlineData(Outline.Mode.OutlineAll, CompareFunction.Always, CompareFunction.Always, 2f)]
    [InlineData(Outline.Mode.OutlineVisible, CompareFunction.Always, CompareFunction.LessEqual, 2f)]
    [InlineData(Outline.Mode.OutlineHidden, CompareFunction.Always, CompareFunction.Greater, 2f)]
    [InlineData(Outline.Mode.OutlineAndSilhouette, CompareFunction.LessEqual, CompareFunction.Always, 2f)]
    [InlineData(Outline.Mode.SilhouetteOnly, CompareFunction.LessEqual, CompareFunction.Greater, 0f)]
    public void OutlineMode_SetsZTestAndWidth(Outline.Mode mode, CompareFunction mask, CompareFunction fill, float width)
    {
        var thing = Make(Vector3.zero);
        Engine.Start();
        var outline = thing.transform.GetChild(0).gameObject.AddComponent<Outline>();

        outline.OutlineMode = mode;

        var materials = Materials(thing);
        // ZTest is stored as the float value of the CompareFunction.
        Assert.Equal((float)mask, materials[1].GetFloat("_ZTest"));
        Assert.Equal((float)fill, materials[2].GetFloat("_ZTest"));
        Assert.Equal(width, materials[2].GetFloat("_OutlineWidth"));
    }

    [Fact]
    public void DisablingOutline_RestoresTheRenderersMaterials()
    {
        var thing = Make(Vector3.zero);
        var wood = Materials(thing)[0];
        Engine.Start();
        var outline = thing.transform.GetChild(0).gameObject.AddComponent<Outline>();

        outline.enabled = false;

        // Disabling drops both outline materials and leaves only the original wood instance.
        Assert.Equal(new[] { wood }, Materials(thing));
    }

    [Fact]
    public void Cast_ReturnsTheComponentAtTheScreenCentre_OrNullOnAMiss()
    {
        var thing = Make(new Vector3(0, 0, 3));
        Engine.Start();
        var caster = new Caster();

        // ~0 selects every layer; the thing three units ahead lies on the 10-unit ray until the
        // camera turns to +x.
        Assert.Same(thing, caster.Cast<Thing>(10, ~0));
        Camera.main.transform.forward = new Vector3(1, 0, 0);
        Assert.Null(caster.Cast<Thing>(10, ~0));
    }

    [Theory]
    [InlineData(3f, true)]
    [InlineData(8f, false)]
    public void SphereCast_ReachesAnOffCentreTargetOnlyWithinHalfTheDistance(float depth, bool hit)
    {
        // At x = 0.8 the box spans 0.3 to 1.3, so the centre ray misses it; the sphere cast with
        // range 10 reaches it at depth 3 but not at depth 8.
        var thing = Make(new Vector3(0.8f, 0, depth));
        Engine.Start();
        var caster = new Caster();

        Assert.Null(caster.Cast<Thing>(10, ~0));
        Assert.Equal(hit ? thing : null, caster.SphereCast<Thing>(10, ~0));
    }

    [Fact]
    public void WeaponModels_GetGetAllAndClone()
    {
        // Every field is set so that the equivalence check on the clone compares real values.
        var axe = new WeaponModel { Uid = "axe", Icon = "axe_icon", Type = WeaponModel.EType.Melee, Range = 1.5f, Rare = 1, Durability = 90, MinDamage = 2, MaxDamage = 5 };
        var models = ScriptableObject.CreateInstance<WeaponModels>();
        Engine.Set(models, "_weapons", new[] { axe, new WeaponModel { Uid = "bow" } });

        Assert.Equal(new[] { "axe", "bow" }, models.GetAll().Select(w => w.Uid));
        Assert.Same(axe, models.Get("axe"));
        var clone = axe.Clone();
        Assert.NotSame(axe, clone);
        Assert.Equivalent(axe, clone, true);
        // An unknown id throws rather than returning null.
        Assert.Throws<InvalidOperationException>(() => models.Get("sword"));
    }
}
