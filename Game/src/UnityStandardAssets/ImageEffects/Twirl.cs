using System;
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    /// <summary>
    /// Camera image effect that, on each rendered image, passes the base material, source,
    /// destination, angle, center and radius to ImageEffects.RenderDistortion.
    /// </summary>
    [ExecuteInEditMode]
    [AddComponentMenu("Image Effects/Displacement/Twirl")]
    public class Twirl : ImageEffectBase
    {
        public Vector2 radius = new Vector2(0.3F, 0.3F);
        /// <summary>
        /// The Inspector limits angle to 0 to 360.
        /// </summary>
        [Range(0, 360)]
        public float angle = 50F;
        public Vector2 center = new Vector2(0.5F, 0.5F);

        // Called by camera to apply image effect
        void OnRenderImage (RenderTexture source, RenderTexture destination)
        {
            ImageEffects.RenderDistortion (material, source, destination, angle, center, radius);
        }
    }
}
