/*
 * Panel listing the online gun pool. Each enable rebuilds one OnlineGunClipChild per saved
 * onlineGunClipId entry. A paid refresh (100 diamonds) or a watched video regenerates the pool in
 * DataManager, saves it and re-inits the existing children in place. While open, the panel blocks
 * the shared click flag, follows GameManager's refresh and ad events and redraws the pool's
 * countdown every frame. Disabling it drops those subscriptions, frees clicks and clears
 * RefreshGunClipFlag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
// ReSharper disable once CheckNamespace
public class PanelOnlineGunClip : MonoBehaviour {
    public Transform List;
    public Transform Content;
    public Text CDTimeTxt;
    public Button Close;
    public Button BG;
    public Button ADRefreshBtn;
    public Button DiamondBtn;
    /// <summary>
    /// Holds the children made by the last OnEnable; Refresh reaches them by their position in the
    /// data.
    /// </summary>
    private List<OnlineGunClipChild> gunClips = new List<OnlineGunClipChild>();

    private void Awake() {
    }

    private void OnEnable() {
        GameManager.instance.RefreshGunClipEvent += Refresh;
        GameManager.instance.RefreshADEvent += ADRefreshBtnActive;
        // Other panels that check isClickBtn ignore their buttons until OnDisable sets it back.
        DataManager.Instance.isClickBtn = false;
        Content.DOScale(Vector3.zero, 0.3f).From();

        // Children are made afresh on every enable, in place of those an earlier opening made.
        for (int i = 0; i < gunClips.Count; i++) {
            Destroy(gunClips[i].gameObject);
        }
        gunClips.Clear();
        for (int i = 0; i < PlayerPrefsExtend.Instance().onlineGunClipId.Count; i++) {
            // The prefab is loaded from Resources, and each child gets its entry before Init is
            // called.
            GameObject obj = Instantiate(Resources.Load("Prefab/UI/OnlineGunClipChild")) as GameObject;
            obj.transform.SetParent(List);
            obj.transform.localScale = Vector3.one;
            OnlineGunClipChild child = obj.GetComponent<OnlineGunClipChild>();
            child.InfoData = PlayerPrefsExtend.Instance().onlineGunClipId[i];
            child.Init();
            gunClips.Add(child);
        }
        EventTriggerListener.Get(ADRefreshBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(Close.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(BG.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(DiamondBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        // The video refresh button shows only while LoadADLookNum allows another view of this
        // kind.
        ADRefreshBtn.gameObject.SetActive(PlayerPrefsExtend.Instance().LoadADLookNum(ADLookNum.RefreshGunClip));
    }
    void Start() {
        // If a tutorial panel exists when this panel opens, it closes itself at once.
        if (Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelTutorial) != null) {
            Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelOnlineGunClip);
        }
    }

    private void ADRefreshBtnActive() {
        ADRefreshBtn.gameObject.SetActive(PlayerPrefsExtend.Instance().LoadADLookNum(ADLookNum.RefreshGunClip));
    }
    private void OnDisable() {
        GameManager.instance.RefreshGunClipEvent -= Refresh;
        GameManager.instance.RefreshADEvent -= ADRefreshBtnActive;
        // The scale is reset after the shrink so that the From() tween on the next enable has a
        // full size to grow to.
        Content.DOScale(Vector3.zero, 0.3f).OnComplete(() => {
            Content.localScale = Vector3.one;
        });
        DataManager.Instance.isClickBtn = true;
        GameManager.instance.RefreshGunClipFlag = false;
    }
    private void OnButtonClick(GameObject go, object _args, params object[] _params) {
        if (go == BG.gameObject) {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            Content.DOScale(Vector3.zero, 0.1f).OnComplete(() => {
                Content.localScale = Vector3.one;
                Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelOnlineGunClip);
            });
        }
        if (go == DiamondBtn.gameObject) {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            // UseItem reports success through its return value; on failure it calls BuyFailed,
            // which sends the player to the currency shop.
            bool flag = Payment.Instance.UseItem(ItemIdEnum.钻石, 100, ItemIdFor.钻石刷新枪械奖池, EnumUIType.PanelOnlineGunClip, BuyFailed);
            if (flag) {
                DataManager.Instance.RefreshOnlineGunClipData();
                PlayerPrefsExtend.Instance().SetOnlineGunClipData();
                Refresh();
            }
        }
        if (go == ADRefreshBtn.gameObject) {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            // ADRefresh runs after a successful video, and VideoAdFailed otherwise.
            DataManager.Instance.OnVideoGiftPackgeClick(-1, ADRefresh, DataManager.Instance.VideoAdFailed, ADLookNum.RefreshGunClip);
        }
        else if (go == Close.gameObject) {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            CloseThis();
        }
    }

    private void BuyFailed() {
        CloseThis();
        // Also closes the panel on top of the popup stack before the shop opens.
        Singleton<UIManager>.mInstance.CloseUI(Singleton<UIManager>.mInstance.GetPopUIPanelStack());
        DataManager.Instance.storePanelState = StorePanelState.货币界面;
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelShop);
    }

    void Update() {
        // Redraws the countdown to GameManager's OnlineGunCdTime every frame.
        DataManager.Instance.ShowTime(GameManager.instance.OnlineGunCdTime, CDTimeTxt, TiemUnit.天);
    }
    private void ADRefresh() {
        ADRefreshBtn.gameObject.SetActive(PlayerPrefsExtend.Instance().LoadADLookNum(ADLookNum.RefreshGunClip));
        DataManager.Instance.RefreshOnlineGunClipData();
        PlayerPrefsExtend.Instance().SetOnlineGunClipData();
        Refresh();
    }

    private void Refresh() {
        // Relies on the list having as many entries as OnEnable made children; for example, three
        // entries need three children.
        for (int i = 0; i < PlayerPrefsExtend.Instance().onlineGunClipId.Count; i++) {
            gunClips[i].InfoData = PlayerPrefsExtend.Instance().onlineGunClipId[i];
            gunClips[i].Init();
        }
    }

    private void CloseThis() {
        Content.DOScale(Vector3.zero, 0.1f).OnComplete(() => {
            Content.localScale = Vector3.one;
            Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelOnlineGunClip);
        });
    }
}
