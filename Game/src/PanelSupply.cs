/*
 * Runs the supply-crate screen as a three-state cycle kept in PlayerPrefsExtend.curSupplyState:
 * choose crates, wait while a truck counts down, then collect. SetPanelInit lays out the page for
 * the current state. It is called again whenever the state changes: from Update when the countdown
 * ends and from GetSupplys after collecting. Clicks go through OnButtonClick, which CreateSupplyIt
 * blocks via DataManager.isClickBtn while a crate animation runs. Picks live in SupplyItem.isGet
 * until SaveSupply copies them into DataManager.mySupplyIsGet by matching supplyType; ShowAward
 * and GetSupplys read them back from there.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Security.Policy;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using Game.UI;
using Tool;

public class PanelSupply : MonoBehaviour {

    /// <summary>
    /// Ad slot ID passed as the first argument to DataManager.OnVideoGiftPackgeClick when the
    /// collect button is pressed; an Inspector value replaces the default of -4.
    /// </summary>
    [CNName("播放视频广告ID")]
    [SerializeField]
    private int BtnAd = -4;

    #region init
    public Button ExitBtn;
    public Button VIPBtn;

    public Text Title;
    public GameObject IntransitPage;
    public GameObject OuttransitPage;

    public GameObject GetSupply;
    public GameObject car;
    public GameObject awardObj;
    public Transform awardTran;
    public Transform carTran;
    /// <summary>
    /// Truck's starting local position, captured in Awake; ShowCarMove always offsets from it
    /// rather than from the truck's current position, so repeated calls don't add up.
    /// </summary>
    Vector3 carPos;
    public Transform hoursTran;
    /// <summary>
    /// Distance between the truck and the destination marker, truncated to a whole number in Awake;
    /// ShowCarMove splits it into timeCount steps.
    /// </summary>
    int distance;

    public Button entrueBtn;
    public Button getBtn;
    public Transform supplyPos;//补给飞行的目标坐标
    public float moveTime;
    /// <summary>
    /// One entry per crate; the index into this array is the click parameter each crate button
    /// sends, and the values in the list from GetSupplyIsChoice are used as indices into it.
    /// </summary>
    public SupplyItem[] supplyItems;

    /// <summary>
    /// Inspector-set data for one crate: its reward type, its button, the prefab that flies out
    /// when it is opened, the sprite shown on that prefab, and isGet, set once the crate's pick
    /// animation completes.
    /// </summary>
    [Serializable]
    public class SupplyItem
    {
        public ItemIdEnum supplyType;
        public Button supplyBtn;
        public GameObject supplieIt;
        public Sprite sprite;
        public bool isGet;
    }

    /// <summary>
    /// Crates still allowed this round: set in Start to 2 for VIP and 1 otherwise, and decremented
    /// only when a crate's flight animation completes.
    /// </summary>
    int getCount = 0;

    /// <summary>
    /// Countdown length handed to TimeCalculagraph, and also the number of steps the truck path is
    /// divided into.
    /// </summary>
    public int timeCount = 24;
    long cutTime = 0;
    public Text CutTimeText;
    public Text transitTip;
    public long timeScale = 0;//时间刻度
    /// <summary>
    /// Set once the in-transit layout has spawned reward icons, so that the arrival layout, reached
    /// by calling SetPanelInit again, does not spawn a second copy under awardTran.
    /// </summary>
    bool isAwardShown = false;
    private void Awake()
    {
        // Awake runs before Start, so distance and carPos are ready before the first ShowCarMove.
        // Example: truck at x 0 and marker at x -480 give distance 480, since Vector3.Distance is
        // never negative.
        distance = (int)Vector3.Distance(carTran.localPosition, hoursTran.localPosition);
        carPos = carTran.localPosition;
    }

    /// <summary>
    /// Recomputed on every ShowCarMove as an integer division, so any remainder of distance is
    /// dropped.
    /// </summary>
    private int unitLength;//一小时的像素长度
    #endregion
    #region 页面初始化
    /// <summary>
    /// Clicks are re-enabled here because CreateSupplyIt leaves isClickBtn false until its
    /// animation completes.
    /// </summary>
    private void OnEnable()
    {
        DataManager.Instance.isClickBtn = true;
        Singleton<UIManager>.mInstance.PushUIPanelStack(EnumUIType.PanelSupply);
    }
    void Start ()
    {
        EventTriggerListener.Get(ExitBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(entrueBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(getBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(VIPBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        for (var i = 0; i < supplyItems.Length; i++)
        {
            // Each crate's handler receives its array index as the extra parameter that
            // OnButtonClick reads as supplyIndex.
            EventTriggerListener.Get(supplyItems[i].supplyBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick, i);
        }
        // Read once in Start, so buying VIP while the panel stays open does not raise the pick
        // count.
        getCount = DataManager.Instance.isBuyVip ? 2 : 1;
        SetPanelInit();

    }
    void SetPanelInit()
    {
        // Rebuilds the layout from curSupplyState; called from Start, from Update once the
        // countdown ends, and from GetSupplys after collecting.
        switch(PlayerPrefsExtend.Instance().curSupplyState)
        {
            case SupplyState.未领取:
                #region 领取之前
                IntransitPage.SetActive(false);
                OuttransitPage.SetActive(true);
                VIPBtn.gameObject.SetActive(!DataManager.Instance.isBuyVip);
                Title.gameObject.SetActive(true);
                // Two blank lines separate the base prompt from the VIP upsell text, which VIP
                // players don't get.
                Title.text = LanguageManager.instance.GetLanguageText("Get-Supply") + "\n\n" + (DataManager.Instance.isBuyVip ? string.Empty : LanguageManager.instance.GetLanguageText("VIP-Supply"));
                entrueBtn.gameObject.SetActive(false);
                List<int> tempList = new List<int>();
                // refreshSupplyTime is stored as a tick string, and long.Parse throws if it is not
                // a number. Once the current tick count passes it, true goes to GetSupplyIsChoice
                // and a new refresh time is saved; otherwise false is passed.
                if (DateTimeOffset.Now.Ticks > long.Parse(PlayerPrefsExtend.Instance().refreshSupplyTime))
                {
                    tempList = PlayerPrefsExtend.Instance().GetSupplyIsChoice(4, true);
                    PlayerPrefsExtend.Instance().SaverefreshSupplyTime();
                }
                else
                {
                    tempList = PlayerPrefsExtend.Instance().GetSupplyIsChoice(4, false);
                }
                // All crates are hidden first, so only the indices in tempList end up visible;
                // each index must lie within supplyItems or the lookup throws.
                for (var i = 0; i < supplyItems.Length; i++)
                {
                    supplyItems[i].supplyBtn.gameObject.SetActive(false);
                }
                for (var i = 0; i < tempList.Count; i++)
                {
                    supplyItems[tempList[i]].supplyBtn.gameObject.SetActive(true);
                }
                break;
            #endregion
            case SupplyState.运输中:
                #region 运输中
                getBtn.gameObject.SetActive(false);
                IntransitPage.SetActive(true);
                OuttransitPage.SetActive(false);
                transitTip.text = LanguageManager.instance.GetLanguageText("Supply-IsComing");
                // ShowAward instantiates a new icon per picked reward every time it runs, hence
                // the flag set next.
                ShowAward();
                isAwardShown = true;
                break;
            #endregion
            case SupplyState.到货://到达   领取
                getBtn.gameObject.SetActive(true);
                IntransitPage.SetActive(true);
                OuttransitPage.SetActive(false);
                if(!isAwardShown)
                {
                    ShowAward();
                }
                transitTip.text = LanguageManager.instance.GetLanguageText("Supply-Get");
                // Passing 0 puts the truck at the far end: with distance 480 and timeCount 24 it
                // sits 24 * 20 = 480 units left of carPos.
                ShowCarMove(0);
                getBtn.gameObject.SetActive(true);
                // Hides the countdown's parent object, since no time remains.
                CutTimeText.transform.parent.gameObject.SetActive(false);


                break;
        }
    }
   
    #endregion
    void Update()
    {
        if (PlayerPrefsExtend.Instance().curSupplyState == SupplyState.运输中)
        {
            // The remaining time is recomputed every frame from the saved start time rather than
            // counted down locally; the int ShowTime returns is what positions the truck.
            cutTime = DataManager.Instance.TimeCalculagraph(PlayerPrefsExtend.Instance().lastGetSupplyTime, timeScale,timeCount);
            int i = DataManager.Instance.ShowTime(cutTime, CutTimeText, TiemUnit.时);
            ShowCarMove(i);
            // At zero or below, the state flips to arrival and the page is rebuilt; after that
            // this branch no longer runs, because the state no longer matches.
            if (cutTime <= 0)//补给送到家
            {
                PlayerPrefsExtend.Instance().curSupplyState = SupplyState.到货;
                SetPanelInit();
            }
        }

       
    }
    #region 按钮点击事件
    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        // Crate buttons pass their index as the first param. The other buttons pass none, so
        // supplyIndex falls back to 0. The supply-button test below therefore compares against crate 0 for
        // them, which is why it is an independent if.
        var supplyIndex = _params.Length == 0 ? 0 : (int)_params[0];
        // Blocks every button while a crate animation is running; see CreateSupplyIt.
        if (!DataManager.Instance.isClickBtn) { return; }
        if (go == ExitBtn.gameObject)
        {
            SetBack();
        }
        if (go == supplyItems[supplyIndex].supplyBtn.gameObject)
        {
            // A crate already marked as picked ignores further clicks.
            if (!supplyItems[supplyIndex].isGet)
            {
                CreateSupplyIt(supplyItems[supplyIndex].supplieIt, supplyItems[supplyIndex].supplyBtn.gameObject.transform, supplyIndex);
            }

        }
        // Confirming saves the picks and starts the countdown before the panel closes, so the next
        // open shows the in-transit layout.
        if (go == entrueBtn.gameObject)
        {
            SaveSupply();
            SetBack();
        }
        if (go == getBtn.gameObject)
        {
            // Rewards are not granted here; GetSupplys is handed over as the callback and
            // VideoAdFailed as the failure handler.
            DataManager.Instance.OnVideoGiftPackgeClick(BtnAd, GetSupplys, DataManager.Instance.VideoAdFailed);
        }
        if (go == VIPBtn.gameObject)
        {
            GotoShop();
        }
    }
    void GotoShop()
    {
        // Closes the panel on top of the UI stack and sets storePanelState to the VIP page before
        // OpenUI opens the shop.
        Singleton<UIManager>.mInstance.CloseUI(Singleton<UIManager>.mInstance.GetPopUIPanelStack());
        DataManager.Instance.storePanelState = StorePanelState.VIP购买;
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelShop);
    }
    /// <summary>
    /// 显示在补给界面上的奖励物品
    /// </summary>
    void ShowAward()
    {
        // For each reward type saved as picked, finds the crate with the same supplyType, flags it
        // and adds an icon under awardTran. Card types use their own prefab and set the sprite on
        // its cardImg child; other types use awardObj and set the sprite on its root Image.
        for (int i = 0; i < DataManager.Instance.mySupplyIsGet.Length; i++)
        {
            if (DataManager.Instance.mySupplyIsGet[i].isGet)
            {
                for (int j = 0; j < supplyItems.Length; j++)
                {
                    if(DataManager.Instance.mySupplyIsGet[i].supplyType == supplyItems[j].supplyType)
                    {
                        supplyItems[j].isGet = true;
                        if(supplyItems[j].supplyType == ItemIdEnum.怪物卡 || supplyItems[j].supplyType == ItemIdEnum.枪械卡)
                        {
                            GameObject go = Instantiate(supplyItems[j].supplieIt, awardTran.localPosition, Quaternion.identity);//显示补给出来的奖励
                            go.transform.SetParent(awardTran);
                            go.transform.localScale = Vector3.one;
                            go.transform.Find("cardImg").gameObject.GetComponent<Image>().sprite = supplyItems[j].sprite;
                        }
                        else
                        {
                            GameObject go = Instantiate(awardObj, awardTran.localPosition, Quaternion.identity);
                            go.transform.SetParent(awardTran);//显示补给出来的奖励
                            go.transform.localScale = Vector3.one;
                            go.transform.GetComponent<Image>().sprite = supplyItems[j].sprite;
                        }
                    }
                    else
                    {
                        supplyItems[j].isGet = false;
                    }
                }              
            }
        }
    }
    public void GetSupplys()
    {
        // Grants each saved pick once with quantity 1, clears its saved flag and opens
        // PanelGetSomething for it. It then clears every crate flag, returns the state to
        // choosing, persists the cleared flags and redraws. With no saved picks nothing is
        // granted, but the state still resets.
        SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
        DataManager.Instance.awardPanelType = OpenAwardPanelType.UI中;
        for (int i = 0; i < DataManager.Instance.mySupplyIsGet.Length; i++)
        {
            if (DataManager.Instance.mySupplyIsGet[i].isGet) 
            {
                DataManager.Instance.GetRewardThings(DataManager.Instance.mySupplyIsGet[i].supplyType, 1, -1);
                DataManager.Instance.mySupplyIsGet[i].isGet = false;
                Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelGetSomething);
            }
        }
        for (int i = 0; i < supplyItems.Length; i++)
        {
            supplyItems[i].isGet = false;
        }
        PlayerPrefsExtend.Instance().curSupplyState = SupplyState.未领取;
        PlayerPrefsExtend.Instance().SaveSupplyIsGet();
        SetPanelInit();

    }
    /// <summary>
    /// 抽取物资动画
    /// </summary>
    public void CreateSupplyIt(GameObject obj,Transform tran,int i)
    {
        // getCount gates the pick. With picks left, the crate animates and is counted only at the
        // end of the animation. With none left, VIP players get a message and the others see the
        // VIP button shake.
        if (getCount > 0)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            // Turned back on only in the final OnComplete, so no button responds until the item
            // reaches the truck.
            DataManager.Instance.isClickBtn = false;
            GameObject temp = GameManager.instance.UIPool.SetSpawn(obj, new Vector3(0,0,0), Quaternion.identity, tran, true);//在指定位置实例化出物资
            supplyItems[i].supplyBtn.gameObject.SetActive(false);
            if (supplyItems[i].supplyType == ItemIdEnum.怪物卡 || supplyItems[i].supplyType == ItemIdEnum.枪械卡 )
            {
                temp.transform.Find("cardImg").gameObject.GetComponent<Image>().sprite = supplyItems[i].sprite;
            }
            else
            {
                temp.GetComponent<Image>().sprite = supplyItems[i].sprite;
            }
            // Starts invisible at scale 0 and is reparented under GetSupply, which is then shown,
            // so the scale-up below reveals it.
            temp.transform.localScale = new Vector3(0,0,0);
            temp.transform.SetParent(GetSupply.transform);
            GetSupply.SetActive(true);
            // Cards grow to scale 6 and other rewards to 3, both over moveTime.
            if (supplyItems[i].supplyType == ItemIdEnum.怪物卡 || supplyItems[i].supplyType == ItemIdEnum.枪械卡)
            {
                temp.transform.DOScale(new Vector3(6, 6, 6), moveTime);
            }
            else
            {
                temp.transform.DOScale(new Vector3(3, 3, 3), moveTime);
            }
            // SetUpdate(true) makes this move ignore Time.timeScale. Once it ends and a further
            // 0.5 passes through MyTool.SetCoroutine, the item shrinks and flies to the truck
            // while turning 180 degrees twice.
            temp.transform.DOLocalMove(supplyPos.localPosition, 0.5f).SetUpdate(true).OnComplete(() =>
            {
                MyTool.SetCoroutine(this, () =>
                {
                    temp.transform.DOScale(new Vector3(0, 0, 0), moveTime);//缩小
                    temp.transform.DOMove(car.transform.position, moveTime).OnComplete(() =>
                      {
                          // The pick is recorded only here, by setting isGet and reducing
                          // getCount. Example: a VIP starts with 2, so two crates can complete,
                          // and a third click reaches the else branch.
                          temp.SetActive(false);
                          GetSupply.SetActive(false);
                          DataManager.Instance.isClickBtn = true;
                          supplyItems[i].isGet = true;
                          getCount--;
                      });//飞到卡车位置
                // The confirm button appears as soon as the return flight starts, before the pick
                // is recorded.
                entrueBtn.gameObject.SetActive(true);
                    temp.transform.DORotate(new Vector3(0, 0, 180), 0.2f).SetLoops(2);

                }, 0.5f);
            });
       }
        else
        {
            if (DataManager.Instance.isBuyVip)
            {
                DataManager.Instance.SetSendMessage("Supply-Vip-Tip");
            }
            else
            {
                VIPBtn.transform.DOShakeRotation(1, new Vector3(0, 0, 10), 90, 90, true);
            }
        }
    }

    /// <summary>
    /// 将选择的补给物资保存到本地
    /// </summary>
    void SaveSupply()
    {
        // Copies each crate's isGet onto every saved entry with the same supplyType; saved entries
        // with no matching crate keep their old value.
        for (int i = 0; i < supplyItems.Length; i++)
        {         
            for (int j = 0; j < DataManager.Instance.mySupplyIsGet.Length; j++)
            {
                if(supplyItems[i].supplyType == DataManager.Instance.mySupplyIsGet[j].supplyType)
                {
                    DataManager.Instance.mySupplyIsGet[j].isGet = supplyItems[i].isGet;
                }
            }
        }
        // Switching to transit and storing the current tick count starts the countdown that Update
        // computes from lastGetSupplyTime.
        PlayerPrefsExtend.Instance().curSupplyState = SupplyState.运输中;
        PlayerPrefsExtend.Instance().lastGetSupplyTime = DateTimeOffset.Now.Ticks.ToString();
        PlayerPrefsExtend.Instance().SavelastGetSupplyTime();
        PlayerPrefsExtend.Instance().SaveSupplyIsGet();
    }
    /// <summary>
    /// 重选物资
    /// </summary>
    void BackSupplyChoice()
    {
        SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
        // Clears the pick flag on every crate.
        for (int i = 0; i < supplyItems.Length; i++)
        {
            supplyItems[i].isGet = false;
        }
    }

    void SetBack()
    {
        // The first DeletPopUIPanelStack result is closed and the second is opened, so this panel
        // closes and the one beneath it reopens; the two calls must stay in this order.
        SoundManager.self.SetPlayAudio(UIAudioType.返回);
        Singleton<UIManager>.mInstance.CloseUI(Singleton<UIManager>.mInstance.DeletPopUIPanelStack());
        Singleton<UIManager>.mInstance.OpenUI(Singleton<UIManager>.mInstance.DeletPopUIPanelStack());
    }
    /// <summary>
    /// 倒计时时卡车动画
    /// </summary>
    void ShowCarMove(int num)
    {
        // Example: distance 480 and timeCount 24 give unitLength 20; num 24 leaves the truck at
        // carPos, and num 6 shifts it 18 * 20 = 360 units toward negative x. If distance is below
        // timeCount, unitLength is 0 and the truck never moves; timeCount 0 would divide by zero.
        unitLength = distance / timeCount;
        carTran.localPosition = carPos - new Vector3((timeCount - num) * unitLength, 0, 0);
    }
    #endregion


}
