/*
 * Runs the chest-opening screen for three chest kinds: green, red and gold, held at indexes 0, 1
 * and 2 of boxchild, boxAnims and openid. A click goes to OpenBox, which buys any missing chests
 * with diamonds, stores the choice in openid and openboxnum, locks further clicks and plays the
 * Open animation. Update polls that animation. Once it completes, DelayOpen rolls the rewards
 * through OpenNBox and GetBoxReward, spends the chests and refreshes the panel. Update also
 * re-initialises a chest row whenever its stored count changes, and Start injects tutorial
 * openings on chapters 1, 4 and 6.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PanelBox : MonoBehaviour {
    public Animator[] boxAnims;
    public Button openBox1;
    public Button openBox2;
    public Button openBox3;

    public Button RemindBtn;
    public Button RemindImgBtn;

    /// <summary>
    /// Interstitial ad id, passed to DataManager.OpenScreenAdvertisement once in Start.
    /// </summary>
    [SerializeField]
    [CNName("插屏广告ID")]
    int OpenScreenAd=13;

    /// <summary>
    /// Copied into each chest row's max field by BoxPanelInit before that row's Init.
    /// </summary>
    [SerializeField]
    [CNName("能开的最大数")]
    int max = 0;

    /// <summary>
    /// Rows are indexed directly as green 0, red 1 and gold 2, so the list must hold at least three
    /// entries in that order.
    /// </summary>
    [SerializeField]
    List<OpenBoxChild> boxchild = new List<OpenBoxChild>();

    /// <summary>
    /// Resting world position of the remind popup: RemindBtn's x and y with z forced to -350. The
    /// popup shrinks back to this point when closed.
    /// </summary>
    Vector3 remindpos;

    ItemIdEnum curBoxType = ItemIdEnum.绿宝箱;

    /// <summary>
    /// Last chest counts seen by Update; a difference from DataManager triggers that row's Init.
    /// </summary>
    int greencount, redcount, goldcount;

    /// <summary>
    /// True from OpenBox until Update sees the Open animation finish, so rewards are granted once
    /// per opening.
    /// </summary>
    bool checkOpen;

    AnimatorStateInfo boxAnimState;

    /// <summary>
    /// Hand-off from OpenBox to DelayOpen: which chest index is opening and how many chests it
    /// covers.
    /// </summary>
    int openid;
    int openboxnum;

    /// <summary>
    /// Scratch values written by GetBoxReward for the reward being granted; they carry nothing
    /// between rolls.
    /// </summary>
    ItemIdEnum awardType;
    int count;

    public TeachStep OpenGoldBoxStep;

    /// <summary>
    /// Reused buffer for GetGunProbability, cleared at the start of each call.
    /// </summary>
    private List<BoxGunProperty> SelectBoxGunPropertys = new List<BoxGunProperty>();

    public ShopItem BuyTheBox;

    /// <summary>
    /// 开箱子特效
    /// </summary>
    public Transform awardLight;

    /// <summary>
    /// Rebuilt on every GetEnemyCard call with the card sets that can still be rewarded.
    /// </summary>
    public List<EnemyCardMess> enemyCardList;

    private void Awake()
    {
        // Cached once before any tween moves the remind button, so closing the popup always
        // returns it to the same spot.
        remindpos = new Vector3(RemindBtn.transform.position.x, RemindBtn.transform.position.y, -350);
    }

    private void OnEnable()
    {
        // Each time the panel shows, clicks are unlocked and the remind popup is reset to hidden,
        // zero-scaled and parked at remindpos.
        DataManager.Instance.isClickBtn = true;
        UIManager.mInstance.PushUIPanelStack(EnumUIType.PanelBox);
        checkOpen = false;
        RemindImgBtn.transform.localScale = Vector3.zero;
        RemindImgBtn.transform.position = remindpos;
        RemindImgBtn.gameObject.SetActive(false);
        // A diamond purchase through BuyTheBox refreshes the chest rows. OnDisable unhooks this so
        // the shop item does not call into a hidden panel.
        BuyTheBox.DiamondSuccessAction = BoxPanelInit;
    }

    private void OnDisable()
    {
        BuyTheBox.DiamondSuccessAction = null;
    }

    // Use this for initialization
    void Start()
    {
        // All five buttons share OnButtonClick, which tells them apart by the clicked GameObject.
        EventTriggerListener.Get(openBox1.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(openBox2.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(openBox3.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(RemindBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(RemindImgBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);

        BoxPanelInit();

        DataManager.Instance.OpenScreenAdvertisement(OpenScreenAd);

        if (DataManager.Instance.isNeedGuide)
        {
            // The tutorial fires only on chapters 1, 4 and 6, and only until the matching flag is
            // set, which OpenNBox does after the first opening there.
            if ((DataManager.Instance.savePassChapterI == 1 && !PlayerPrefsExtend.Instance().isTeachFirstOpenBox)
                || (DataManager.Instance.savePassChapterI == 4 && !PlayerPrefsExtend.Instance().isTeachSecondOpenBox)
                || DataManager.Instance.savePassChapterI == 6 && !PlayerPrefsExtend.Instance().isTeachThirdOpenBox)
            {
                //新手向导，需要开一次箱子
                if (DataManager.Instance.GoldBoxNum == 0)
                {
                    // Grants a free gold chest so the guided opening has one to use.
                    Payment.Instance.AddItem(ItemIdEnum.金宝箱, 1);
                }

                // With several gold chests, the gold row is pinned to opening one and its plus and
                // minus buttons are hidden, so the guide opens exactly one.
                if (DataManager.Instance.GoldBoxNum > 1)
                {
                    boxchild[2].OpenBoxNum = 1;
                    boxchild[2].OpenBoxNumTxt.text = "1";
                    boxchild[2].AddButton.SetActive(false);
                    boxchild[2].ReduceButton.SetActive(false);
                }

                DataManager.Instance.ContiuneGuide(OpenGoldBoxStep);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Counts are polled every frame because other code changes them, such as a diamond
        // purchase or DelayOpen spending chests. The row is re-shown before its Init.
        if (greencount != DataManager.Instance.GreenBoxNum)
        {
            boxchild[0].gameObject.SetActive(true);
            greencount = DataManager.Instance.GreenBoxNum;
            boxchild[0].Init();
        }

        if (redcount != DataManager.Instance.RedBoxNum)
        {
            boxchild[1].gameObject.SetActive(true);
            redcount = DataManager.Instance.RedBoxNum;
            boxchild[1].Init();
        }

        if (goldcount != DataManager.Instance.GoldBoxNum)
        {
            boxchild[2].gameObject.SetActive(true);
            goldcount = DataManager.Instance.GoldBoxNum;
            boxchild[2].Init();
        }

        if (checkOpen)
        {
            // Reads layer 0 of the opening chest's animator. normalizedTime reaches 1 once the
            // Open clip has played through, and checkOpen is cleared first so the rewards cannot
            // repeat on the next frame.
            boxAnimState = boxAnims[openid].GetCurrentAnimatorStateInfo(0);
            if (boxAnimState.IsName("Open") && boxAnimState.normalizedTime >= 1)
            {
                checkOpen = false;
                DelayOpen();
                BoxPanelInit();
            }
        }
    }

    void DelayOpen()
    {
        // Rewards are granted before the chests are spent, and case N spends the chest kind at
        // boxchild index N. Afterwards the animator restarts Idle at time 0, so the next opening
        // plays Open from its start.
        switch (openid)
        {
            case 0:
                OpenNBox(openboxnum);
                Payment.Instance.UseItem(ItemIdEnum.绿宝箱, openboxnum, ItemIdFor.绿宝箱);
                break;

            case 1:
                OpenNBox(openboxnum);
                Payment.Instance.UseItem(ItemIdEnum.红宝箱, openboxnum, ItemIdFor.红宝箱);
                break;

            case 2:
                OpenNBox(openboxnum);
                Payment.Instance.UseItem(ItemIdEnum.金宝箱, openboxnum, ItemIdFor.金宝箱);
                break;
        }

        boxAnims[openid].Play("Idle", -1, 0);
    }

    /// <summary>
    /// 点击事件
    /// </summary>
    void OnButtonClick(GameObject go, System.Object _args, params object[] _params)
    {
        // The popup is handled before the isClickBtn gate because opening it clears that flag. It
        // closes only when fully scaled to one, so a click during its opening tween is ignored,
        // and the closing tween restores isClickBtn when it ends.
        if (go == RemindImgBtn.gameObject)
        {
            if (RemindImgBtn.transform.localScale == Vector3.one)
            {
                SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
                SDKManager.instance.SetGameButton("PanelBoxRemind", "click", "按钮点击");
                RemindImgBtn.transform.DOScale(Vector3.zero, 0.3f).OnComplete(delegate { RemindImgBtn.gameObject.SetActive(false); DataManager.Instance.isClickBtn = true; });
                RemindImgBtn.transform.DOMove(remindpos, 0.3f, false);
            }
        }
        // Chest and remind clicks are ignored while an opening or the remind popup holds the lock.
        if (DataManager.Instance.isClickBtn)
        {
            if (go == openBox1.gameObject)
            {
                SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
                // GetBoxReward reads curBoxType later, after the animation, to choose the reward
                // table, so it must be set here.
                curBoxType = ItemIdEnum.绿宝箱;
                OpenBox(0, boxchild[0].OpenBoxNum);
            }
            else if (go == openBox2.gameObject)
            {
                SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
                curBoxType = ItemIdEnum.红宝箱;
                OpenBox(1, boxchild[1].OpenBoxNum);
            }
            else if (go == openBox3.gameObject)
            {
                SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
                curBoxType = ItemIdEnum.金宝箱;
                OpenBox(2, boxchild[2].OpenBoxNum);
            }
            else if (go == RemindBtn.gameObject)
            {
                // Locks other clicks until the popup is closed. It then grows the popup with an
                // overshoot while moving it to the centre at the same depth.
                DataManager.Instance.isClickBtn = false;
                SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
                RemindImgBtn.gameObject.SetActive(true);
                RemindImgBtn.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
                RemindImgBtn.transform.DOLocalMove(new Vector3(0, 0, remindpos.z), 0.3f, false);
            }
        }
    }

    /// <summary>
    /// 箱子界面初始化
    /// </summary>
    void BoxPanelInit()
    {
        // Types follow the same index order as the buttons and animators, which OpenBox and
        // DelayOpen rely on.
        boxchild[0].BoxType = ItemIdEnum.绿宝箱;
        boxchild[1].BoxType = ItemIdEnum.红宝箱;
        boxchild[2].BoxType = ItemIdEnum.金宝箱;

        for (int i = 0; i < boxchild.Count; i++)
        {
            boxchild[i].max = max;
            boxchild[i].Init();
        }
    }

    void GoToShop()
    {
        // Closes the panel on top of the UI stack and opens the shop on its currency page.
        UIManager.mInstance.CloseUI(UIManager.mInstance.GetPopUIPanelStack());
        DataManager.Instance.storePanelState = StorePanelState.货币界面;
        UIManager.mInstance.OpenUI(EnumUIType.PanelShop);
    }

    /// <summary>
    /// 开箱子
    /// </summary>
    void OpenBox(int boxId, int num)
    {
        // Missing chests are bought at price times shortfall. For example, 1 owned, 3 requested
        // and a price of 50 cost 100 diamonds and add 2 chests, so DelayOpen can later spend all
        // 3. Both casts add boxId to the green entry, so ItemIdEnum and ItemIdFor need green, red
        // and gold as consecutive values.
        if (boxchild[boxId].BoxCount < num)
        {
            //箱子数量不够，用钻石开
            if (Payment.Instance.UseItem(ItemIdEnum.钻石, boxchild[boxId].Price * (num - boxchild[boxId].BoxCount), (ItemIdFor)(ItemIdFor.绿宝箱 + boxId), EnumUIType.PanelBox, GoToShop, BoxPanelInit))
            {
                Payment.Instance.AddItem((ItemIdEnum)(ItemIdEnum.绿宝箱 + boxId), num - boxchild[boxId].BoxCount);
            }
            else
            {
                // The diamond payment did not go through, so nothing is locked and no animation
                // starts. GoToShop and BoxPanelInit were handed to that payment call as callbacks.
                return;
            }
        }

        // Clicks stay locked through the animation so a second opening cannot overwrite openid and
        // openboxnum mid-play.
        DataManager.Instance.isClickBtn = false;

        openid = boxId;
        openboxnum = num;
        // The reward light appears 2.2 seconds after the Open animation starts.
        MyTool.SetCoroutine(this, () => {
            awardLight.gameObject.SetActive(true);
        }, 2.2f);
        checkOpen = true;
        boxAnims[openid].Play("Open", -1, 0);
    }

    /// <summary>
    /// 开多个箱子
    /// </summary>
    void OpenNBox(int num)
    {
        // On a tutorial chapter, one chest's roll is replaced by a fixed gun-card reward and the
        // tutorial flag is saved, so this happens once. With num at 1, the loop below then rolls
        // nothing.
        if (DataManager.Instance.savePassChapterI == 1 && !PlayerPrefsExtend.Instance().isTeachFirstOpenBox)
        {
            num--;
            DataManager.Instance.GetRewardThings(ItemIdEnum.枪械卡, 2, 0);
            PlayerPrefsExtend.Instance().isTeachFirstOpenBox = true;

            PlayerPrefsExtend.Instance().SaveGuideInfo();

        }
        if (DataManager.Instance.savePassChapterI == 4 && !PlayerPrefsExtend.Instance().isTeachSecondOpenBox)
        {
            num--;
            DataManager.Instance.GetRewardThings(ItemIdEnum.枪械卡, 2, 0);
            PlayerPrefsExtend.Instance().isTeachSecondOpenBox = true;

            PlayerPrefsExtend.Instance().SaveGuideInfo();


        }
        if (DataManager.Instance.savePassChapterI == 6 && !PlayerPrefsExtend.Instance().isTeachThirdOpenBox)
        {
            num--;
            DataManager.Instance.GetRewardThings(ItemIdEnum.枪械卡, 1, 6);
            PlayerPrefsExtend.Instance().isTeachThirdOpenBox = true;

            PlayerPrefsExtend.Instance().SaveGuideInfo();


        }

        DataManager.Instance.CloseGuide();

        // All rolls accumulate before PanelGetSomething opens once to show them together.
        for (int i = 0; i < num; i++)
        {
            DataManager.Instance.awardPanelType = OpenAwardPanelType.UI中;
            GetBoxReward();
        }

        UIManager.mInstance.OpenUI(EnumUIType.PanelGetSomething);
    }

    void GetBoxReward()
    {
        switch (curBoxType)
        {
            //绿宝箱
            case ItemIdEnum.绿宝箱:
                // A single roll from 0 to 99 decides the reward: 0-49 coins (50%), 50-59 diamonds
                // (10%), 60-89 experience (30%) and 90-99 an enemy card (10%). At level 3, coins
                // give 200 + 150 = 350.
                int rn_g = UnityEngine.Random.Range(0, 100);
                if (rn_g < 50)
                {
                    //获得金币
                    count = 200 + 50 * DataManager.Instance.playerLevel;
                    awardType = ItemIdEnum.金币;
                    DataManager.Instance.GetRewardThings(awardType, count);
                }
                else if (rn_g < 60)
                {
                    //获得钻石
                    count = 20 + 5 * DataManager.Instance.playerLevel;
                    awardType = ItemIdEnum.钻石;
                    DataManager.Instance.GetRewardThings(awardType, count);
                }
                else if (rn_g < 90)
                {
                    //获得经验
                    count = 20 + 8 * DataManager.Instance.playerLevel;
                    awardType = ItemIdEnum.经验;
                    DataManager.Instance.GetRewardThings(awardType, count);
                }
                else
                {
                    //怪物卡
                    GetEnemyCard();
                }
                break;
            //红宝箱
            case ItemIdEnum.红宝箱:
                // The integer Range excludes its upper bound, so a red chest gives 1 or 2 rolls.
                // Each roll splits 0 to 99 into bands of 15, 10, 10, 10, 10, 10, 10, 5, 10 and 10
                // in the order below.
                int rollCount = UnityEngine.Random.Range(1, 3);
                for (int i = 0; i < rollCount; i++)
                {
                    int rn_r = UnityEngine.Random.Range(0, 100);
                    if (rn_r < 15)
                    {
                        //获得金币
                        count = 300 + 120 * (DataManager.Instance.playerLevel - 1);
                        // Level 1 gives 300 coins, and each further level adds 120.
                        awardType = ItemIdEnum.金币;
                        DataManager.Instance.GetRewardThings(awardType, count);
                    }
                    else if (rn_r < 25)
                    {
                        //获得钻石
                        int index = 0;
                        // Up to level 5, the step index is drawn from 0 to level minus 1; above
                        // that, from the last three levels. For example, level 8 draws 5, 6 or 7
                        // and pays 110, 125 or 140 diamonds.
                        if (DataManager.Instance.playerLevel <= 5)
                        {
                            index = UnityEngine.Random.Range(0, DataManager.Instance.playerLevel);
                        }
                        else
                        {
                            index = UnityEngine.Random.Range(DataManager.Instance.playerLevel - 3, DataManager.Instance.playerLevel);
                        }
                        count = 35 + 15 *index;
                        awardType = ItemIdEnum.钻石;
                        DataManager.Instance.GetRewardThings(awardType, count);
                    }
                    else if (rn_r < 35)
                    {
                        //获得经验
                        count = 35 + 15 * DataManager.Instance.playerLevel;
                        awardType = ItemIdEnum.经验;
                        DataManager.Instance.GetRewardThings(awardType, count);
                    }
                    else if (rn_r < 45)
                    {
                        //怪物卡
                        GetEnemyCard();
                    }
                    else if (rn_r < 55)
                    {
                        //枪械
                        GetGunProbability();
                    }
                    else if (rn_r < 65)
                    {
                        //道具补充
                        count = 1;
                        awardType = ItemIdEnum.手雷;
                        DataManager.Instance.GetRewardThings(awardType, count);
                    }
                    else if (rn_r < 75)
                    {
                        //道具补充
                        count = 1;
                        awardType = ItemIdEnum.药剂;
                        DataManager.Instance.GetRewardThings(awardType, count);
                    }
                    else if (rn_r < 80)
                    {
                        //道具补充
                        count = 1;
                        awardType = ItemIdEnum.复活卡;
                        DataManager.Instance.GetRewardThings(awardType, count);
                    }
                    else if (rn_r < 90)
                    {
                        //道具补充
                        count = 1;
                        awardType = ItemIdEnum.双倍经验;
                        DataManager.Instance.GetRewardThings(awardType, count);
                    }
                    else
                    {
                        //道具补充
                        count = 1;
                        awardType = ItemIdEnum.双倍金币;
                        DataManager.Instance.GetRewardThings(awardType, count);
                    }
                }
                break;
            //金宝箱
            case ItemIdEnum.金宝箱:
                // A gold chest gives 2 or 3 gun cards, each drawn separately.
                int gunCardCount = UnityEngine.Random.Range(2, 4);
                for (int i = 0; i < gunCardCount; i++)
                {
                    GetGunProbability();
                }
                break;
        }
    }

    /// <summary>
    /// 获得怪物卡
    /// </summary>
    private void GetEnemyCard()
    {
        // A set is eligible when it is not yet claimed and still misses at least one card; the
        // inner break adds each set once.
        enemyCardList.Clear();
        for (int i = 0; i < DataManager.Instance.enemyCard.Length; i++)
        {
            if (!DataManager.Instance.enemyCard[i].isGet)
            {
                for (int j = 0; j < DataManager.Instance.enemyCard[i].enemyCards.Length; j++)
                {
                    if (!DataManager.Instance.enemyCard[i].enemyCards[j].isHave)
                    {
                        enemyCardList.Add(DataManager.Instance.enemyCard[i]);
                        break;
                    }
                }
            }
        }

        // A random eligible set's cardId is granted. When every set is complete or claimed, a gun
        // card is given instead, so the roll always yields something.
        if (enemyCardList.Count != 0)
        {
            int n = UnityEngine.Random.Range(0, enemyCardList.Count);
            DataManager.Instance.GetRewardThings(ItemIdEnum.怪物卡, 1, enemyCardList[n].cardId);
        }
        else
        {
            GetGunProbability();
        }
    }

    void GetGunProbability()
    {
        SelectBoxGunPropertys.Clear();

        //选取相应几率信息
        for (int i = 0; i < DataManager.Instance.BoxGunInfoConfig.Length; i++)
        {
            // Only the first config entry whose openStep matches the current gold-chest step
            // supplies the odds.
            if (DataManager.Instance.BoxGunInfoConfig[i].openStep == DataManager.Instance.openGoldBoxStep)
            {
                for (int j = 0; j < DataManager.Instance.BoxGunInfoConfig[i].curBoxGunProperty.Length; j++)
                {
                    SelectBoxGunPropertys.Add(DataManager.Instance.BoxGunInfoConfig[i].curBoxGunProperty[j]);
                }
                break;
            }
        }

        //几率排序
        PropertySort(SelectBoxGunPropertys);

        // Odds are read as percentages scaled by 100 against a draw from 0 to 9999. Sorted odds of
        // 60, 30 and 10 give running totals of 6000, 9000 and 10000, so a draw of 7500 picks the
        // second entry.
        int idx = UnityEngine.Random.Range(0, 10000);   //选取几率下标

        //几率信息累加，小于基数时break;
        int SumProperty = 0;
        for (int i = 0; i < SelectBoxGunPropertys.Count; i++)
        {
            SumProperty += SelectBoxGunPropertys[i].property * 100;
            if (idx <= SumProperty)
            {
                // From here on, idx holds the chosen odds entry's index rather than the draw.
                idx = i;
                break;
            }
        }

        //在枪械星级中随机选取一个枪械
        int gunid = 0;
        // A gun of the chosen star rating is drawn uniformly from that rating's gun list; if no
        // star entry matches, gunid stays 0.
        for (int i = 0; i < DataManager.Instance.BoxGunStarPropertys.Length; i++)
        {
            if (SelectBoxGunPropertys[idx].gunStar == DataManager.Instance.BoxGunStarPropertys[i].gunStar)
            {
                idx = UnityEngine.Random.Range(0, DataManager.Instance.BoxGunStarPropertys[i].gunId.Length);
                gunid = DataManager.Instance.BoxGunStarPropertys[i].gunId[idx];
                break;
            }
        }

        DataManager.Instance.GetRewardThings(ItemIdEnum.枪械卡, 1, gunid);
    }

    /// <summary>
    /// 宝箱中抽取枪械几率降序排序
    /// </summary>
    /// <param name="guns"></param>
    void PropertySort(List<BoxGunProperty> guns)
    {
        // Bubble sort that moves larger property values toward the front, giving descending order
        // in place; a null list is left untouched.
        if (guns == null)
        {
            return;
        }

        BoxGunProperty tmp = null;
        for (int i = 0; i < guns.Count - 1; i++)
        {
            for (int j = guns.Count - 1; j > i; j--)
            {
                if (guns[j].property > guns[j - 1].property)
                {
                    tmp = guns[j - 1];
                    guns[j - 1] = guns[j];
                    guns[j] = tmp;
                }
            }
        }
    }
}
