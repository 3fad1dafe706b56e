/*
 * Displays the rewards held in DataManager.rts in one of two modes chosen by awardPanelType. In UI
 * mode, rewards that share a sprite name are merged into one item each, laid out and slid across
 * the screen. In game mode, time is paused, a magnifying glass slides in, and only the first
 * reward is shown. The exit button is hidden until the rewards are shown. ExitPanel clears rts and
 * closes the panel, and may restore earlier panels from UIManager's stack. OnDisable always
 * unpauses time.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelGetSomething : MonoBehaviour
{
    /// <summary>
    /// Static reference, assigned in Awake.
    /// </summary>
    public static PanelGetSomething instance;
    public GameObject UIAwardPanel;
    public GameObject GamingPanel;
    public GameObject awardItemPre;
    public GameObject commentawardItemPre;
    public GameObject gunawardItemPre;
    public GameObject enemyawardItemPre;
    public GameObject uiawardItemPre;
    public GameObject clipItem;
    [SerializeField]
    private Image BlackBg;
    public Button ExitBtn;
    public Transform magnifyGlass;
    public Transform awardList;
    public float LessAwardSpacing;
    public float MoreAwardSpacing;
    /// <summary>
    /// Threshold on the raw reward count, before merging, that selects MoreAwardSpacing over
    /// LessAwardSpacing.
    /// </summary>
    public int NonStackNum;
    /// <summary>
    /// Total width of the UI items spawned since the last OnEnable. It sets how far the list
    /// scrolls when there are many items.
    /// </summary>
    float moveposx = 0;
    /// <summary>
    /// Sums reward counts by sprite name. The second loop in ShowAwardThings empties it again.
    /// </summary>
    Dictionary<string, int> rewardCountDic = new Dictionary<string, int>();
    [SerializeField]
    private float speed = 4;
    void Awake()
    {
        instance = this;
    }
    void OnEnable()
    {
        SoundManager.self.SetPlayAudio(UIAudioType.获得奖品);
        moveposx = 0;
        ExitBtn.gameObject.SetActive(false);
        gameObject.transform.SetAsLastSibling();
    }

    void OnDisable()
    {
        // Unpausing here covers every way the panel can close, not just ExitPanel.
        TimeScale.SetPause(false);
    }

    void Start()
    {
      
        switch (DataManager.Instance.awardPanelType)
        {
            case OpenAwardPanelType.UI中:
                UIAwardPanel.SetActive(true);
                GamingPanel.SetActive(false);
                ShowAwardThings();
                if (DataManager.Instance.curPanelLevelState == PanelLevelState.普通模式弹出宝厢)
                {
                    BlackBg.color = new Color(0f, 0f, 0f, 0.8f);
                }

                break;
            case OpenAwardPanelType.游戏中:
                // Tweens in this mode use SetUpdate(true), so they run on unscaled time while the
                // game is paused.
                TimeScale.SetPause(true);
                UIAwardPanel.SetActive(false);
                GamingPanel.SetActive(true);
                ShowMagnifyGlass();
                break;
        }
        EventTriggerListener.Get(ExitBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }

    private void ShowMagnifyGlass()
    {
        // Rewards appear only after the glass finishes moving to the centre.
        magnifyGlass.DOLocalMove(new Vector3(0, 0, 0), 0.3f).SetUpdate(true).OnComplete(() =>
        {
            ShowAwardThings();
        });
    }

    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        // Clicks are ignored until ShowAwardThings sets isClickBtn to true.
        if (!DataManager.Instance.isClickBtn)
        {
            return;
        }
        if (go == ExitBtn.gameObject)
        {
            ExitPanel();
        }
    }

    void Update()
    {

    }

    private void ExitPanel()
    {
        SoundManager.self.SetPlayAudio(UIAudioType.返回);
        // Clearing rts keeps these rewards from showing again the next time the panel opens.
        DataManager.Instance.rts.Clear();
        if (DataManager.Instance.curPanelLevelState == PanelLevelState.普通模式弹出宝厢)
        {
            Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelGetSomething);
            // DeletPopUIPanelStack is called twice. The first panel it returns is closed and the
            // second is reopened, and then the state is set to 打开普通模式关卡.
            Singleton<UIManager>.mInstance.CloseUI(Singleton<UIManager>.mInstance.DeletPopUIPanelStack());
            Singleton<UIManager>.mInstance.OpenUI(Singleton<UIManager>.mInstance.DeletPopUIPanelStack());
            DataManager.Instance.curPanelLevelState = PanelLevelState.打开普通模式关卡;
        }
        else
        {
            Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelGetSomething);
            
        }
        if(DataManager.Instance.awardPanelType==OpenAwardPanelType.游戏中)
        {
            GameManager.instance.gamestate = GameState.游戏中;
            TimeScale.SetPause(false);
        }
    }

    public void ShowAwardThings()
    {
        switch (DataManager.Instance.awardPanelType)
        {
            case OpenAwardPanelType.UI中:
                // For example, with NonStackNum set to 4, five rewards use MoreAwardSpacing and
                // four use LessAwardSpacing.
                if(DataManager.Instance.rts.Count>NonStackNum)
                {
                    awardList.GetComponent<HorizontalLayoutGroup>().spacing = MoreAwardSpacing;
                }
                else
                {
                    awardList.GetComponent<HorizontalLayoutGroup>().spacing = LessAwardSpacing;
                }

                List<RewardThings> rts = DataManager.Instance.rts;
                // If there is nothing to show and the panel stack reports PanelSelectLevel,
                // Specaily rebuilds rts from the level config. rts is then read again.
                if (rts.Count == 0 && Singleton<UIManager>.mInstance.GetPopUIPanelStack() == EnumUIType.PanelSelectLevel)
                {
                    Specaily();
                    rts = DataManager.Instance.rts;
                }
             

                // First pass: counts are summed per sprite name. Two entries named "coin" with
                // counts 50 and 30 give coin → 80.
                for (int i = 0; i < rts.Count; i++)
                {
                    if (rewardCountDic.ContainsKey(rts[i].rewardImg.name))
                    {
                        rewardCountDic[rts[i].rewardImg.name] = rewardCountDic[rts[i].rewardImg.name] + rts[i].rewardCount;
                    }
                    else
                    {
                        rewardCountDic.Add(rts[i].rewardImg.name, rts[i].rewardCount);
                    }
                }
                int dicCount = rewardCountDic.Count;
                // Second pass: an item is created at the first occurrence of each name, using the
                // summed count, and the key is then removed so later duplicates are skipped. Items
                // therefore appear in order of first appearance.
                for (int i = 0; i < rts.Count; i++)
                {
                    if (rewardCountDic.ContainsKey(rts[i].rewardImg.name))
                    {
                        CreatAwardItemInUI(rts[i], awardList, rewardCountDic[rts[i].rewardImg.name]);
                        rewardCountDic.Remove(rts[i].rewardImg.name);
                    }
                }
                // With more than four merged items, the list scrolls from moveposx/2−50 to
                // −moveposx/2+50 over 0.08 s per item. For example, six items 200 wide give
                // moveposx=1200, so it moves from 550 to −550 in 0.48 s.
                if (dicCount > 4)
                {
                    awardList.SetLocalPositionX(moveposx / 2 - 50);
                    awardList.DOLocalMoveX(-moveposx / 2 + 50, 0.08f * dicCount).SetEase(Ease.Linear);
                }
                else
                {
                    // With four or fewer items, the list slides in from x=1000 to its current
                    // position.
                    awardList.DOLocalMoveX(1000, 0.3f).SetEase(Ease.Linear).From();
                }
                // One second later, clicks are enabled and the exit button appears.
                MyTool.SetCoroutine(this, () =>
                {
                    DataManager.Instance.isClickBtn = true;
                    ExitBtn.gameObject.SetActive(true);
                }, 1f);
                break;
            case OpenAwardPanelType.游戏中:
                // Only rts[0] is shown, placed under clipItem.
                CreatAwardItemInGame(DataManager.Instance.rts[0], clipItem.transform);
                DataManager.Instance.isClickBtn = true;
                ExitBtn.gameObject.SetActive(true);
                break;
        }
        // Any pending experience is applied through ExpWithLevelUp(true).
        if (DataManager.Instance.addExpNum != 0)
        {
            DataManager.Instance.ExpWithLevelUp(true);
        }
    }
    void Specaily()
    {
        DataManager.Instance.rts.Clear();
        // Reads BoxDropId, DropNum and CardId from the levelConfigData row at savePassChapterI,
        // and registers them as a single reward tagged "special".
        ItemIdEnum SpecalyType = (ItemIdEnum)ConfigData.Instance().levelConfigData[DataManager.Instance.savePassChapterI].BoxDropId;
        int SpecalyNum = ConfigData.Instance().levelConfigData[DataManager.Instance.savePassChapterI].DropNum;
        int SpecalyClid = ConfigData.Instance().levelConfigData[DataManager.Instance.savePassChapterI].CardId;
        DataManager.Instance.SetShowRewardThing(SpecalyType, "special", SpecalyNum, SpecalyClid);
    }
    public void CreatAwardItemInGame(RewardThings rt, Transform tranParent)
    {
        Transform tran;
        // The prefab is chosen by item type: 怪物卡 uses the enemy prefab, 枪械卡 uses awardItemPre, and
        // all others use commentawardItemPre. The item starts at zero scale and is tweened to 1.35
        // on unscaled time.
        if (rt.ItemType == ItemIdEnum.怪物卡)
        {
            tran = ResourcePool.Instance.Spawn(enemyawardItemPre, Vector3.zero, Quaternion.identity, tranParent);
        }
        else if (rt.ItemType == ItemIdEnum.枪械卡)
        {
            tran = ResourcePool.Instance.Spawn(awardItemPre, Vector3.zero, Quaternion.identity, tranParent);
        }
        else
        {
            tran = ResourcePool.Instance.Spawn(commentawardItemPre, Vector3.zero, Quaternion.identity, tranParent);
        }
        tran.localPosition = new Vector3(0, 0, 0);
        tran.localScale = Vector3.zero;
        GunClipItem item = tran.GetComponent<GunClipItem>();
        item.ItemType = rt.ItemType;
        item.nameStr = rt.rewardImg.name;
        item.gunClipImg.sprite = rt.rewardImg;
        item.clipNum = rt.rewardCount;
        item.gunId = rt.ClipId;
        // DataManager.Guns is indexed by rt.ClipId for every item type. The sheet row is
        // gunLevel+1 when the gun is owned and gunLevel when it is not, so an owned level-2 gun
        // uses row 3. Progress then shows the current clip count over that row's clipNum.
        SaveGunProperty sgp = DataManager.Instance.Guns[rt.ClipId];
        GunSheet gunSheet = ConfigData.Instance().gunConfigData[rt.ClipId][sgp.gunLevel + (sgp.isHave ? 1 : 0)];
        item.totalClipNum = gunSheet.clipNum;
        item.curClipNum = DataManager.Instance.Guns[rt.ClipId].gunClipNum;
        item.scheduleNum.text = DataManager.Instance.Guns[rt.ClipId].gunClipNum.ToString() + "/" + gunSheet.clipNum.ToString();
        tran.DOScale(new Vector3(1.35f, 1.35f, 1.35f), 0.3f).SetUpdate(true);
    }
    public void CreatAwardItemInUI(RewardThings rt, Transform tranParent, int count)
    {

        Transform tran;
        if (rt.ItemType == ItemIdEnum.怪物卡)
        {
            // In UI mode, gun cards use gunawardItemPre. Items are spawned without a parent and
            // attached afterwards with SetParent.
            tran = ResourcePool.Instance.Spawn(enemyawardItemPre, Vector3.zero, Quaternion.identity);
        }
        else if (rt.ItemType == ItemIdEnum.枪械卡)
        {
            tran = ResourcePool.Instance.Spawn(gunawardItemPre, Vector3.zero, Quaternion.identity);
        }
        else
        {
            tran = ResourcePool.Instance.Spawn(uiawardItemPre, Vector3.zero, Quaternion.identity);
        }

        tran.SetParent(tranParent);
        tran.localPosition = new Vector3(0, 0, 0);
        tran.localScale = new Vector3(1, 1, 1);
        UIAwardItem uiai = tran.GetComponent<UIAwardItem>();
        uiai.at = rt.ItemType;
        uiai.num = count;
        uiai.namestr = rt.rewardImg.name;
        uiai.sp = rt.rewardImg;
        if (rt.ItemType == ItemIdEnum.枪械卡)
        {
            // GunId is set only for gun cards.
            uiai.GunId = rt.ClipId;
        }
        if (rt.rewardImg == null)
        {
            Debug.Log("rewardimg null");
        }
        // Adding this item's width to moveposx sets the scroll distance used in ShowAwardThings.
        moveposx += tran.GetComponent<RectTransform>().sizeDelta.x;
    }

}
