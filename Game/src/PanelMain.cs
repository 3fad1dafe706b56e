/*
 * Main menu. Start wires six buttons to one click handler and shows the user id. OnEnable pushes
 * the panel onto the UI stack and resets the camera of the 3D menu scene. Update exits on Escape
 * and turns on the 30-day sign-in reminder once it is due. The start button either opens the story
 * for a new player, or moves the camera and, after a delay, swaps to role select while the shared
 * click flag blocks other clicks. A one-time Facebook share grants 200 diamonds and then hides its
 * button.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class PanelMain : MonoBehaviour {

    public Text Uid;
    public Button startBtn;
    public Button Options;
    public Button FaceBook;
    public Button BackBtn;
    public CanvasGroup mainPanelCanvas;

    [System.NonSerialized]
    public bool isShowStory;

    public float storytime;
    public float speed;
    public string[] storytexts;
    public Button RecoveryBtn;
    public Button signIn30Btn;
    public GameObject SignIn30dayRemind;

    void Start() {
        EventTriggerListener.Get(startBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(BackBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(Options.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(signIn30Btn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(FaceBook.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(RecoveryBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);

        Uid.text = string.Empty + GMGSDK.user.getUid();
        isShowStory = false;
    }
    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            GMGSDK.ExitGame();
        }
        // The check runs only while the reminder is hidden and fewer than 31 days are signed;
        // OnEnable hides the reminder again, so each opening tests it anew.
        if (PlayerPrefsExtend.Instance().Sign30DayID < 31 && !SignIn30dayRemind.activeInHierarchy) {
            long sub = DataManager.Instance.TimeCalculagraph(PlayerPrefsExtend.Instance().lastGetSign30DayTime, TimeSpan.TicksPerHour, 24);
            // The reminder shows once TimeCalculagraph, given the last sign time, hour ticks and
            // 24, returns zero or less.
            if (sub <= 0) {
                SignIn30dayRemind.SetActive(true);
            }
        }
    }
    private void OnEnable() {
        Singleton<UIManager>.mInstance.PushUIPanelStack(EnumUIType.PanelMain);
        GameManager.instance.uiSence.SetActive(true);
        GameManager.instance.uiSence.transform.Find("UISenceCamera").GetComponent<UICameraMoveControl>().SetMoveStartPos();
        SignIn30dayRemind.SetActive(false);
        // The share button stays visible only until a share has been saved.
        FaceBook.gameObject.SetActive(!PlayerPrefsExtend.Instance().GetFaceBookShare());
        RecoveryBtn.gameObject.SetActive(false);
        BackBtn.gameObject.SetActive(true);
    }


    void OnButtonClick(GameObject go, object _args, params object[] _params) {
        //初始化活动面板后返回
        if (!DataManager.Instance.isClickBtn) {
            return;
        }
        if (go == startBtn.gameObject) {
            SetStart();
        }

        if (go == BackBtn.gameObject) {
            SetQuitGame();
        }
        if (go == Options.gameObject) {
            Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelSet);
        }
        if (go == FaceBook.gameObject) {
            // The share result comes back through this callback; a success grants the reward, and
            // a failure shows a network error message instead.
            SDKManager.instance.FaceBookShare((result) => {
                if (result) {
                    FaceBookShare();
                }
                else {
                    DataManager.Instance.SetSendMessage("Network-Error", DataManager.MessageState.None, string.Empty, string.Empty);
                }
            });
        }
        if (go == signIn30Btn.gameObject) {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            DataManager.Instance.signType = SignPanelType.签到30天;
            // Closes the panel on top of the popup stack before opening the sign-in panel.
            Singleton<UIManager>.mInstance.CloseUI(Singleton<UIManager>.mInstance.GetPopUIPanelStack());
            Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelSignIn);
        }
        if (go == RecoveryBtn.gameObject) {
            // A restore is tried only while LoadRecoverBtn allows it; once the restore callback
            // runs, the button's visibility is read again.
            if (PlayerPrefsExtend.Instance().LoadRecoverBtn()) {
                SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
                SDKManager.instance.RecoverShopItem(() => {
                    RecoveryBtn.gameObject.SetActive(PlayerPrefsExtend.Instance().LoadRecoverBtn());
                });
            }
        }
    }
    public void SetQuitGame() {
        SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
        GMGSDK.ExitGame();
    }

    public void SetStart() {
        // 关卡小于0时开启开始动画
        if (DataManager.Instance.savePassChapterI < 0) {
            GameManager.instance.uiSence.SetActive(false);
            Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelMain);
            DataManager.Instance.curSelectChapterI = 0;
            Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelStory);
        }
        else {
            SoundManager.self.SetPlayAudio(UIAudioType.跳转界面按钮);
            // Clicks stay blocked until the delayed callback opens role select, so a second tap
            // cannot start the swap twice.
            DataManager.Instance.isClickBtn = false;
            GameManager.instance.uiSence.transform.Find("UISenceCamera").GetComponent<UICameraMoveControl>().SetMoveOverPos();
            MyTool.SetCoroutine(this, () => {
                Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelMain);
                StopAllCoroutines();
                Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelRoleSelect);
                DataManager.Instance.isClickBtn = true;
            }, 1);
        }
        // Runs on both paths, whether the story or role select opens.
        DataManager.Instance.ShopItemLostInit();
    }


    /// <summary>
    /// Sets the save to InitData's level and skips the guide and the grenade and second-gun
    /// teaching.
    /// </summary>
    void TestBtnClick() {
        DataManager.Instance.savePassChapterI = InitData.self.level;
        DataManager.Instance.isNeedGuide = false;
        PlayerPrefsExtend.Instance().isActiveGrenade = true;
        PlayerPrefsExtend.Instance().isTeachEquipSecondGun = true;
    }
    void FaceBookShare() {
        DataManager.Instance.GetRewardThings(ItemIdEnum.钻石, 200);
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelGetSomething);
        // Saves the share flag before reading it back, so the button hides at once.
        PlayerPrefsExtend.Instance().SaveFaceBook();
        FaceBook.gameObject.SetActive(!PlayerPrefsExtend.Instance().GetFaceBookShare());
    }
}
