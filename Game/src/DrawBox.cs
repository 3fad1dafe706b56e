/*
 * In the editor scene view, draws the attached BoxCollider as a solid red cube, with the size and
 * center offset scaled by the object's world scale.
 */
using UnityEngine;

public class DrawBox : MonoBehaviour {
    Vector3 sizeV3;

    Vector3 centerV3;


    void OnDrawGizmos()
    {
        BoxCollider col = GetComponent<BoxCollider>();
        if (col != null) {
            Gizmos.color = Color.red;//设置颜色，也可以通过参数传递
            //计算盒子的大小
            sizeV3.x = col.transform.lossyScale.x * col.size.x;
            sizeV3.y = col.transform.lossyScale.y * col.size.y;
            sizeV3.z = col.transform.lossyScale.z * col.size.z;
            //计算盒子的中心位置
            centerV3.x = col.transform.position.x + col.center.x * col.transform.lossyScale.x;
            centerV3.y = col.transform.position.y + col.center.y * col.transform.lossyScale.y;
            centerV3.z = col.transform.position.z + col.center.z * col.transform.lossyScale.z;

            Gizmos.DrawCube(centerV3, sizeV3);
        }
    }
}
