/*
 * Shows a gift popup that hides itself after a countdown. Enabling it plays an open animation and
 * sets life to OnEnableLife; Update counts life down and then closes the content once. The Close
 * button hides it early while it is shown, and the Open button reopens it for ClickLife seconds,
 * but only after life is spent. isclickBtn ignores clicks while an open or close tween plays.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class MainMenuGift : MonoBehaviour
{
    public Button Close;
    public Button Open;
    public Transform Content;
    private float life;
    public float OnEnableLife = 2;
    public float ClickLife = 5;
    private bool HideFlag = true;//防止点击开启屏蔽操作
    private void OnEnable()
    {
        life = OnEnableLife;
        HideFlag = true;
        Content.gameObject.SetActive(false);
        Content.localScale = Vector3.one;
        ContentOpen();
    }
    void Start()
    {
        EventTriggerListener.Get(Close.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(Open.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }

    void Update()
    {
        // Counts unscaled time when timeScale is not 1, so the popup still closes while the game
        // is paused or slowed.
        if (life > 0)
        {
            if (Time.timeScale == 1)
            {
                life -= Time.deltaTime;
            }
            else {
                life -= Time.unscaledDeltaTime;
            }
            
        }
        else {
            // ContentClose clears HideFlag, so the close runs only once per countdown.
            if (HideFlag) {
                ContentClose();
            }
        }
    }

    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if (!isclickBtn) {
            return;
        }
        if (go == Close.gameObject)
        {
            if(HideFlag==true)
            {
                life = 0;
                ContentClose();
            }
        }
        if (go==Open.gameObject)
        {
            if (life <= 0)
            {
                HideFlag = true;
                life = ClickLife;
                ContentOpen();
                Close.gameObject.SetActive(true);
            }
        }
    }

    bool isclickBtn = true;
    private void ContentOpen()
    {
        isclickBtn = false;
        Content.gameObject.SetActive(true);
        var sque = DOTween.Sequence();
        // From() tweens start at local y 0 and scale zero and end at the current values, which
        // ContentClose restores after each close.
        sque.Append(Content.DOLocalMoveY(0, 0.3f).SetEase(Ease.OutBack).From());
        sque.Join(Content.DOScale(Vector3.zero,0.3f).From().OnComplete(() => {
            Close.gameObject.SetActive(true);
            isclickBtn = true;
        }));
    }
    private void ContentClose()
    {
        isclickBtn = false;
        HideFlag = false;
        // The world position is saved so the closing move to local y 0 can be undone after the
        // content is hidden.
        Vector3 pos = Content.position;
        var sque = DOTween.Sequence();
        sque.Append(Content.DOScale(Vector3.zero, 0.3f));
        sque.Join(Content.DOLocalMoveY(0, 0.3f).OnComplete(() => {
            Content.gameObject.SetActive(false);
            Close.gameObject.SetActive(false);

        }));
        sque.AppendCallback(() => {
            Content.position = pos;
            Content.localScale = Vector3.one;
            isclickBtn = true;
        });
       
    }

    void OnDisable()
    {
        
    }
}
