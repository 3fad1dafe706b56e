/*
 * Animates a gun picture between three local positions. ShowGun loads the sprite for GunID, places
 * it at pos1, fades it in, grows it from half to full size and slides it to pos2 over 0.5 s.
 * HideGun fades, shrinks and slides it to pos3, then resets its scale and deactivates it. Every
 * enable replays ShowGun.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ShowGunImg : MonoBehaviour {
    public Vector3 pos1;
    public Vector3 pos2;
    public Vector3 pos3;
    public Image GunImg;
    public int GunID;
    void Awake()
    {
        GunImg = gameObject.GetComponent<Image>();
    }
    void OnEnable()
    {
        ShowGun(false);
    }
	// Use this for initialization
	void Start () {
        
	}

    // Update is called once per frame
    void Update( ) 
    {
	}

    public void ShowGun(bool isFull = false)
    {
        // Only with isFull are running tweens killed first; otherwise a new show can overlap a
        // hide in progress.
        if(isFull)
        {
            transform.DOKill();
            GunImg.DOKill();
        }
        
        GunImg.sprite = ImageManager.instance.ReturnImageSprite(GunID).curGunImage;
        GunImg.DOFade(1, 0.5f);
        transform.localPosition = pos1;
        transform.localScale = Vector3.one;
        // From() makes the scale tween start at 0.5 and end at the scale of 1 set above.
        transform.DOScale(Vector3.one* 0.5f,0.5f).From();
        transform.DOLocalMove(pos2, 0.5f);
    }

    public void HideGun()
    {
        // Hiding is ignored while the local x is below pos2.x, such as during a slide toward pos2
        // from smaller x.
        if (transform.localPosition.x < pos2.x)
            return;
        transform.DOKill();
       GunImg.DOKill();
        GunImg.DOFade(0, 0.5f);
        transform.DOScale(Vector3.one * 0.5f, 0.5f);
        transform.DOLocalMove(pos3, 0.5f).OnComplete(() => {
            transform.localScale = Vector3.one;
            gameObject.SetActive(false);
        });
    }
}
