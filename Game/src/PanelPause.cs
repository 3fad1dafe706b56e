/*
 * Pause menu: each time it is enabled it pauses time through TimeScale.SetPause(true), wires the
 * Auto and Manual buttons to one click handler, and shows the marker that matches the stored shoot
 * mode. Start runs once, after the first enable. It requests a screen ad by the serialized id,
 * seeds the volume slider from SoundManager.soundvoice, and then listens for slider changes.
 * ReStartGame resumes through ContinueGame and then resets level data, prop counts and pools
 * before it reloads the selected chapter. OnClickExitSure unpauses, shows the loading panel and
 * hands the scene swap to a coroutine.
 */
using UnityEngine;
using System.Collections;
using Logic;
using UnityEngine.UI;

public class PanelPause : MonoBehaviour
{
    //背景音量
    [SerializeField] private Slider bgVoiceSlider;
    //自动
    [SerializeField] private Image ChoiceAutoImg;
    //手动
    [SerializeField] private Image ChoiceManualImg;

    [SerializeField] private Button Auto;
    [SerializeField] private Button Manual;
    /// <summary>
    /// Id passed to OpenScreenAdvertisement in Start; the default 14 can be overridden per instance
    /// in the Inspector.
    /// </summary>
    [CNName("插屏广告ID")] [SerializeField] private int OpenScreenAd = 14;
    void Start()
    {
        DataManager.Instance.OpenScreenAdvertisement(OpenScreenAd);
        // The value is assigned before the listener is attached, so this initial assignment does
        // not call SetBGVoice.
        bgVoiceSlider.value = SoundManager.self.soundvoice;
        bgVoiceSlider.onValueChanged.AddListener(SetBGVoice);
    }
    void OnEnable()
    {
        // The game is paused on every enable, not only the first; the exit path undoes it with
        // SetPause(false).
        TimeScale.SetPause(true);
        // Both buttons share OnButtonClick, which tells them apart by comparing the sender with
        // each button's GameObject.
        EventTriggerListener.Get(Auto.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(Manual.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        Refresh();
    }

    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if (go == Auto.gameObject)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            // The choice is stored first, and Refresh then reads it back, so the marker follows
            // the stored value rather than the click.
            PlayerPrefsExtend.Instance().SetShootMode(true);
            Refresh();
        }

        if (go == Manual.gameObject)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            PlayerPrefsExtend.Instance().SetShootMode(false);
            Refresh();
        }
    }
    void Update()
    {
    }
    void Refresh()
    {
        // Exactly one marker is visible: the auto image when ShootMode is true, the manual image
        // otherwise.
        ChoiceAutoImg.gameObject.SetActive(PlayerPrefsExtend.Instance().ShootMode);
        ChoiceManualImg.gameObject.SetActive(!PlayerPrefsExtend.Instance().ShootMode);
    }
    #region//========================================================================================<按钮>

    //重新开始
    public void ReStartGame()
    {
        // ContinueGame runs first, and gamestate is set to GameState.失败 before level data, props,
        // the game panel and both pools are cleared and curSelectChapterI is reloaded.
        ContinueGame();
        GameManager.instance.gamestate = GameState.失败;

        LevelManager.instance.LoadData();  //清除车的装备信息
        DataManager.Instance.ClearPropNum();
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.GamePanel);
        ResourcePool.Instance.SetHideAll();
        GameManager.instance.UIPool.SetHideAll();
        GameManager.instance.loadGameLevel(DataManager.Instance.curSelectChapterI);
    }
    //继续
    public void ContinueGame()
    {
        Singleton<UIManager>.mInstance.uiGamePanel.SetGameNotPause();
    }
    //退出
    public void OnClickExitSure()
    {
        // Exit does not go through ContinueGame, so it unpauses here itself.
        TimeScale.SetPause(false);
        GameManager.instance.gamestate = GameState.加载;
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelLoading);
        SoundManager.self.SetPlayBgAC(SoundManager.self.ef_UI);
        //清除车信息
        LevelManager.instance.LoadData();
        DataManager.Instance.ClearPropNum();
        StartCoroutine(StartGoBackCapter());
    }

    IEnumerator StartGoBackCapter()
    {
        ResourcePool.Instance.SetHideAll();
        GameManager.instance.UIPool.SetHideAll();

        // Waits for PanelLoading's StartLoadScene("Clear") coroutine to finish; only then are the
        // game panel closed and the panel returned by DeletPopUIPanelStack opened.
        yield return StartCoroutine(Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelLoading).GetComponent<PanelLoading>().StartLoadScene("Clear"));

        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.GamePanel);
        Singleton<UIManager>.mInstance.OpenUI(Singleton<UIManager>.mInstance.DeletPopUIPanelStack());
    }
    #endregion//========================================================================================</按钮>

    /// <summary>
    /// 背景音量
    /// </summary>
    /// <param name="value"></param>
    public void SetBGVoice(float value)
    {
        SoundManager.self.SetBgAudioVolume(value);
        SoundManager.self.soundvoice = value;
        SoundManager.self.SetEffectAudioVolume(value);
        SoundManager.self.SetSpeakAudioVolume(value);
        SoundManager.self.SetPlayerSpeakAudioVolume(value);
        SoundManager.self.effectsoundvoice = value;
    }
}
