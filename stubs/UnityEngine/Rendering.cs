// Stand-in for Unity's renderers and render settings (no renderer here): stored state only; nothing is drawn.
using System;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
    public enum GraphicsDeviceType { Direct3D11 = 2, Null = 4, OpenGLES2 = 8, OpenGLES3 = 11, Metal = 16, OpenGLCore = 17, Vulkan = 21 }
}

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int lightmapIndex { get; set; } = -1;
        public Vector4 lightmapScaleOffset { get; set; } = new Vector4(1f, 1f, 0f, 0f);
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
        /// <summary>
        /// Always true in this stub; in Unity it is true only while some camera renders the object.
        /// </summary>
        public bool isVisible { get { return true; } }

        /// <summary>
        /// This stub centres the box on the transform and uses its lossy scale as the size; Unity
        /// gives the world-space box of the drawn mesh.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

        Material Shared(int i)
        {
            // An empty list gets one blank material here, so a renderer that has no materials
            // still gives a material; in Unity such a renderer gives null.
            if (m_Materials.Length == 0) m_Materials = new[] { new Material { owner = this } };
            if (m_Materials[i] == null) m_Materials[i] = new Material { owner = this };
            return m_Materials[i];
        }

        // Unity's renderer.material: this renderer's own copy of its shared material, made on first use.
        Material Own(int i)
        {
            Material m = Shared(i);
            if (m.owner != this)
            {
                m = new Material(m) { owner = this };
                m.name = m.name + " (Instance)";
                m_Materials[i] = m;
            }
            return m;
        }

        public Material sharedMaterial
        {
            get { return Shared(0); }
            set { Shared(0); m_Materials[0] = value; }
        }

        public Material material
        {
            get { return Own(0); }
            set { Shared(0); m_Materials[0] = value; }
        }

        public Material[] sharedMaterials
        {
            get { Shared(0); return (Material[])m_Materials.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        public Material[] materials
        {
            get
            {
                Shared(0);
                for (int i = 0; i < m_Materials.Length; i++) Own(i);
                return (Material[])m_Materials.Clone();
            }
            set { sharedMaterials = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Transform rootBone { get; set; }
        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public bool emitting { get; set; } = true;
        /// <summary>
        /// Does nothing here, while Unity's Clear removes every point of the trail.
        /// </summary>
        public void Clear() { }
    }

    public class MeshFilter : Component
    {
        Mesh m_Mesh;

        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }

        public Mesh mesh
        {
            get
            {
                // This stub returns the shared mesh itself, so edits reach every user of it;
                // Unity's mesh duplicates the shared mesh on first access and returns that copy.
                if (m_Mesh == null) m_Mesh = new Mesh { name = name };
                return m_Mesh;
            }
            set { m_Mesh = value; }
        }
    }

    public static class RenderSettings
    {
        static RenderSettings() { Engine.Reset += () => { fog = false; ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f); }; }

        public static bool fog { get; set; }
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
    }

    public static class QualitySettings
    {
        const int DefaultLevel = 2;
        static int level = DefaultLevel;
        static QualitySettings() { Engine.Reset += () => level = DefaultLevel; }

        public static string[] names { get; } = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };

        public static int GetQualityLevel() { return level; }

        public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            level = Math.Max(0, Math.Min(index, names.Length - 1));
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
