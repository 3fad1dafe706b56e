/*
 * Settings panel. On enable it blocks clicks handled by other panels, shows the redeem-code input
 * according to the remote "iscode" parameter, syncs the slider with the stored volume and marks
 * the current language. Language buttons switch LanguageManager and relabel the panel. The code
 * button passes the typed text to SDKManager. SetBGVoice applies one slider value to every volume
 * channel. On disable the panel calls SoundManager.SetSounfVoice.
 */
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// 设置面板
/// </summary>
public class PanelSet : MonoBehaviour
{
    /// <summary>
    /// 背景音
    /// </summary>
    [SerializeField]
    private Slider bgVoiceSlider;
    [SerializeField]
    private Button ExitBtn, Chinese, English,Code;
    [SerializeField]
    private Transform EnglishOk, ChineseOk;
    [SerializeField]
    private InputField CodeTxt;
    [SerializeField]
    private Text OKTxt;
    void Start()
    {

    }


    /// <summary>
    /// 当面板打开时
    /// </summary>
    void OnEnable()
    {
        // PanelShop and PanelSignIn check isClickBtn before acting on clicks, so clearing it here
        // mutes them while settings are open; SetBack sets it again.
        DataManager.Instance.isClickBtn = false;
        // "1" is the fallback the call is given if the remote value is missing.
        string str = GMGSDK.getRemoteStringParam("iscode", "1");
        // The code input is hidden only when the remote value is non-empty and differs from "1".
        CodeTxt.gameObject.SetActive(string.IsNullOrEmpty(str)||str.Equals("1"));
        bgVoiceSlider.value = SoundManager.self.soundvoice;
        RefreshLanguage(LanguageManager.instance.languageType);
        EventTriggerListener.Get(ExitBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(Chinese.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(English.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(Code.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(ExitBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }
    /// <summary>
    /// 刷新支持语言
    /// </summary>
    /// <param name="type"></param>
    private void RefreshLanguage(LanguageType type)
    {
        // Shows the checkmark next to the active language only.
        EnglishOk.gameObject.SetActive(type == LanguageType.英文);
        ChineseOk.gameObject.SetActive(type == LanguageType.中文);
        // Button text and input placeholder are re-read here, so they follow a language switch at
        // once.
        OKTxt.text = LanguageManager.instance.GetLanguageText("Change-Code-Button");
        ((Text)CodeTxt.placeholder).text = LanguageManager.instance.GetLanguageText("Change-Code");
    }
    /// <summary>
    /// 当面板隐藏时
    /// </summary>
    void OnDisable()
    {
        SoundManager.self.SetSounfVoice();
    }
    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 按钮事件监听
    /// </summary>
    /// <param name="go"></param>
    /// <param name="_args"></param>
    /// <param name="_params"></param>
    private void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if (go == ExitBtn.gameObject)
        {
            SetBack();
        }
        if (go == Chinese.gameObject)
        {
            // Re-reads languageType rather than passing 中文 directly, so the checkmarks show
            // whatever LanguageManager actually applied.
            LanguageManager.instance.SetLanguage(LanguageType.中文);
            RefreshLanguage(LanguageManager.instance.languageType);

        }
        if (go == English.gameObject)
        {
            LanguageManager.instance.SetLanguage(LanguageType.英文);
            RefreshLanguage(LanguageManager.instance.languageType);

        }
        if (go == Code.gameObject)
        {
            // Sends the raw input text as typed; nothing is checked here.
            ChangeCode(CodeTxt.text);
        }
    }
    private void ChangeCode(string str)
    {
        SDKManager.instance.GetReedomCode(str);
    }
    /// <summary>
    /// 设置返回
    /// </summary>
    private void SetBack()
    {
        // Clicks are unblocked before closing, so the panels underneath respond again.
        DataManager.Instance.isClickBtn = true;
        SoundManager.self.SetPlayAudio(UIAudioType.返回);
        UIManager.mInstance.CloseUI(EnumUIType.PanelSet);

    }
    /// <summary>
    /// 背景音大小
    /// </summary>
    public void SetBGVoice()
    {
        // A single slider drives background, effect, speak and player-speak volume. Both
        // soundvoice and effectsoundvoice get the same value, and soundvoice is what OnEnable
        // loads back into the slider.
        SoundManager.self.SetBgAudioVolume(bgVoiceSlider.value);
        SoundManager.self.soundvoice = bgVoiceSlider.value;
        SoundManager.self.SetEffectAudioVolume(bgVoiceSlider.value);
        SoundManager.self.SetSpeakAudioVolume(bgVoiceSlider.value);
        SoundManager.self.SetPlayerSpeakAudioVolume(bgVoiceSlider.value);
        SoundManager.self.effectsoundvoice = bgVoiceSlider.value;

    }
}
