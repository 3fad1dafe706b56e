using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace UnityStandardAssets.ImageEffects
{
    /// <summary>
    /// Camera image effect that, on each rendered image, passes the base material, source,
    /// destination, angle, center and radius to ImageEffects.RenderDistortion.
    /// </summary>
    [ExecuteInEditMode]
    [AddComponentMenu("Image Effects/Displacement/Vortex")]
    public class Vortex : ImageEffectBase
    {
        public Vector2 radius = new Vector2(0.4f, 0.4f);
        /// <summary>
        /// No Range attribute is set, so the Inspector accepts any angle value.
        /// </summary>
        public float angle = 50;
        public Vector2 center = new Vector2(0.5f, 0.5f);

        // Called by camera to apply image effect
        void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            ImageEffects.RenderDistortion(material, source, destination, angle, center, radius);
        }
    }
}
