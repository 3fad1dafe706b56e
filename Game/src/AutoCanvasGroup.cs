/*
 * Each enable fades this object's CanvasGroup (added if missing) to alpha 0 over 6 seconds with an
 * InQuart ease, then deactivates the object; OnDisable resets alpha to 1 and kills the tween so
 * the next enable starts from full.
 */
using DG.Tweening;
using UnityEngine;

public class AutoCanvasGroup : MonoBehaviour
{
    private CanvasGroup canvasGr;
    private Tween fadeTween;
    private void OnEnable()
    {
        if (GetComponent<CanvasGroup>()!=null)
        {
            canvasGr = GetComponent<CanvasGroup>();
        }
        else
        {
            canvasGr=  gameObject.AddComponent<CanvasGroup>();
        }
        fadeTween=  DOTween.To(() => { return canvasGr.alpha; }, x => canvasGr.alpha = x, 0, 6).SetEase(Ease.InQuart);
        fadeTween.OnComplete(() => this.gameObject.SetActive(false));
    }
    // Use this for initialization
    void Start()
    {
        
    }
     
    void OnDisable()
    {
        canvasGr.alpha = 1;
        fadeTween.Kill();
    }
}
