/*
 * Plays the story intro for the selected chapter. Awake builds the localized text from the
 * serialized items, and a coroutine types it one character at a time over StoryTxtTime seconds.
 * After typing it fades in the exit button and starts a StayTime countdown in Update. Either an
 * exit click or the end of the countdown closes the panel and loads that chapter's level.
 */
using SeldaLor.Common.Extensions.UI;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class PanelStory : MonoBehaviour
{
    [CNName("文本停留时间")]
    [SerializeField]
    private float StayTime;
    /// <summary>
    /// Countdown seconds; -1 means no countdown is running.
    /// </summary>
    private float _time;
    [CNName("故事打字时间")]
    [SerializeField]
    private float StoryTxtTime;
    [SerializeField]
    private Text StoryTipTxt;
    [SerializeField]
    [Header("剧情文本")]
    private List<StoryItem> storyitems;
    private string storytipstr;
    public Button ExitBtn;
    private Dictionary<int, string[]> storydic = new Dictionary<int, string[]>();
    void Awake()
    {
        for (int i = 0; i < storyitems.Count; i++)
        {
            // Dictionary.Add throws if two items share a level.
            storydic.Add(storyitems[i].level, storyitems[i].tip);
        }

        storytipstr = string.Empty;
        // The text is built once in Awake from the chapter selected at that moment; a chapter
        // without an item throws KeyNotFoundException.
        for (int i = 0; i < storydic[DataManager.Instance.curSelectChapterI].Length; i++)
        {
            // Each tip is a language key, localized and followed by a newline.
            storytipstr += LanguageManager.instance.GetLanguageText(storydic[DataManager.Instance.curSelectChapterI][i]) + "\n";
        }
        EventTriggerListener.Get(ExitBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        ExitBtn.gameObject.SetActive(false);
    }
    void OnEnable()
    {
        // Stops any countdown left from a previous showing until typing finishes again.
        _time = -1f;
        StoryTipTxt.text = string.Empty;
        StartCoroutine(ShowStory());
    }
    // Use this for initialization
    void Start()
    {

    }
    private void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if (go == ExitBtn.gameObject)
        {
            UIManager.mInstance.CloseUI(EnumUIType.PanelStory);
            GameManager.instance.loadGameLevel(DataManager.Instance.curSelectChapterI);
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (_time != -1f)
        {
            if (_time > 0)
            {
                // Uses scaled time, so a timeScale of 0 holds the panel open.
                _time -= Time.deltaTime;
            }
            else
            {
                // The sentinel is reset first, so the close and level load run only once.
                _time = -1f;
                UIManager.mInstance.CloseUI(EnumUIType.PanelStory);
                GameManager.instance.loadGameLevel(DataManager.Instance.curSelectChapterI);
            }
        }
    }
    IEnumerator ShowStory()
    {
        int charIndex = 0;
        // Spreads the typing time evenly, e.g. 6 s over 120 characters gives 0.05 s each; with
        // empty text the loop does not run.
        float charInterval = StoryTxtTime / storytipstr.Length;
        while (charIndex != storytipstr.Length)
        {
            StoryTipTxt.text += storytipstr[charIndex];
            charIndex++;
            yield return new WaitForSeconds(charInterval);
        }
        yield return null;
        ExitBtn.gameObject.SetActive(true);
        // From() fades the button in from alpha 0 to its current alpha.
        ExitBtn.GetComponent<Image>().DOFade(0, 0.3f).From();
        // Starting the countdown here means auto-advance begins only after all the text is shown.
        _time = StayTime;
    }
    /// <summary>
    /// One chapter level and the language keys of its story lines, edited in the inspector.
    /// </summary>
    [Serializable]
    private class StoryItem
    {
        [CNName("关卡")]
        public int level;
        [CNName("故事索引")]
        public string[] tip;
    }
}
