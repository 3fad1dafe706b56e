/*
 * Each enable snaps the transform back to the local position cached in Awake and tweens it by
 * addLocalMoveV3 over time seconds, looping forever when isLoop is set and ignoring Time.timeScale
 * when isUnscaled is set; OnDisable kills the transform's tweens.
 */
using DG.Tweening;

using UnityEngine;

public class DoMoveControl : MonoBehaviour
{
    private Transform ThisTF;
    private Vector3 InitLocalPositionV3;
    public Vector3 addLocalMoveV3 = new Vector3();

    public float time = 1;

    public bool isLoop;

    public bool isUnscaled;

    public Ease ease;
    public LoopType _looptype = LoopType.Yoyo;

    public bool beDirOnPlayer;//方向是根据人物朝向来到的

    void Awake()
    {
        ThisTF = transform;
        InitLocalPositionV3 = ThisTF.localPosition;
    }

    private void OnEnable()
    {
        ThisTF.localPosition = InitLocalPositionV3;
        var t = ThisTF.DOLocalMove(ThisTF.localPosition + addLocalMoveV3, time, false)
            .SetEase(ease);

        if (isLoop)
            t.SetLoops(-1, _looptype);

        if (isUnscaled) t.SetUpdate(true);
    }

    private void OnDisable()
    {
        ThisTF.DOKill();
    }
}
