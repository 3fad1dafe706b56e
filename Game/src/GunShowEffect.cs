/*
 * Plays a pop-in showcase of a gun sprite. Each enable copies GunImg's sprite and size, grows the
 * image from zero to openScale, shows the background effect when that tween ends, and turns the
 * object off after showTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GunShowEffect : MonoBehaviour {

    [SerializeField]
    Image ShowGunSprite;

    [SerializeField]
    RectTransform GunImgTrans;

    [HideInInspector]
    public Image GunImg;

    [SerializeField]
    [CNName("展示比例")]
    float openScale;

    [SerializeField]
    [CNName("放大时间（速度）")]
    float openScaleTime;

    [CNName("展示时长")]
    [SerializeField]
    float showTime;

    [SerializeField]
    Transform EffectBg;

    float _time;

    // Use this for initialization
    void Awake () {
		
	}

    void OnEnable()
    {
        GunImgTrans.localScale = Vector3.zero;
        EffectBg.gameObject.SetActive(false);
        // GunImg is set from outside and must be assigned before the object is enabled.
        ShowGunSprite.sprite = GunImg.sprite;
        _time = showTime;
        // The size is matched to the source image. The scale tween that follows uses Ease.InBack,
        // dipping slightly before growing over openScaleTime seconds.
        GunImgTrans.sizeDelta = GunImg.rectTransform.sizeDelta;
        //--播放枪械展示
        GunImgTrans.DOScale(Vector3.one * openScale, openScaleTime).SetEase(Ease.InBack).OnComplete(() => { EffectBg.gameObject.SetActive(true); });
    }
    void Start () {
		
	}

    void Update()
    {
        if (_time <= 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            // Uses scaled frame time, so with showTime 2 the object closes after about two seconds
            // at normal time scale.
            _time -= Time.deltaTime;
        }
    }
}
