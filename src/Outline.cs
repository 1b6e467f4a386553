/*
 * Draws an outline around a mesh by appending two extra materials, a mask and a fill, to its
 * renderer and setting their depth test, colour and width from the chosen mode. Awake first writes
 * averaged normals into UV channel 3 of the shared mesh. OnEnable adds per-renderer copies of both
 * materials. The property setters, OnValidate and OnEnable push the current settings into those
 * copies, and OnDisable restores the renderer's saved material array.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[DisallowMultipleComponent]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(Renderer))]
public class Outline : MonoBehaviour
{
    #region Enum

    /// <summary>
    /// Mode selects the depth-test pair in UpdateMaterialProperties; SilhouetteOnly is the one mode
    /// that also forces the outline width to zero.
    /// </summary>
    public enum Mode {
        OutlineAll,
        OutlineVisible,
        OutlineHidden,
        OutlineAndSilhouette,
        SilhouetteOnly
    }

    #endregion

    #region Fields and Properties

    [SerializeField]
    private Mode outlineMode = Mode.OutlineVisible;

    [SerializeField]
    private Color outlineColor = Color.white;

    /// <summary>
    /// Passed straight to the fill material's _OutlineWidth; the inspector limits it to 0-100.
    /// </summary>
    [SerializeField, Range(0f, 100f)]
    private float outlineWidth = 2f;

    /// <summary>
    /// The renderer's own array from before OnEnable, kept so OnDisable can put it back.
    /// </summary>
    private Material[] materials;

    /// <summary>
    /// Mask and fill hold this renderer's instanced copies of the loaded materials; they stay null
    /// until OnEnable, so UpdateMaterialProperties does nothing before then.
    /// </summary>
    private Material outlineMaskMaterial;

    private Material outlineFillMaterial;

    /// <summary>
    /// Each setter stores the value and reapplies all material properties at once, so runtime
    /// changes show without re-enabling.
    /// </summary>
    public Mode OutlineMode {
        get { return outlineMode; }
        set {
            outlineMode = value;
            UpdateMaterialProperties();
        }
    }

    public Color OutlineColor {
        get { return outlineColor; }
        set {
            outlineColor = value;
            UpdateMaterialProperties();
        }
    }

    public float OutlineWidth {
        get { return outlineWidth; }
        set {
            outlineWidth = value;
            UpdateMaterialProperties();
        }
    }

    #endregion

    #region Callbacks

    void Awake()
    {
        var mesh = GetComponent<MeshFilter>().sharedMesh;
        // Vertices at the same position are grouped so their normals can be averaged; a mesh with
        // hard edges stores one vertex copy per face.
        var groups = mesh.vertices.Select((vertex, index) => new KeyValuePair<Vector3, int>(vertex, index)).GroupBy(pair => pair.Key);

        var normals = new System.Collections.Generic.List<Vector3>(mesh.normals);

        foreach (var group in groups)
        {
            // A position used by a single vertex keeps its own normal.
            if (group.Count() == 1) { continue; }

            // Example: a cube corner with three copies whose normals are (1,0,0), (0,1,0) and
            // (0,0,1) sums to (1,1,1) and normalizes to about (0.577,0.577,0.577), which all three
            // copies then share.
            var smoothNormals = Vector3.zero;

            foreach (var pair in group)
            {
                smoothNormals += mesh.normals[pair.Value];
            }

            smoothNormals.Normalize();

            foreach (var pair in group)
            {
                normals[pair.Value] = smoothNormals;
            }
        }

        // The smoothed normals go into UV channel 3 and mesh.normals stays unchanged; since
        // sharedMesh is written, every object using this mesh sees the new channel.
        mesh.SetUVs(3, normals);
    }

    void OnEnable()
    {
        var renderer = GetComponent<Renderer>();

        // Saved before the two outline materials are appended.
        materials = renderer.sharedMaterials;
        var outlineMaterials = materials.ToList();
        // Mask is added before fill; the indexes Count()-2 and Count()-1 below rely on this order.
        outlineMaterials.Add(Resources.Load<Material>("Materials/OutlineMask"));
        outlineMaterials.Add(Resources.Load<Material>("Materials/OutlineFill"));
        renderer.sharedMaterials = outlineMaterials.ToArray();

        // Reading renderer.materials makes per-renderer copies of the materials and assigns them
        // to the renderer, so the last two entries are this object's own mask and fill and later
        // Set calls affect no other object.
        outlineMaskMaterial = renderer.materials[renderer.materials.Count() - 2];
        outlineFillMaterial = renderer.materials[renderer.materials.Count() - 1];

        UpdateMaterialProperties();
    }

    /// <summary>
    /// The editor calls this when inspector values change; before OnEnable the null guard makes it
    /// a no-op.
    /// </summary>
    void OnValidate()
    {
        UpdateMaterialProperties();
    }

    void OnDisable()
    {
        // The instances made in OnEnable are destroyed before the original array is restored.
        foreach (var material in GetComponent<Renderer>().sharedMaterials) { Destroy(material); }
        GetComponent<Renderer>().sharedMaterials = materials;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Sets the fill colour on every call, then the depth test of both materials and the fill width
    /// by mode.
    /// </summary>
    void UpdateMaterialProperties()
    {
        if (outlineMaskMaterial == null || outlineFillMaterial == null) {
            return;
        }

        outlineFillMaterial.SetColor("_OutlineColor", outlineColor);

        switch (outlineMode)
        {
            case Mode.OutlineAll:
                outlineMaskMaterial.SetFloat("_ZTest", (float)UnityEngine.Rendering.CompareFunction.Always);
                outlineFillMaterial.SetFloat("_ZTest", (float)UnityEngine.Rendering.CompareFunction.Always);
                outlineFillMaterial.SetFloat("_OutlineWidth", outlineWidth);
                break;

            // LessEqual lets fill pixels pass only where nothing nearer is in the depth buffer, so
            // the outline shows on the unoccluded part; OutlineHidden below uses Greater for the
            // reverse.
            case Mode.OutlineVisible:
                outlineMaskMaterial.SetFloat("_ZTest", (float)UnityEngine.Rendering.CompareFunction.Always);
                outlineFillMaterial.SetFloat("_ZTest", (float)UnityEngine.Rendering.CompareFunction.LessEqual);
                outlineFillMaterial.SetFloat("_OutlineWidth", outlineWidth);
                break;

            case Mode.OutlineHidden:
                outlineMaskMaterial.SetFloat("_ZTest", (float)UnityEngine.Rendering.CompareFunction.Always);
                outlineFillMaterial.SetFloat("_ZTest", (float)UnityEngine.Rendering.CompareFunction.Greater);
                outlineFillMaterial.SetFloat("_OutlineWidth", outlineWidth);
                break;

            case Mode.OutlineAndSilhouette:
                outlineMaskMaterial.SetFloat("_ZTest", (float)UnityEngine.Rendering.CompareFunction.LessEqual);
                outlineFillMaterial.SetFloat("_ZTest", (float)UnityEngine.Rendering.CompareFunction.Always);
                outlineFillMaterial.SetFloat("_OutlineWidth", outlineWidth);
                break;

            // Passes width 0 instead of outlineWidth, and the fill's Greater test limits it to
            // occluded parts.
            case Mode.SilhouetteOnly:
                outlineMaskMaterial.SetFloat("_ZTest", (float)UnityEngine.Rendering.CompareFunction.LessEqual);
                outlineFillMaterial.SetFloat("_ZTest", (float)UnityEngine.Rendering.CompareFunction.Greater);
                outlineFillMaterial.SetFloat("_OutlineWidth", 0f);
                break;
        }
    }

    #endregion
}
