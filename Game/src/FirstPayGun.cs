/*
 * Shows a pop-up panel when enabled, counts down its lifetime in Update, then shrinks it and hides
 * it. Close hides it early, and Open shows it again only after the countdown has ended. HideFlag
 * is cleared when closing starts, so each showing closes only once.
 * DataManager.Instance.isClickBtn stays false during the close animation, so button clicks are
 * ignored until it finishes.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class FirstPayGun : MonoBehaviour
{

    public Button Close;
    public Button Open;
    public Transform Content;
    // 存活时间
    private float life = 0f;

    public float OnEnableLife = 2;
    public float ClickLife = 5;
    // 上浮为true 下降为false
    bool HideFlag = true;

    private void OnEnable()
    {
        life = OnEnableLife;
        HideFlag = true;
        Content.gameObject.SetActive(false);
        // ContentOpen tweens from y 0 and zero scale to the current values, so scale is reset to
        // one first to make full size the end point.
        Content.localScale = Vector3.one;
        ContentOpen();
    }

    void Start()
    {
        EventTriggerListener.Get(Close.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(Open.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }

    // Update is called once per frame
    void Update()
    {
        // 如果时间大于0 就一直倒计时
        if(life>0)
        {
            // 如果时间流动 就按时间差算
            if(Time.timeScale==1)
            {
                life -= Time.deltaTime;
            }
            else
            {
                // Any other time scale, including 0 while paused, uses unscaled time so the panel
                // still closes.
                life -= Time.unscaledDeltaTime;
            }
        }
        else 
        {
            if(HideFlag)
            {
                ContentClose();
            }
        }
    }

    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if(!DataManager.Instance.isClickBtn)
        {
            return;
        }
        if (go == Close.gameObject)
        {
            if (HideFlag)
            {
                life = 0;
                ContentClose();
            }
        }
        if (go == Open.gameObject)
        {
            // While the countdown runs, Open does nothing.
            if (life <= 0)
            {
                HideFlag = true;
                life = ClickLife;
                ContentOpen();
            }
        }
    }


    void ContentOpen()
    {
        
        Content.gameObject.SetActive(true);
        Content.DOLocalMoveY(0, 0.3f).SetEase(Ease.OutBack).From();
        Content.DOScale(Vector3.zero,0.3f).From();
    }

    void ContentClose()
    {
        HideFlag = false;
        DataManager.Instance.isClickBtn = false;
        // Saved so the panel returns to its start position after it moves down.
        var pos = Content.position;
        // 收拢
        Content.DOScale(Vector3.zero, 0.3f);

        // 下降
        Content.DOLocalMoveY(0, 0.3f).OnComplete(() => {
            // 关掉
            Content.gameObject.SetActive(false);
            Content.position = pos;
            Content.localScale = Vector3.one;
            DataManager.Instance.isClickBtn = true;
            });

    }

    void OnDisable()
    {
    }
}
