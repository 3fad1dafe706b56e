// Stand-in for Unity's Standard Assets image effects (UnityStandardAssets.ImageEffects; no renderer here): the base sets up the material, the distortion sets its parameters, nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class ImageEffectBase : MonoBehaviour
    {
        public Shader shader;
        Material m_Material;

        // Image effects are always supported here; only a missing shader disables the effect.
        protected virtual void Start()
        {
            if (shader == null) enabled = false;
        }

        protected Material material
        {
            get
            {
                if (m_Material == null)
                {
                    m_Material = new Material(shader);
                    m_Material.hideFlags = HideFlags.HideAndDontSave;
                }
                return m_Material;
            }
        }

        protected virtual void OnDisable()
        {
            if (m_Material != null) DestroyImmediate(m_Material);
            m_Material = null;
        }
    }

    public static class ImageEffects
    {
        // Sets the twirl/vortex parameters: the angle in radians and (centre, radius) as one vector.
        public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius)
        {
            material.SetFloat("_Angle", angle * Mathf.Deg2Rad);
            material.SetVector("_CenterRadius", new Vector4(center.x, center.y, radius.x, radius.y));
        }
    }
}
