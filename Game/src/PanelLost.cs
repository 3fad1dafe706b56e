/*
 * Game-over panel for a lost run. On start it logs the loss, plays the fail sound and asks for a
 * full-screen ad. Either button unpauses the game and, behind the loading panel, loads the "Clear"
 * scene, resets level data and props, closes the in-game panels and reopens the panel popped from
 * the UI stack.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class PanelLost : MonoBehaviour {
    public Button ExitBtn;
    public Button RedCrossBtn;

    void Start() {
        SDKManager.instance.SetGameOverLog(false, DataManager.Instance.ReliveCount, (int)LevelManager.instance.TotalGameTime);
        EventTriggerListener.Get(ExitBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(RedCrossBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        // SetUpdate(true) runs the tween on unscaled time, so it plays even while the game is
        // paused.
        ExitBtn.transform.DOScale(Vector3.one, 0.3f).SetUpdate(true);
        SoundManager.self.SetPlayAudio(UIAudioType.失败死亡);
        DataManager.Instance.OpenScreenAdvertisement(9);
    }

    /// <summary>
    /// Turns the shared click flag back on; other panels check this flag before they handle their
    /// buttons.
    /// </summary>
    private void OnEnable() {

        //初始化面板后返回
        DataManager.Instance.isClickBtn = true;
    }
    private void OnDisable() {
    }
    void Update() {

    }
    void OnButtonClick(GameObject go, object _args, params object[] _params) {
        int adLookCounr = _params.Length == 0 ? 0 : (int)_params[0];
        if (go == ExitBtn.gameObject || go == RedCrossBtn.gameObject) {
            SoundManager.self.SetPlayAudio(UIAudioType.返回);
            ExitWinPanel();
        }
    }

    public void ExitWinPanel() {
        OnClickExitSure(true);
    }

    public void OnClickExitSure(bool isSnipe = false) {
        TimeScale.SetPause(false);
        GameManager.instance.gamestate = GameState.加载;
        // The loading panel must be opened here, before the coroutine fetches its PanelLoading
        // component.
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelLoading);
        SoundManager.self.SetPlayBgAC(SoundManager.self.ef_UI);
        StartCoroutine(StartGoBackCapter(isSnipe));
    }

    IEnumerator StartGoBackCapter(bool isSnipe = false) {
        ResourcePool.Instance.SetHideAll();
        GameManager.instance.UIPool.SetHideAll();
        // Waits until the loading panel has loaded the scene and closed itself; everything after
        // this line runs in the new scene.
        yield return StartCoroutine(Singleton<UIManager>.mInstance.
            GetUIObject(EnumUIType.PanelLoading).GetComponent<PanelLoading>().StartLoadScene("Clear"));
        LevelManager.instance.LoadData();
        DataManager.Instance.ClearPropNum();
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelLost);
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.GamePanel);
        // PanelOnlineGunClip clears this flag when it is disabled, so the gun pool reopens only
        // while that flag is still set.
        if (GameManager.instance.RefreshGunClipFlag) {
            Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelOnlineGunClip);
        }

        Singleton<UIManager>.mInstance.OpenUI(Singleton<UIManager>.mInstance.DeletPopUIPanelStack());
    }

}
