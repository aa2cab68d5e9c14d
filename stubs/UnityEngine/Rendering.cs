// Stand-in for Unity's renderers, materials (named properties), shaders, textures, lights, render settings, gizmos and particle systems: plain state, nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField]
        private Material[] m_Materials = Array.Empty<Material>();
        [NonSerialized]
        private bool[] ownCopies = Array.Empty<bool>();   // not copied by Instantiate: a clone shares the materials until it asks for its own

        public bool enabled { get; set; } = true;
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;

        /// <summary>Whether some enabled camera sees the renderer's box (its position and scale) on its layer.</summary>
        public bool isVisible
        {
            get
            {
                if (!enabled || !gameObject.activeInHierarchy) return false;
                var scale = transform.lossyScale;
                var box = new Bounds(transform.position, new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
                return Engine.FindObjects<Camera>(false).Any(c => c.Sees(box, gameObject.layer));
            }
        }

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set => SetSlot(0, value, false);
        }

        public Material[] sharedMaterials => (Material[])m_Materials.Clone();

        /// <summary>This renderer's own copy of its first material, made on first use, as Unity does.</summary>
        public Material material
        {
            get => m_Materials.Length > 0 ? OwnCopy(0) : null;
            set => SetSlot(0, value, true);
        }

        /// <summary>A new array of this renderer's own copies: writing into it changes nothing.</summary>
        public Material[] materials
        {
            get => Enumerable.Range(0, m_Materials.Length).Select(OwnCopy).ToArray();
            set
            {
                m_Materials = (Material[])(value ?? Array.Empty<Material>()).Clone();
                ownCopies = Enumerable.Repeat(true, m_Materials.Length).ToArray();
            }
        }

        private Material OwnCopy(int index)
        {
            if (ownCopies.Length != m_Materials.Length) Array.Resize(ref ownCopies, m_Materials.Length);
            if (!ownCopies[index] && m_Materials[index] != null)
                m_Materials[index] = new Material(m_Materials[index]) { name = m_Materials[index].name + " (Instance)" };
            ownCopies[index] = true;
            return m_Materials[index];
        }

        private void SetSlot(int index, Material value, bool own)
        {
            if (m_Materials.Length <= index) Array.Resize(ref m_Materials, index + 1);
            if (ownCopies.Length != m_Materials.Length) Array.Resize(ref ownCopies, m_Materials.Length);
            m_Materials[index] = value;
            ownCopies[index] = own;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] positions = Array.Empty<Vector3>();

        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, Math.Max(0, value));
        }

        public Vector3 GetPosition(int index) => positions[index];

        public int GetPositions(Vector3[] result)
        {
            var count = Math.Min(result.Length, positions.Length);
            Array.Copy(positions, result, count);
            return count;
        }

        public void SetPositions(Vector3[] values) => Array.Copy(values, positions, Math.Min(values.Length, positions.Length));
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        private static readonly List<string> names = new List<string>();

        public static int PropertyToID(string name)
        {
            if (ids.TryGetValue(name, out var id)) return id;
            ids[name] = names.Count;
            names.Add(name);
            return names.Count - 1;
        }

        internal static string NameOf(int id) => id >= 0 && id < names.Count ? names[id] : "";

        /// <summary>A shader by name, for the host's materials (no shader is compiled).</summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    /// <summary>A material holds named properties; it has a property once it is set (the shader's declarations, as the host builds them).</summary>
    public class Material : Object
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        private readonly HashSet<string> keywords = new HashSet<string>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            properties = new Dictionary<string, object>(source.properties);
            keywords = new HashSet<string>(source.keywords);
        }

        public Shader shader { get; set; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => Get<Texture>("_MainTex"); set => properties["_MainTex"] = value; }

        public bool HasProperty(string name) => properties.ContainsKey(name);

        public void SetFloat(string name, float value) => properties[name] = value;
        public void SetFloat(int nameID, float value) => SetFloat(Shader.NameOf(nameID), value);
        public float GetFloat(string name) => Get<float>(name);
        public float GetFloat(int nameID) => GetFloat(Shader.NameOf(nameID));

        public void SetColor(string name, Color value) => properties[name] = value;
        public Color GetColor(string name) => Get<Color>(name);

        public void EnableKeyword(string keyword) => keywords.Add(keyword);

        private T Get<T>(string name) => properties.TryGetValue(name, out var value) && value is T t ? t : default;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7 }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// Depth and format are ignored and only the size is kept, whereas Unity creates the
        /// texture with both.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
        public Color color { get; set; } = Color.white;
    }

    public class ReflectionProbe : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public static class RenderSettings
    {
        static RenderSettings() => Engine.Resetting += Reset;

        public static Material skybox { get; set; }
        public static Color fogColor { get; set; }
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
        public static Color ambientSkyColor { get; set; }
        public static Color ambientEquatorColor { get; set; }
        public static Color ambientGroundColor { get; set; }

        private static void Reset()
        {
            skybox = null;
            fogColor = ambientSkyColor = ambientEquatorColor = ambientGroundColor = default;
            fogStartDistance = 0f;
            fogEndDistance = 300f;
        }
    }

    /// <summary>Editor drawing: nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true from then on, because nothing here stops the system, while Unity's
        /// reports false once the system is stopped or has finished.
        /// </summary>
        public void Play() => isPlaying = true;
    }
}
