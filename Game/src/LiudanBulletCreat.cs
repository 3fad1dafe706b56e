/*
 * CreatBullet spawns the pooled LiudanBullet prefab at BulletCreatPos with no rotation and takes
 * one bullet from the current player gun; nothing happens without a prefab.
 */
using UnityEngine;

public class LiudanBulletCreat : MonoBehaviour
{
    public GameObject LiudanBullet;


    public Transform BulletCreatPos;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void CreatBullet()
    {
        if (LiudanBullet != null)
        {
            ResourcePool.Instance.Spawn(LiudanBullet, BulletCreatPos.position, Quaternion.identity);
            GameSceneManager.Instance.curPlayerGun.SetBulletNum(false, -1);
        }
    }

}
