// Stand-in for Unity: sprites, renderers, materials, shaders, fonts and the legacy TextMesh, with
// the members the game calls. Nothing is drawn; only the values are kept.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        Sprite() { }

        /// <summary>Host: makes a sprite asset with the given name.</summary>
        public static Sprite Create(string name) { return new Sprite { name = name }; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material m_Material;
        [System.NonSerialized] bool ownsMaterial;

        public Material sharedMaterial
        {
            get { return m_Material; }
            set { m_Material = value; ownsMaterial = false; }
        }

        // The first read makes this renderer its own copy of the shared material, as Unity does.
        public Material material
        {
            get
            {
                if (!ownsMaterial && m_Material != null)
                {
                    m_Material = new Material(m_Material) { name = m_Material.name + " (Instance)" };
                    ownsMaterial = true;
                }
                return m_Material;
            }
            set { m_Material = value; ownsMaterial = true; }
        }
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public string sortingLayerName = "Default";
    }

    public class Material : Object
    {
        [System.NonSerialized] readonly Dictionary<int, float> values = new Dictionary<int, float>();

        public Shader shader;

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (var pair in source.values) values[pair.Key] = pair.Value;
        }

        // Ints are kept as floats.
        public void SetFloat(int nameID, float value) { values[nameID] = value; }
        public void SetInt(string name, int value) { SetFloat(Shader.PropertyToID(name), value); }

        /// <summary>Host: the values set on this material, by property name, as the Inspector lists them.</summary>
        public IEnumerable<KeyValuePair<string, float>> Values
        {
            get { foreach (var pair in values) yield return new KeyValuePair<string, float>(Shader.PropertyName(pair.Key), pair.Value); }
        }
    }

    public sealed class Shader : Object
    {
        internal static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();
        // Ids stay the same for the whole run, as scripts keep them in static fields.
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        Shader() { }

        /// <summary>Host: makes a shader known to Shader.Find (the one already known by that name, if any).</summary>
        public static Shader Add(string name)
        {
            if (!known.TryGetValue(name, out Shader shader)) known[name] = shader = new Shader { name = name };
            return shader;
        }

        internal static Shader CreateHidden(string name) { return new Shader { name = name }; }

        public static Shader Find(string name)
        {
            return name != null && known.TryGetValue(name, out Shader shader) ? shader : null;
        }

        public static int PropertyToID(string name)
        {
            lock (ids)
            {
                if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
                return id;
            }
        }

        internal static string PropertyName(int id)
        {
            lock (ids) foreach (var pair in ids) if (pair.Value == id) return pair.Key;
            return null;
        }
    }

    public class Font : Object
    {
        public Material material;
        public Font() { }
    }

    public enum TextAnchor { MiddleCenter = 4 }

    // Adding one also adds a MeshRenderer to the object (see GameObject.AddComponent).
    public sealed class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
        public TextAnchor anchor;
        public Font font;
    }
}

namespace UnityEngine.Rendering
{
    public enum CompareFunction { NotEqual = 6 }
}
