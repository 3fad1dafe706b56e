/*
 * Prompts the player to join a Facebook group or follow a page. The address comes from a remote
 * parameter, and its wording decides which texts appear. Clicks are blocked through
 * DataManager.isClickBtn while the panel is open. The share button opens the address, grants 200
 * diamonds and shows the reward panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PanelFaceBook : MonoBehaviour {
    public Button Share;
    public Button Close;
    string url;
    public Text BtnTxt;
    public Text ShareTxt;
    public string GroupStr;
    public string PageStr;

    void OnEnable()
    {
        DataManager.Instance.isClickBtn = false;
        GMGSDK.sendJoinGroupPageShowLog();
        // From() animates the panel from zero scale up to its current scale, with an InBack ease.
        transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).From();
        url=GMGSDK.getRemoteStringParam("group_address", string.Empty);
        // When the address is empty, the texts stay as they were and url is left empty for the
        // share click.
        if (string.IsNullOrEmpty(url))
        {
            return;
        }
        // Any address containing "group" gets the group wording. Every other address gets the page
        // wording.
        if (url.Contains("group"))
        {
            ShareTxt.text = GroupStr;
            BtnTxt.text = "join our facebook Group";
        }
        else
        {
            ShareTxt.text = PageStr;
            BtnTxt.text = "follow our facebook Page";
        }
    }
    void OnDisable()
    {
        DataManager.Instance.isClickBtn = true;
    }
    void Start()
    {
        EventTriggerListener.Get(Share.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(Close.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }

    void Update()
    {
    }

    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if (go == Share.gameObject)
        {
            GMGSDK.jumpToFBPage(url);
            // The diamonds are granted before PanelGetSomething opens, so that panel has the new
            // reward to display.
            DataManager.Instance.GetRewardThings(ItemIdEnum.钻石, 200);
            Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelGetSomething);
            PlayerPrefsExtend.Instance().SetFaceBookGroupShare();
            transform.DOScale(Vector3.zero, 0.1f).OnComplete(() => 
            {
            // Scale is restored to one before closing, so the From() tween in the next OnEnable
            // grows to full size rather than to zero.
            transform.localScale = Vector3.one;
            Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelFaceBook);
            });
        }
        if (go == Close.gameObject)
        {
            transform.DOScale(Vector3.zero, 0.1f).OnComplete(() =>
            {
                transform.localScale = Vector3.one;
                Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelFaceBook);
            });
        }
    }
}
