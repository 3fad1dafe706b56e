/*
 * Drives one enemy-card entry: it shows the three card slots of a cardData record and marks the
 * owned ones. Clicking a slot sends that card's text, owned flag, sprite, slot position and
 * 1-based index to PanelEnemyCard. Once every card is owned, the reward can be claimed one time.
 * All progress lives in cardData, through each card's isHave and the record's isGet, and claiming
 * saves it through DataManager.
 */
using UnityEngine;
using UnityEngine.UI;
using ZENBETOR;

public class EnemyCardItem : MonoBehaviour {

    public EnemyCardMess cardData;
    public Button card1;
    public Button card2;
    public Button card3;
    public Image card1Icon;
    public Image card2Icon;
    public Image card3Icon;
    public Text nameText1;
    public Text nameText2;
    public Text nameText3;
    public Image[] blaskImg;
    public Button getReward;
    public GameObject shadow;  //获得奖励阴影
    public Image[] checkImg;

    /// <summary>
    /// 怪物卡详情
    /// </summary>
    private string cardMess;
    private string cardName;
    private Sprite cardSprite;

    void Start()
    {
        //按钮监听
        EventTriggerListener.Get(card1.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(card2.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(card3.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(getReward.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);

        ShowGetedReward();   //界面显示

        // Only the record whose cardId is 0 fills the detail panel at start, with its first card
        // and slot index 1.
        if(cardData.cardId == 0)
        {
            cardMess = cardData.enemyCards[0].cardMess;
            cardSprite = ImageManager.instance.ReturnImageSprite(EnemyCardImg.怪物卡1).curSprite;
            cardName = cardData.name;
            PanelEnemyCard.self.SetEnemyCardMess(cardMess, cardData.enemyCards[0].isHave, cardSprite, card1.transform, 1, cardName);
        }

        nameText1.text = cardData.name;
        nameText2.text = cardData.name;
        nameText3.text = cardData.name;
    }

    void Update()
    {
    }

    private void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        int id = _params.Length == 0 ? 0 : (int)_params[0];
        // The sender is matched by GameObject reference; each button plays the click sound before
        // its action.
        if(go == card1.gameObject)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            ShowEnemyCardMess(0, card1.transform);
        }

        if(go == card2.gameObject)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            ShowEnemyCardMess(1, card2.transform);
        }

        if (go == card3.gameObject)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            ShowEnemyCardMess(2, card3.transform);
        }

        if(go == getReward.gameObject)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            GetReward();
        }
    }

    /// <summary>
    /// 显示怪物卡详情
    /// </summary>
    /// <param name="id"></param>
    ///  <param name="tran"></param>
    private void ShowEnemyCardMess(int id, Transform tran)
    {
        // id is the 0-based array index, and the panel receives id + 1, so the card2 slot (id 1)
        // shows as 2. The sprite comes from cardId, so all three slots share one image.
        cardMess = cardData.enemyCards[id].cardMess;
        cardSprite = ImageManager.instance.ReturnImageSprite((EnemyCardImg)cardData.cardId).curSprite;
        cardName = cardData.name;
        PanelEnemyCard.self.SetEnemyCardMess(cardMess, cardData.enemyCards[id].isHave, cardSprite, tran, id +1, cardName);
    }

    /// <summary>
    /// 领取奖励
    /// </summary>
    private void GetReward()
    {
        if(cardData.isGet == false)
        {
            // Counts owned cards and claims only when every card is owned; with 2 of 3 owned
            // nothing happens.
            int num = 0;
            for (int i = 0; i < cardData.enemyCards.Length; i++)
            {
                if (cardData.enemyCards[i].isHave == true)
                {
                    num++;
                }
            }
            if (num == cardData.enemyCards.Length)
            {
                // isGet is set before the refresh so ShowGetedReward shows the shadow and disables
                // the button, and only then is the state saved.
                cardData.isGet = true;
                GetCardAward(cardData.rewardTy, cardData.rewardNum);
                ShowGetedReward();
                DataManager.Instance.SaveEnemyCardData();
            }
        }
    }

    /// <summary>
    /// 获得奖励东西
    /// </summary>
    /// <param name="at"></param>
    /// <param name="count"></param>
    private void GetCardAward(ItemIdEnum at, int count)
    {
        DataManager.Instance.GetRewardThings(at, count, -1);
    }

    /// <summary>
    /// 显示领取的奖励
    /// </summary>
    private void ShowGetedReward()
    {
        card1Icon.sprite = ImageManager.instance.ReturnImageSprite((EnemyCardImg)cardData.cardId).curSprite;
        card2Icon.sprite = ImageManager.instance.ReturnImageSprite((EnemyCardImg)cardData.cardId).curSprite;
        card3Icon.sprite = ImageManager.instance.ReturnImageSprite((EnemyCardImg)cardData.cardId).curSprite;

        // Starts true and is cleared by any unowned card, so it ends true only when all cards are
        // owned and nothing has been claimed yet.
        getReward.interactable = true;
        for (int i = 0; i < cardData.enemyCards.Length; i++)
        {
            if (cardData.enemyCards[i].isHave)
            {
                // blaskImg and checkImg are indexed by card position, so each needs at least as
                // many entries as enemyCards.
                blaskImg[i].gameObject.SetActive(false);
                checkImg[i].gameObject.SetActive(true);
            }

            if (cardData.enemyCards[i].isHave == false)
            {
                getReward.interactable = false;
            }
        }

        if (cardData.isGet)
        {
            shadow.SetActive(true);
            getReward.interactable = false;
        }


        //可领取时排到最前
        if (getReward.interactable)
        {
            // Moves a claimable entry to the top of its parent's child order.
            this.transform.SetAsFirstSibling();
        }
    }
}
