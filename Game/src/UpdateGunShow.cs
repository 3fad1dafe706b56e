/*
 * A popup showing GunData's level, damage, range, magazine size and headshot damage, pop-scaled in
 * from zero on each enable. While open it sets isClickBtn to false so other buttons ignore clicks.
 * Close shrinks the popup, then restores isClickBtn and deactivates it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class UpdateGunShow : MonoBehaviour {
    public Text DamageTxt;
    public Text RangeTxt;
    public Text RDSTxt;
    public Text HeadshotTxt;
    public Text GunLevelTxt;
    public GunSheet GunData;
    public Button Close;
	void Start () {
	
	}
    void OnEnable()
    {
		DataManager.Instance.isClickBtn = false;
        transform.DOScale(Vector3.zero, 0.3f).From().SetEase(Ease.InBack);
        GunLevelTxt.text = GunData.level.ToString();
        DamageTxt.text = GunData.damage.ToString();
        RangeTxt.text = GunData.shootDistance.ToString();
        RDSTxt.text = GunData.bulletMaxNum.ToString();
        HeadshotTxt.text = GunData.headDamage.ToString();
        EventTriggerListener.Get(Close.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }
    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if (go == Close.gameObject)
        {
            transform.DOScale(Vector3.zero, 0.3f).OnComplete(() =>
            {
                // The scale is reset before deactivating because the next OnEnable's From() tween
                // grows toward the current scale, which would otherwise still be zero.
                transform.localScale = Vector3.one;
				DataManager.Instance.isClickBtn = true;
                gameObject.SetActive(false);
            });
        }
    }
	void Update () {
	
	}
}
