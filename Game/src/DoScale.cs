/*
 * Tweens the local scale to ScaleV3 each time the object is enabled, with optional looping, easing
 * and unscaled time. On disable it kills the tweens and restores the scale captured in Awake.
 */
using UnityEngine;
using DG.Tweening;
public class DoScale : MonoBehaviour {
    Transform ThisTF;
    Vector3 InitV3;
    public Vector3 ScaleV3 = new Vector3(1.15f, 1.15f, 1.15f);
    public float Time = 1;
    public bool IsLoop;
    public LoopType _LoopType;
    public int loopTime = -1;
    public bool isUnscaled;

    public bool isEase;
    public Ease myEase = Ease.Linear;
    public bool isfrom;
    void Awake()
    {
        ThisTF = transform;
        InitV3 = ThisTF.localScale;
    }
    void OnEnable()
    {
        Tweener tw = ThisTF.DOScale(ScaleV3, Time);
        if (IsLoop)
        {
            tw.SetLoops(loopTime, _LoopType);
        }
        if (isUnscaled)
        {
            tw.SetUpdate(true);
        }
        if (isEase)
        {
            tw.SetEase(myEase);
        }
        if (isfrom)
        {
            // From() swaps the ends, so the object starts at ScaleV3 and grows or shrinks to its
            // current scale.
            tw.From();
        }
    }

    void OnDisable()
    {
        ThisTF.DOKill();
        ThisTF.localScale = InitV3;
    }
}
