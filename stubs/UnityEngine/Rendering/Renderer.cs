// Stand-in for the Unity engine (UnityEngine, UnityEngine.Rendering): renderers and materials that keep the values set on them.
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1 }
    public enum ReflectionProbeUsage { Off = 0, BlendProbes = 1 }
}

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material mat;
        public bool enabled = true;
        public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;
        public ReflectionProbeUsage reflectionProbeUsage = ReflectionProbeUsage.BlendProbes;

        public Material sharedMaterial { get { return mat; } set { mat = value; } }

        // Reading material gives this renderer its own copy of the shared one, made once.
        public Material material
        {
            get
            {
                if (mat == null || mat.owner != this)
                {
                    mat = mat == null ? new Material() : new Material(mat) { name = mat.name + " (Instance)" };
                    mat.owner = this;
                }
                return mat;
            }
            set { mat = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        /// <summary>
        /// Empty, as this stub keeps no trail points, where Unity removes all points of the trail.
        /// </summary>
        public void Clear() { }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];

        public int numPositions
        {
            get { return points.Length; }
            set { System.Array.Resize(ref points, value); }
        }
        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < points.Length && i < positions.Length; i++) points[i] = positions[i];
        }
    }

    public class Material : Object
    {
        internal Renderer owner;
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        public Material() { }
        /// <summary>
        /// Copies only the name, colors and texture offsets and scales, the only properties this
        /// stub keeps; Unity's copy also takes the shader and every other property.
        /// </summary>
        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            offsets = new Dictionary<string, Vector2>(source.offsets);
            scales = new Dictionary<string, Vector2>(source.scales);
        }

        public Vector2 mainTextureOffset
        {
            get { return offsets.TryGetValue("_MainTex", out Vector2 o) ? o : Vector2.zero; }
            set { offsets["_MainTex"] = value; }
        }
        public Vector2 mainTextureScale
        {
            get { return scales.TryGetValue("_MainTex", out Vector2 s) ? s : Vector2.one; }
            set { scales["_MainTex"] = value; }
        }
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
        public Color GetColor(string name) { return colors.TryGetValue(name, out Color c) ? c : default(Color); }
        public void SetColor(string name, Color value) { colors[name] = value; }
    }
}
