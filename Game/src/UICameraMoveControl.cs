using DG.Tweening;
using UnityEngine;

/// <summary>
/// 主界面场景相机：进入主界面时在起始位置，点开始后推到结束位置
/// </summary>
public class UICameraMoveControl : MonoBehaviour
{
    // Local poses under uiSence.
    public Vector3 startPos;
    public Vector3 startAngle;
    public Vector3 overPos;
    public Vector3 overAngle;
    // PanelMain swaps to role select 1 s after the move starts.
    public float moveTime = 1f;

    public void SetMoveStartPos()
    {
        transform.DOKill();
        transform.localPosition = startPos;
        transform.localEulerAngles = startAngle;
    }

    public void SetMoveOverPos()
    {
        transform.DOKill();
        transform.DOLocalMove(overPos, moveTime);
        transform.DOLocalRotate(overAngle, moveTime);
    }
}
