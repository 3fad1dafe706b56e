/*
 * Shows the level-up result for the current player: the health at the old level and at the new
 * level from role config, the number of levels gained, and a tip block only when the upgrade
 * unlocked a level. Start wires both buttons and fills the text once, so the panel shows
 * DataManager's OldLv, level and curRoleIsUp as they stand at first start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PanelLV : MonoBehaviour {
    public Text AddTxt;
    public Button ExitBtn;
    public Button IKnowBtn;

    public Text oldHP;
    public Text newHP;
    public GameObject unlockLevelTips;

    void Start() {
        EventTriggerListener.Get(ExitBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(IKnowBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);

        SetInitLvPanel();
    }
    private void OnEnable() {
    }
    /// <summary>
    /// Both buttons close the panel the same way, and clicks are ignored while DataManager's shared
    /// isClickBtn flag is false.
    /// </summary>
    void OnButtonClick(GameObject go, object _args, params object[] _params) {
        //初始化活动面板后返回
        if (!DataManager.Instance.isClickBtn) {
            return;
        }
        if (go == ExitBtn.gameObject) {
            SetBack();
        }
        if (go == IKnowBtn.gameObject) {
            SetBack();
        }
    }

    void SetInitLvPanel() {

        oldHP.text = ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance.OldLv].life.ToString();
        newHP.text = ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level].life.ToString();
        // The gain is the new level minus OldLv, so going from level 3 to level 5 shows "+2".
        AddTxt.text = "+"+ (DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level - DataManager.Instance.OldLv);
        IKnowBtn.gameObject.SetActive(true);
        switch (DataManager.Instance.curRoleIsUp) {
            case RoleUpdate.普通升级:
                // Toggling the tip's parent hides or shows the whole tip block, not just the tip
                // object.
                unlockLevelTips.transform.parent.gameObject.SetActive(false);
                break;
            case RoleUpdate.解锁关卡的升级:
                unlockLevelTips.transform.parent.gameObject.SetActive(true);
                break;
        }

    }

    void SetBack() {
        SoundManager.self.SetPlayAudio(UIAudioType.返回);
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelLV);
    }
}
