/*
 * Tweens the local rotation by RotateV3 from the pose captured in Awake each time the object is
 * enabled, and restores that pose on disable.
 */
using UnityEngine;
using DG.Tweening;
public class DoRotate : MonoBehaviour {
    Transform ThisTF;
    Vector3 InitV3;

    public Vector3 RotateV3;
    public bool IsLoop;
    public LoopType _looptype;
    public float time = 1;

    public bool isUnscaled;
    public Ease ease;
    void Awake()
    {
        ThisTF = transform;
        InitV3 = ThisTF.localEulerAngles;
    }
    void OnEnable()
    {
        // FastBeyond360 lets a RotateV3 of 720 on z spin two full turns instead of collapsing.
        Tweener tw = ThisTF.DOLocalRotate(InitV3 + RotateV3, time, RotateMode.FastBeyond360).SetEase(ease);
        if (IsLoop)
        {
            tw.SetLoops(-1, _looptype);
        }
        if (isUnscaled)
        {
            tw.SetUpdate(true);
        }
    }

    void OnDisable()
    {
        ThisTF.DOKill();
        ThisTF.localEulerAngles = InitV3;
    }
}
