// Stand-in for the Unity engine's rendering data: Renderer, MeshFilter, Mesh, Material and
// Rendering.CompareFunction. Nothing is drawn; the data is kept as the scripts set it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] _materials = new Material[0];

        public Material[] sharedMaterials
        {
            get => (Material[])_materials.Clone();
            set => _materials = (Material[])value.Clone();
        }

        /// <summary>Copies each material not yet this renderer's own, as the engine does on first access.</summary>
        public Material[] materials
        {
            get
            {
                for (var i = 0; i < _materials.Length; i++)
                    if (_materials[i] != null && _materials[i].owner != this)
                        _materials[i] = new Material(_materials[i]) { owner = this, name = _materials[i].name + " (Instance)" };
                return sharedMaterials;
            }
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public class Mesh : Object
    {
        private Vector3[] _vertices = new Vector3[0], _normals = new Vector3[0];
        private readonly Dictionary<int, List<Vector3>> _uvs = new Dictionary<int, List<Vector3>>();

        public Vector3[] vertices { get => (Vector3[])_vertices.Clone(); set => _vertices = (Vector3[])value.Clone(); }
        public Vector3[] normals { get => (Vector3[])_normals.Clone(); set => _normals = (Vector3[])value.Clone(); }

        public void SetUVs(int channel, List<Vector3> uvs) => _uvs[channel] = uvs.ToList();

        public void GetUVs(int channel, List<Vector3> uvs)
        {
            uvs.Clear();
            if (_uvs.TryGetValue(channel, out var set)) uvs.AddRange(set);
        }
    }

    public class Material : Object
    {
        internal Renderer owner;
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            _floats = new Dictionary<string, float>(source._floats);
            _colors = new Dictionary<string, Color>(source._colors);
        }

        public void SetFloat(string name, float value) => _floats[name] = value;
        public float GetFloat(string name) => _floats.TryGetValue(name, out var value) ? value : 0f;
        public void SetColor(string name, Color value) => _colors[name] = value;
        public Color GetColor(string name) => _colors.TryGetValue(name, out var value) ? value : Color.clear;
    }
}

namespace UnityEngine.Rendering
{
    public enum CompareFunction
    {
        LessEqual = 4,
        Greater = 5,
        Always = 8
    }
}
