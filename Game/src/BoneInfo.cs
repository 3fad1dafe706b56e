/*
 * Merges every other skinned mesh under a root into one SkinnedMeshRenderer on a child named
 * CombineMesh, which is created on the first call and reused later. Each call rebuilds geometry
 * from scratch, collects bones without duplicates and materials in order, disables the sources,
 * and roots the result at the Pelvis bone.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 怪物骨骼（按Bone的顺序）与蒙皮网格合并
/// </summary>
public class BoneInfo : MonoBehaviour
{
    //下标为Bone枚举值：Pelvis到Head
    public Transform[] bones;

    private SkinnedMeshRenderer combineRenderer;

    /// <summary>
    /// 把root下的蒙皮网格合并成一个渲染器，原渲染器关闭；部位被销毁后再次调用会按剩下的部位重新合并
    /// </summary>
    public void CombineMesh(Transform root)
    {
        if (combineRenderer == null)
        {
            GameObject combineObj = new GameObject("CombineMesh");
            combineObj.transform.SetParent(root, false);
            combineRenderer = combineObj.AddComponent<SkinnedMeshRenderer>();
        }

        List<Vector3> vertices = new List<Vector3>();
        List<Vector3> normals = new List<Vector3>();
        List<Vector2> uv = new List<Vector2>();
        List<int> triangles = new List<int>();
        List<Transform> combineBones = new List<Transform>();
        List<Material> materials = new List<Material>();

        SkinnedMeshRenderer[] renderers = root.GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            // The merged renderer is itself a child of root, so it is skipped to keep its own mesh
            // from being fed back in.
            if (renderers[i] == combineRenderer)
                continue;
            // 没有网格的渲染器不增加顶点
            Mesh mesh = renderers[i].sharedMesh;
            if (mesh != null)
            {
                // Triangle indices are per mesh, so each one is shifted by the vertices already
                // added. For example, after a 300-vertex mesh, index 5 of the next mesh becomes
                // 305.
                int offset = vertices.Count;
                vertices.AddRange(mesh.vertices);
                normals.AddRange(mesh.normals);
                uv.AddRange(mesh.uv);
                for (int j = 0; j < mesh.triangles.Length; j++)
                {
                    triangles.Add(mesh.triangles[j] + offset);
                }
            }
            // Bones are gathered even from a renderer with no mesh, and Contains keeps one entry
            // per bone.
            for (int j = 0; j < renderers[i].bones.Length; j++)
            {
                if (!combineBones.Contains(renderers[i].bones[j]))
                    combineBones.Add(renderers[i].bones[j]);
            }
            materials.AddRange(renderers[i].sharedMaterials);
            // Disabled renderers are still returned by GetComponentsInChildren, so a later call
            // merges every part that still exists.
            renderers[i].enabled = false;
        }

        Mesh combineMesh = new Mesh();
        combineMesh.name = "CombineMesh";
        combineMesh.vertices = vertices.ToArray();
        combineMesh.normals = normals.ToArray();
        combineMesh.uv = uv.ToArray();
        combineMesh.triangles = triangles.ToArray();
        combineMesh.RecalculateBounds();

        combineRenderer.sharedMesh = combineMesh;
        combineRenderer.bones = combineBones.ToArray();
        combineRenderer.rootBone = bones[(int)Bone.Pelvis];
        combineRenderer.sharedMaterials = materials.ToArray();
    }
}
