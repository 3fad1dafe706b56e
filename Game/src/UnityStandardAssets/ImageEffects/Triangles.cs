/*
 * Builds and caches meshes for a totalWidth by totalHeight grid, with one triangle per cell, split
 * across as many meshes as needed. GetMeshes returns the static cache while it is complete and the
 * cell count is unchanged; otherwise it rebuilds the cache, filling each chunk through GetMesh.
 * Cleanup destroys every cached mesh and clears the array.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects {
    class Triangles
    {
        /// <summary>
        /// Cell count that the cached meshes were built for, compared against width*height to
        /// decide whether to reuse them.
        /// </summary>
        static int currentTris = 0;
        static Mesh[] meshes = null;
        static bool HasMeshes ()
        {
            if (meshes == null)
                return false;
            for (int i = 0; i < meshes.Length; i++)
            {
                if (null == meshes[i]){
                    return false;                
                }
            }
            return true;
        }
        static void Cleanup ()
        {
            if (meshes == null)
                return;
            for (int i = 0; i < meshes.Length; i++)
            {
                if (null != meshes[i]){
                    Object.DestroyImmediate(meshes[i]);
                    meshes[i] = null;
                }
            }
            meshes = null;
        }
        static Mesh[] GetMeshes (int totalWidth, int totalHeight)
        {
            if (HasMeshes() && currentTris == (totalWidth*totalHeight))
                return meshes;
            // 21666 triangles per mesh means 64998 vertices, keeping each mesh below 65000. A
            // 200x150 grid has 30000 triangles, which gives ceil(30000/21666)=2 meshes of 21666
            // and 8334 triangles. With zero cells, meshCount is 0 and the empty array is cached.
            int maxTrisPerMesh = 65000 / 3;
            int totalTriCount = totalWidth * totalHeight;
            currentTris = totalTriCount;
            int meshCount = Mathf.CeilToInt(1.0f*totalTriCount / (1.0f*maxTrisPerMesh));
            meshes = new Mesh[meshCount];
            int tris = 0;
            int i = 0;
            for (tris = 0; tris < totalTriCount; )
            {
                // The last chunk is clamped to the remaining count, while tris still advances by a
                // full chunk, which ends the loop.
                int meshTriCount = Mathf.FloorToInt(Mathf.Clamp(totalTriCount - tris,0,maxTrisPerMesh));
                meshes[i] = GetMesh(meshTriCount,tris,totalWidth,totalHeight);
                ++i;            
                tris += maxTrisPerMesh;
            }
            return meshes;
        }
        static Mesh GetMesh (int triCount, int triOffset, int totalWidth, int totalHeight)
        {
            Mesh mesh = new Mesh();
            mesh.hideFlags = HideFlags.DontSave;
            Vector3[] vertices = new Vector3[triCount*3];
            Vector2[] uvs = new Vector2[triCount*3];
            Vector2[] uv2s = new Vector2[triCount*3];
            int[] tris = new int[triCount*3];
            for (int i = 0; i < triCount; i++)
            {
                int i3 = i * 3;
                int i31 = i*3+1;
                int i32 = i*3+2;
                int triIndex = triOffset + i; 
                // Cell coordinates come from the global triangle index, so each chunk continues
                // the grid. With width 4 and height 2, index 5 gives x 0.25, y 0.5 and position
                // (-0.5, 0, 1).
                float x = Mathf.Floor(triIndex%totalWidth) / totalWidth;
                float y = Mathf.Floor(triIndex/totalWidth) / totalHeight;
                Vector3 pos = new Vector3(x*2.0f-1, y*2.0f-1, 1.0f);
                vertices[i3] = pos;
                vertices[i31] = pos;
                vertices[i32] = pos;
                // All three vertices share one position, and only uv tells the corners apart,
                // while uv2 repeats the cell position.
                uvs[i3] = new Vector2(0.0f, 0.0f);            
                uvs[i31] = new Vector2(1.0f, 0.0f);            
                uvs[i32] = new Vector2(0.0f, 1.0f);
                uv2s[i3] = new Vector2(x, y);            
                uv2s[i31] = new Vector2(x, y);            
                uv2s[i32] = new Vector2(x, y);
                tris[i3] = i3;
                tris[i31] = i31;
                tris[i32] = i32;            
            }
            mesh.vertices = vertices;
            mesh.triangles = tris;
            mesh.uv = uvs;
            mesh.uv2 = uv2s;
            return mesh;
        }
    }
}
