/*
 * Pops an ad panel in by scaling it up from zero, then pops in its close button; CloseClick
 * shrinks the panel away. DataManager.Instance.isClickBtn stays false while the panel is open and
 * returns to true only when the close tween ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class SpecialAd : MonoBehaviour {
	public Button Close;
    void Awake()
    {
    }
    void OnEnable() {
		DataManager.Instance.isClickBtn = false;
        // The scale is reset first because CloseClick leaves it at zero, and From() tweens from
        // zero to whatever the current scale is.
        transform.localScale = Vector3.one;
        Close.transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.zero, 0.5f).SetEase (Ease.Linear).From ().OnComplete(()=> {
			Close.transform.localScale = Vector3.one;
			Close.transform.DOScale (Vector3.zero, 0.3f).From ();
		});
    }
    void Start () {
	}
	
	void Update () {
		
	}
    /// <summary>
    /// 关闭
    /// </summary>

    public void CloseClick()
    
    {
        transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.Linear).OnComplete(()=>{
		    DataManager.Instance.isClickBtn = true;
            gameObject.SetActive ( false) ;
        });
    }
}
