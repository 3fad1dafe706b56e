/*
 * On each enable, snaps the object to double size and tweens it to mScale over mTime, and isShack
 * adds a short squash.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
public class AutoToScale : MonoBehaviour {
    public Vector3 mScale;
    public float mTime;
    public bool isShack = false;
    void OnEnable()
    {
        transform.localScale = new Vector3(2, 2, 2);
        transform.DOScale(mScale, mTime);
        if (isShack)
        {
            StartCoroutine(WaitforScale());// 开启协程
        }
    }
    IEnumerator WaitforScale()
    {
        yield return new WaitForSeconds(0.1f);//等待 0.1 秒
        // Two yoyo loops go to half size and back, taking 0.1 s in total.
        transform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), 0.05f).SetLoops(2, LoopType.Yoyo);
    }
}
