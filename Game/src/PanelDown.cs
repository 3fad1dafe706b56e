/*
 * Drives the bottom navigation bar. Each of its five buttons closes the panel on top of the UI
 * stack, logs the page switch and opens another panel. Red badges mark where action is pending.
 * ShowRemind recalculates the role, weapon, achievement and enemy-card badges when the bar is
 * enabled and whenever GameManager raises RefreshGunClipEvent or RefreshPanelDown, while Update
 * recounts chests every frame. Clicks are ignored while DataManager.isClickBtn is false or the
 * normal-mode chest popup state is active.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PanelDown : MonoBehaviour {
    public Button achieveBtn;
    public Button enemyCardBtn;
    public Button roleBtn;
    public Button weaponBtn;
    public Button boxBtn;

    public RectTransform content;

    [Header("提醒图标")]
    public GameObject AcRemind;
    public GameObject EnemyRemind;
    public GameObject RoleRemind;
    public GameObject WeaponRemind;
    public GameObject BoxRemind;
    public Text BoxNumTxt;


    /// <summary>
    /// Scratch reference to DataManager's gun array, refreshed on every ShowRemind.
    /// </summary>
    SaveGunProperty[] guns;

    // Use this for initialization
    void Start()
    {
        EventTriggerListener.Get(achieveBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(enemyCardBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(roleBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(weaponBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(boxBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
	}

    private void OnEnable()
    {
        // From() makes the bar bounce in from local y -100 to its laid-out position each time it
        // is enabled.
        transform.DOLocalMoveY(-100, 0.5f, false).From().SetEase(Ease.OutBounce);
        ShowRemind();

        // Subscribed on enable and removed on disable, so re-enabling never stacks duplicate
        // handlers.
        GameManager.instance.RefreshGunClipEvent += ShowRemind;
        GameManager.instance.RefreshPanelDown += ShowRemind;
    }

    private void OnDisable()
    {
        GameManager.instance.RefreshGunClipEvent -= ShowRemind;
        GameManager.instance.RefreshPanelDown -= ShowRemind;
    }

    //显示提醒
    void ShowRemind()
    {
        // Each badge starts hidden, and the first match lights it and stops that search. The role
        // badge shows when any player has talent points left to assign.
        RoleRemind.SetActive(false);
        for (int i=0; i<DataManager.Instance._savePlayers.Length; i++)
        {
            if (DataManager.Instance._savePlayers[i].canAddTalentCount > 0)
            {
                RoleRemind.SetActive(true);
                break;
            }
        }

        WeaponRemind.SetActive(false);
        guns = DataManager.Instance.Guns;
        for (int i = 0; i < guns.Length; i++)
        {
            // Guns whose level has reached the row count of their config table are skipped.
            // Otherwise, an owned gun is compared against the next level's row and an unowned gun
            // against the row at its current level. Holding enough clips for that row lights the
            // weapon badge.
            if (guns[i].gunLevel >= ConfigData.Instance().gunConfigData[guns[i].gunId].Count)
            {
                continue;
            }
            GunSheet gunSheet = ConfigData.Instance().gunConfigData[guns[i].gunId][guns[i].gunLevel + (guns[i].isHave ? 1 : 0)];
            if (guns[i].gunClipNum >= gunSheet.clipNum)
            {
                WeaponRemind.SetActive(true);
                break;
            }
        }

        AcRemind.SetActive(false);
        Achieve[] achieves = DataManager.Instance.achieves;
        for (int i = 0; i < achieves.Length; i++)
        {
            for (int j = 0; j < achieves[i].achieveStages.Length; j++)
            {
                // A stage whose target is met lights the badge.
                if (achieves[i].curAchieveNum >= achieves[i].achieveStages[j].target &&
                    !achieves[i].achieveStages[j].isFinish)
                {
                    AcRemind.SetActive(true);
                }
            }
            // Every stage of one achievement is checked before the outer search stops on a lit
            // badge.
            if (AcRemind.activeInHierarchy)
            {
                break;
            }
        }

        EnemyRemind.SetActive(false);
        EnemyCardMess[] enemyCardMess = DataManager.Instance.enemyCard;
        bool isAllCardsHave = true;
        for (int i = 0; i < enemyCardMess.Length; i++)
        {
            // A set lights the badge when every card in it is owned but its reward has not been
            // claimed.
            isAllCardsHave = true;
            for (int j = 0; j < enemyCardMess[i].enemyCards.Length; j++)
            {
                if (!enemyCardMess[i].enemyCards[j].isHave)
                {
                    isAllCardsHave = false;
                    break;
                }
            }

            if (isAllCardsHave && !enemyCardMess[i].isGet)
            {
                EnemyRemind.SetActive(true);
                break;
            }
        }
    }

    void Update()
    {
        // Sums all three chest kinds every frame. Zero hides the badge, and the label caps at 99,
        // so 120 chests show as 99.
        int n = DataManager.Instance.RedBoxNum + DataManager.Instance.GoldBoxNum + DataManager.Instance.GreenBoxNum;
        BoxRemind.SetActive(n == 0 ? false : true);
        BoxNumTxt.text = n>99?"99":n.ToString();
    }

    void OnButtonClick(GameObject go, System.Object _args, params object[] _params)
    {
        // Navigation is blocked while clicks are locked and while the level state is the
        // normal-mode chest popup.
        if (DataManager.Instance.isClickBtn && DataManager.Instance.curPanelLevelState != PanelLevelState.普通模式弹出宝厢)
        {
           if (go == achieveBtn.gameObject)
            {
                GoAchieve();
            }
            else if (go == enemyCardBtn.gameObject)
            {
                GoEnemyCard();
            }
            else if (go == roleBtn.gameObject)
            {
                // The role button opens the talent panel.
                GoTalentPanel();
            }
            else if (go == weaponBtn.gameObject)
            {
                GoWeapon();
            }
            else if (go == boxBtn.gameObject)
            {
                GoBoX();
            }
        }
    }

    void GoAchieve()
    {
        SoundManager.self.SetPlayAudio(UIAudioType.跳转界面按钮);
        // Each Go method runs in the same order: play the switch sound, close the top panel, log
        // the switch using what GetPopUIPanelStack returns after that close, then open the target
        // panel.
        UIManager.mInstance.CloseUI(UIManager.mInstance.GetPopUIPanelStack());
        SDKManager.instance.SetGamePageLog(UIManager.mInstance.GetPopUIPanelStack(), EnumUIType.PanelAchieve, "界面切换");
        UIManager.mInstance.OpenUI(EnumUIType.PanelAchieve);
    }

    void GoEnemyCard()
    {
        SoundManager.self.SetPlayAudio(UIAudioType.跳转界面按钮);
        UIManager.mInstance.CloseUI(UIManager.mInstance.GetPopUIPanelStack());
        SDKManager.instance.SetGamePageLog(UIManager.mInstance.GetPopUIPanelStack(), EnumUIType.PanelEnemyCard, "界面切换");
        UIManager.mInstance.OpenUI(EnumUIType.PanelEnemyCard);
    }

    void GoRole()
    {
        SoundManager.self.SetPlayAudio(UIAudioType.跳转界面按钮);
        UIManager.mInstance.CloseUI(UIManager.mInstance.GetPopUIPanelStack());
        SDKManager.instance.SetGamePageLog(UIManager.mInstance.GetPopUIPanelStack(), EnumUIType.PanelRoleMess, "界面切换");
        UIManager.mInstance.OpenUI(EnumUIType.PanelRoleMess);
    }

    void GoTalentPanel()
    {
        SoundManager.self.SetPlayAudio(UIAudioType.跳转界面按钮);
        UIManager.mInstance.CloseUI(UIManager.mInstance.GetPopUIPanelStack());
        SDKManager.instance.SetGamePageLog(UIManager.mInstance.GetPopUIPanelStack(), EnumUIType.PanelTalent, "界面切换");
        UIManager.mInstance.OpenUI(EnumUIType.PanelTalent);
    }

    void GoWeapon()
    {
        SoundManager.self.SetPlayAudio(UIAudioType.跳转界面按钮);
        UIManager.mInstance.CloseUI(UIManager.mInstance.GetPopUIPanelStack());
        SDKManager.instance.SetGamePageLog(UIManager.mInstance.GetPopUIPanelStack(), EnumUIType.PanelGun, "界面切换");
        UIManager.mInstance.OpenUI(EnumUIType.PanelGun);
    }

    void GoBoX()
    {
        SoundManager.self.SetPlayAudio(UIAudioType.跳转界面按钮);
        UIManager.mInstance.CloseUI(UIManager.mInstance.GetPopUIPanelStack());
        SDKManager.instance.SetGamePageLog(UIManager.mInstance.GetPopUIPanelStack(), EnumUIType.PanelBox, "界面切换");
        UIManager.mInstance.OpenUI(EnumUIType.PanelBox);
    }
}
