/*
 * A helmet knocked off an enemy. SetInit detaches it, stops its old tweens and picks a landing
 * point near the given position. The helmet then spins while arcing there and is deactivated when
 * its Z tween finishes.
 */
using UnityEngine;
using DG.Tweening;

public class MonsterHelmet : MonoBehaviour
{
    private Transform curTransform;
    private float DistanceToTarget;
    private Vector3 tarPos;
    public float MoveDistanceY;
    public float MoveTm;
    public float moveHighTmPercent;
    private bool isMove = true;

    private void Awake()
    {
        curTransform = transform;
    }

    public void SetInit(Vector3 pos)
    {
        curTransform.SetParent(null);
        // Kills every tween on this transform, including the endless spin from an earlier throw,
        // before new ones start.
        curTransform.DOKill();
        isMove = true;
        // Random.Range with ints excludes the upper bound, so each offset is a whole number from
        // -2 to 1.
        tarPos = pos + 
            new Vector3(Random.Range(-2,2),0, Random.Range(-2, 2));
        curTransform = transform;
        DistanceToTarget = Vector3.Distance(curTransform.position, tarPos);
        PathMove();
    }

    private void PathMove()
    {
        // A full turn every 0.1 s, looping without end until the tweens are killed.
        curTransform.DORotate(new Vector3(0, 360, 0), 0.1f, RotateMode.FastBeyond360).SetLoops(-1);
        curTransform.DOMoveY(curTransform.position.y + MoveDistanceY, MoveTm * moveHighTmPercent).SetEase(Ease.InQuad).OnComplete(() =>
        {
            curTransform.DOMoveY(tarPos.y, MoveTm * (1 - moveHighTmPercent)).SetEase(Ease.InQuad);
        });
        curTransform.DOMoveX(tarPos.x, MoveTm).SetEase(Ease.Linear);
        // The Z tween runs the full MoveTm, so its completion marks the landing and hides the
        // helmet.
        curTransform.DOMoveZ(tarPos.z, MoveTm).SetEase(Ease.Linear).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }
}
