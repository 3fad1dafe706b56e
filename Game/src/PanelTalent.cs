/*
 * Drives the talent screen for the selected character. OnEnable hides the OK button and price,
 * initializes every talent item of both sets, and shows the player's spare talent points. Start
 * then picks the active set and wires the buttons. Confirming adds a point to the item at
 * curTalentId, and SetTalentStage advances the saved stage once every item of the current stage is
 * finished.
 */
using Game.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Talent screen. curTalentItems holds the item set of the current character, chosen by
/// curPlayerI.
/// </summary>
public class PanelTalent : MonoBehaviour {

    /// <summary>
    /// Static reference assigned in Start; it stays null until an instance has started.
    /// </summary>
    public static PanelTalent self;

    public GameObject manTalentPanel;
    public GameObject womenTalentPanel;

    public TalentItem[] manTalentItems;//天赋管理类
    public TalentItem[] womenTalentItems;

    TalentItem[] curTalentItems;

    /// <summary>技能天赋</summary>
    public Button manRunSkillTalent;
    public Button womenManRunSkillTalent;

    public Button manBtn;
    public Button womenBtn;//切换按钮

    public Button OKBtn;
    public Text talentMess;//对应天赋的简介

    public Text price;
    public Text talentCount;
    /// <summary>
    /// 代表当前选中的天赋
    /// </summary>
    public int curTalentId;


    public Image talentImg;
    public Image payType;
    public Sprite[] payTypeImg;

    private void OnEnable()
    {
        DataManager.Instance.isClickBtn = true;
        Singleton<UIManager>.mInstance.PushUIPanelStack(EnumUIType.PanelTalent);
        OKBtn.gameObject.SetActive(false);
        price.gameObject.SetActive(false);
        // Both sets are initialized here because OnEnable runs before Start on first activation,
        // when curTalentItems is not yet chosen.
        for (var i = 0; i < manTalentItems.Length; i++)
        {
            manTalentItems[i].Init();
        }
        for (var i = 0; i < womenTalentItems.Length; i++)
        {
            womenTalentItems[i].Init();
        }
        // Spare points come from the save entry indexed by curPlayerI.
        talentCount.text = DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].canAddTalentCount.ToString();
    }
    private void OnDisable()
    {
        
    }
    void Start () {
        self = this;
        // Only curPlayerI 0 or 1 sets curTalentItems. Any other value leaves it null, and
        // SetTalentStage would then throw.
        if(DataManager.Instance.curPlayerI == 0)
        {
            curTalentItems = manTalentItems;
            manTalentPanel.SetActive(true);
            womenTalentPanel.SetActive(false);
        }
        else if(DataManager.Instance.curPlayerI == 1)
        {
            curTalentItems = womenTalentItems;
            manTalentPanel.SetActive(false);
            womenTalentPanel.SetActive(true);
        }

        EventTriggerListener.Get(manRunSkillTalent.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(womenManRunSkillTalent.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(manBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(womenBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(OKBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);

        DataManager.Instance.OpenScreenAdvertisement(5);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// 当前阶段的天赋点升级了
    /// </summary>
    public void SetTalentStage()
    {
        // Returns at the first unfinished item of the current stage, so the stage rises only when
        // all of them are finished. Example: at stage 2 with every stage-2 item finished, the
        // stage becomes 3 and all items are initialized again. If the set has no item of the
        // current stage, the stage still rises.
        talentCount.text = DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].canAddTalentCount.ToString();
        for (var i = 0; i < curTalentItems.Length; i++)
        {
            if(DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].curTalentStage == curTalentItems[i].talentStage)
            {
                if(curTalentItems[i].isFinish == false)//判断当四个技能点都点满了，就进入下一个阶段
                {
                    return;
                }
            }
        }
        DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].curTalentStage += 1;
        for (var i = 0; i < curTalentItems.Length; i++)
        {
            curTalentItems[i].Init();
        }
    }

    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if (!DataManager.Instance.isClickBtn) { return; }
        if(go == manRunSkillTalent.gameObject)
        {

        }
        if (go == womenManRunSkillTalent.gameObject)
        {

        }
        if(go == manBtn.gameObject)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            // Choosing the first character also rewrites the shared DataManager.curPlayerI, not
            // only this panel's item set.
            DataManager.Instance.curPlayerI = 0;
            curTalentItems = manTalentItems;
            manTalentPanel.SetActive(true);
            womenTalentPanel.SetActive(false);

        }
        if(go == womenBtn.gameObject)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            // The second character button does not switch sets; it only shows the message keyed
            // 14-1-wait.
            DataManager.Instance.SetSendMessage("14-1-wait");
        }
        if(go == OKBtn.gameObject)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            // curTalentId must index into the current set; adding the point is left to that
            // TalentItem.
            curTalentItems[curTalentId].AddTalentSkill();
        }
    }
}
