/*
 * Pops a message up by scaling it to 2.5 and back, holds it for 1.2 s, then enables the domove and
 * dofade components to carry it off.
 */
using System.Security;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WeaponTrialMess : MonoBehaviour {
    public Text MessTxt;
    public DoMoveControl domove;
    public AutoCanvasGroup dofade;

    public void Init()
    {
        transform.DOKill();
        domove.enabled = false;
        dofade.enabled = false;
        transform.localScale = Vector3.one;
        // Targeting transform lets transform.DOKill stop this sequence as well.
        var seq = DOTween.Sequence().SetTarget(transform);
        seq.Append(transform.DOScale(Vector3.one * 2.5f, 0.2f).SetEase(Ease.OutBack));
        seq.Append(transform.DOScale(Vector3.one, 0.2f));
        seq.AppendInterval(1.2f);
        seq.AppendCallback(() =>
        {
            domove.enabled = true;
            dofade.enabled = true;
        });
    }

    /// <summary>
    /// Killing the tweens and disabling both components here means the next Init starts from rest.
    /// </summary>
    private void OnDisable()
    {
        transform.DOKill();
        domove.enabled = false;
        dofade.enabled = false;
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
