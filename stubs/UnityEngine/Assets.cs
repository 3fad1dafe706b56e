// Stand-in for Unity's asset classes (no Unity here): blank placeholder assets holding their stored state; text assets hold real text, curves evaluate; an asset bundle (AssetBundle.LoadFromFile) is a folder of prefab data at the path it names.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            var o = (ScriptableObject)Activator.CreateInstance(type, true);
            o.name = type.Name;
            return o;
        }

        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
    }

    public class TextAsset : Object
    {
        readonly string m_Text;

        public TextAsset() : this("") { }

        public TextAsset(string text) { m_Text = text ?? ""; }

        public string text { get { return m_Text; } }

        public byte[] bytes { get { return Encoding.UTF8.GetBytes(m_Text); } }

        public override string ToString() { return m_Text; }
    }

    public class Sprite : Object { }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 64;
        public virtual int height { get; set; } = 64;
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class RenderTexture : Texture
    {
        public int depth { get; set; }
        public RenderTexture() { }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            Shader s;
            // Any name gives a shader, made once per name and reused after that; Unity returns
            // null for a shader it cannot find.
            if (!found.TryGetValue(name, out s) || s == null) found[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        // The renderer whose own copy this is (Renderer.material makes one per renderer, as Unity does).
        internal Renderer owner;

        public Material() { }

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (KeyValuePair<string, object> p in source.values) values[p.Key] = p.Value;
        }

        public Shader shader { get; set; }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return Get("_MainTex_ST_Offset", Vector2.zero); } set { values["_MainTex_ST_Offset"] = value; } }
        public Vector2 mainTextureScale { get { return Get("_MainTex_ST_Scale", Vector2.one); } set { values["_MainTex_ST_Scale"] = value; } }

        T Get<T>(string key, T def)
        {
            object v;
            return values.TryGetValue(key, out v) && v is T ? (T)v : def;
        }

        public bool HasProperty(string name) { return values.ContainsKey(name); }
        public void SetFloat(string name, float value) { values[name] = value; }
        public float GetFloat(string name) { return Get(name, 0f); }
        public void SetInt(string name, int value) { values[name] = (float)value; }
        public int GetInt(string name) { return (int)Get(name, 0f); }
        public void SetColor(string name, Color value) { values[name] = value; }
        public Color GetColor(string name) { return Get(name, Color.white); }
        public void SetVector(string name, Vector4 value) { values[name] = value; }
        public Vector4 GetVector(string name) { return Get(name, new Vector4(0f, 0f, 0f, 0f)); }
        public void SetTexture(string name, Texture value) { values[name] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(name, null); }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Bounds bounds { get; set; }

        /// <summary>
        /// Normals are left as they are; Unity computes them from the triangles and vertices.
        /// </summary>
        public void RecalculateNormals() { }

        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = new Bounds(); return; }
            var b = new Bounds(vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices) b.Encapsulate(v);
            bounds = b;
        }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }

        public Keyframe(float time, float value) : this() { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        Keyframe[] m_Keys = new Keyframe[0];

        public AnimationCurve() { }

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get { return (Keyframe[])m_Keys.Clone(); }
            set
            {
                m_Keys = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
                Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
            }
        }

        public int length { get { return m_Keys.Length; } }

        public Keyframe this[int index] { get { return m_Keys[index]; } }

        /// <summary>
        /// Between keys the value is interpolated linearly and the tangents are ignored, whereas
        /// Unity evaluates a Hermite curve from each key's in and out tangents; for example, keys
        /// (0, 0) and (2, 10) give 2.5 at time 0.5.
        /// </summary>
        public float Evaluate(float time)
        {
            int n = m_Keys.Length;
            if (n == 0) return 0f;
            if (time <= m_Keys[0].time) return m_Keys[0].value;
            if (time >= m_Keys[n - 1].time) return m_Keys[n - 1].value;
            int i = 1;
            while (m_Keys[i].time < time) i++;
            Keyframe a = m_Keys[i - 1], b = m_Keys[i];
            float span = b.time - a.time;
            return span <= 0f ? b.value : a.value + (b.value - a.value) * (time - a.time) / span;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }
    }

    // No asset bundles ship here: a bundle is a folder of prefab data (<asset>.prefab.json) at the path LoadFromFile names; a missing one
    // loads as null, as a missing bundle file does in Unity. An asset the folder does not hold is missing art: a blank prefab.
    public class AssetBundle : Object
    {
        string folder;
        readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static AssetBundle LoadFromFile(string path)
        {
            return System.IO.Directory.Exists(path) ? new AssetBundle { name = System.IO.Path.GetFileName(path), folder = path } : null;
        }

        public T LoadAsset<T>(string assetName) where T : Object { return LoadAsset(assetName) as T; }

        public Object LoadAsset(string assetName)
        {
            Object found;
            if (!loaded.TryGetValue(assetName, out found) || found == null)
            {
                string file = System.IO.Path.Combine(folder, assetName + ".prefab.json");
                found = System.IO.File.Exists(file) ? Loader.BuildPrefab(file) : Loader.BlankPrefab(System.IO.Path.GetFileName(assetName));
                loaded[assetName] = found;
            }
            return found;
        }

        /// <summary>
        /// Nothing is freed here, and assets already loaded stay cached in the bundle; Unity
        /// releases the bundle, and with true also destroys the objects loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
