/*
 * Runs a loading screen. On enable it picks a random tip and a random background. StartLoadScene
 * is run as a coroutine by its caller: it plays a timed fake progress, then loads the named scene
 * asynchronously while the percentage counts toward the real progress, tops the count up to 100%
 * and closes the panel itself.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class PanelLoading : MonoBehaviour {
    public Text progressNum;

    public Text Tip;
    public Image TipBg;
    [Header("小提示翻译文字索引")]
    public string[] TipsStr;
    public RawImage Bg;
    public Texture[] ImageTextture;

    bool isStartLoad;
    float ProgressShow;
    System.Random ran = new System.Random();

    void OnEnable() {
        progressNum.text = "0%";
        // Picks one of the first eight tip keys, so TipsStr needs at least eight entries.
        int i = ran.Next(0, 8);
        TipBg.gameObject.SetActive(true);
        Tip.text = LanguageManager.instance.GetLanguageText(TipsStr[i]);
        int n = UnityEngine.Random.Range(0, ImageTextture.Length);
        Bg.texture = ImageTextture[n];
    }


    void Start() {
    }

    public void exitPanel() {
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelLoading);
    }

    public IEnumerator StartLoadScene(string sceneStr) {
        isStartLoad = false;
        ProgressShow = 0f;
        // Fake phase: about 49 frames of 2% steps, until ShowDisprogressGress sets isStartLoad at
        // 98%.
        while (!isStartLoad) {
            //非阻塞方式模拟进度条加载
            ShowDisprogressGress();
            yield return null;
        }

        float DisplayProgress = 0;
        float ToProgress = 0;

        yield return new WaitForEndOfFrame();
        //相近场景之间加载使用LoadSceneAsync
        AsyncOperation SceneAsyncOperation = SceneManager.LoadSceneAsync(sceneStr);
        // Follows the load's progress, a frame at a time, until the scene is in.
        while (!SceneAsyncOperation.isDone) {
            ToProgress = SceneAsyncOperation.progress;

            // The display climbs 1% per frame and never passes the reported progress, so the
            // number lags behind the load but only ever rises.
            while (DisplayProgress < ToProgress) {
                DisplayProgress += 0.01f;
                progressNum.text = ((int)(DisplayProgress * 100)).ToString() + "%";
                yield return null;
            }
            yield return null;
        }
        ToProgress = 1;

        while (DisplayProgress < ToProgress) {
            DisplayProgress += 0.02f;
            // Mathf.Min stops the last step from going past 100%; for example, 0.99 + 0.02 would
            // otherwise read 101%.
            progressNum.text = ((int)(Mathf.Min(DisplayProgress, 1f) * 100)).ToString() + "%";
            yield return null;
        }
        exitPanel();
    }

    void ShowDisprogressGress() {
        if (!isStartLoad) {
            ProgressShow += 0.02f;
            // The (int) cast truncates, so a progress of 0.0299 reads "2%".
            progressNum.text = ((int)(ProgressShow * 100)).ToString() + "%";
            if (ProgressShow >= 0.98f) {
                isStartLoad = true;
            }
        }
    }
}
