/*
 * Slides a UI element to vet1 each time it is enabled, optionally followed by a short sideways
 * nudge, and snaps it back to its resting position when disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class IsOnEnableState : MonoBehaviour {


    public float PosX;  //左右前移的距离
    public bool isShack;    //是否启用挤压晃动效果
    public Vector3 vet1;    //初态
    Vector3 vet2;           //终态
    public float mtime = 0.2f;
    public Ease myEase = Ease.Linear;

    // Use this for initialization
    void Start () {
        // The resting position is captured once, from the scene layout.
        vet2 = transform.localPosition;
	}
	
	void OnEnable () {
        // SetUpdate(true) lets the slide run even while Time.timeScale is 0.
        transform.DOLocalMove(vet1, mtime).SetEase(myEase).SetUpdate(true).OnComplete(() => 
        {
            if (isShack)
            {
                StartCoroutine(WaitforScale());
            }
        });
        
	}

    private void OnDisable()
    {
        // Returning to rest makes every later enable slide in from the same start.
        transform.localPosition = vet2;
    }

    private IEnumerator WaitforScale()
    {
        yield return new WaitForSeconds(0.1f);
        // Two yoyo loops move PosX to the left and back, taking 0.05 seconds each way.
        transform.DOLocalMove(new Vector3(transform.localPosition.x - PosX, transform.localPosition.y, transform.localPosition.z), 0.05f).SetLoops(2, LoopType.Yoyo);
    }
}
