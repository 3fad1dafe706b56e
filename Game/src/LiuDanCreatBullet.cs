/*
 * Each time this object is enabled, spawns the current gun's bullet prefab at creatPoint, facing
 * the way the player camera faces. It launches the bullet forward at throwForce and removes one
 * from the bullet count.
 */
using UnityEngine;

public class LiuDanCreatBullet : MonoBehaviour
{
    public Transform creatPoint;
    public float throwForce = 10;
    private void OnEnable()
    {
        Transform bullet = ResourcePool.Instance.Spawn
            (GameSceneManager.Instance.curPlayerGun.curGunProperty.BulletObj, creatPoint.position,
                GameSceneManager.Instance.curMoveController.playerCamera.transform.rotation);
        bullet.GetComponent<Rigidbody>().velocity = bullet.transform.TransformDirection(Vector3.forward) * throwForce; 
        GameSceneManager.Instance.curPlayerGun.SetBulletNum(false, -1);
    }
}
