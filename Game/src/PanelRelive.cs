/*
 * Revive prompt: on enable it sets curGameState to GameState.暂停 and shows the revive content when
 * ReliveCardNum is above zero, otherwise the shop content. When the shop is shown, the shop item's
 * purchase callbacks are hooked so that a purchase can switch the view back to revive. Clicks go
 * through one handler. Either exit button closes this panel and the game panel and opens
 * PanelLost. The revive button spends one revive card, revives the listed NPCs, the game panel and
 * the player, sets the state to GameState.游戏中 and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Logic;

public class PanelRelive : MonoBehaviour {
    //退出按钮
    public Button ReliveExitBtn;
    public Button ShopExitBtn;
    //复活按钮
    public Button ReliveOkBtn;
    public Button ShopOkBtn;
    //复活界面
    public GameObject Relivecontent;
    public GameObject Shopcontent;
    //复活卡片数
    public Text ReliveCardTxt;
    public ShopItem shopItem;

    private void Awake()
    {
        EventTriggerListener.Get(ReliveOkBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(ReliveExitBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(ShopOkBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(ShopExitBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }
    private void OnEnable()
    {
        GameManager.instance.curGameState = GameState.暂停;
        // Reopens the shared isClickBtn gate that other panels clear while their tweens run.
        DataManager.Instance.isClickBtn = true;
        bool isShow = DataManager.Instance.ReliveCardNum > 0;
        ReliveCardTxt.text = DataManager.Instance.ReliveCardNum.ToString();
        Relivecontent.SetActive(isShow);
        Shopcontent.SetActive(!isShow);
        if (!isShow)
        {
            // The callbacks are set only while the shop view is shown. After a purchase,
            // ChangeToRelive re-checks the card count and switches to the revive view once a card
            // exists.
            shopItem.buySuccessAction = () =>
            {
                ChangeToRelive();
            };
            // A diamond success calls UseDiamondPay(false) on the same shop item.
            shopItem.DiamondSuccessAction = () =>
            {
                CheckDiamondRelive();
            };
        }  
    }
    void Start () {
       
    }
    void OnDisable()
    {
    }
	// Update is called once per frame
	void Update () {
    }
    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        int type = _params.Length == 0 ? 0 : (int)_params[0];
        if (go == ReliveExitBtn.gameObject || go == ShopExitBtn.gameObject)
        {          
            GotoFailed();
        }
        //复活
        if (go == ReliveOkBtn.gameObject)
        {
            Relive();
        }
    }
    void ChangeToRelive()
    {
        // Same check as in OnEnable, run again after a purchase has changed ReliveCardNum.
        bool isShow = DataManager.Instance.ReliveCardNum > 0;
        ReliveCardTxt.text = DataManager.Instance.ReliveCardNum.ToString();
        Relivecontent.SetActive(isShow);
        Shopcontent.SetActive(!isShow);
    }
    void CheckDiamondRelive()
    {
        shopItem.UseDiamondPay(false);
    }
    void Relive()
    {
        // If UseItem returns false, the revive stops here and the panel stays open with nothing
        // changed.
        if (!Payment.Instance.UseItem(ItemIdEnum.复活卡, 1, ItemIdFor.复活卡, EnumUIType.None))
        {
            return;
        }
        // Counts only revives where a card was actually spent, because the increment follows the
        // UseItem check.
        DataManager.Instance.ReliveCount++;
        LevelManager.instance.ClearData();

        // Refreshes the count text after the card is spent; with zero cards left, ShowCard leaves
        // the views unchanged.
        ShowCard();
        // The null and empty checks let a level with no NPCs skip the loop; each listed NPC gets
        // SetRelive.
        if (GameManager.instance.curNpc != null && GameManager.instance.curNpc.Count != 0)
        {
            for (int i = 0; i < GameManager.instance.curNpc.Count; i++)
            {
                GameManager.instance.curNpc[i].SetRelive();
            }
        }

        // The game UI is shown again and the player revived before the state returns to 游戏中 and
        // this panel closes.
        Singleton<UIManager>.mInstance.uiGamePanel.UIObj.SetActive(true);
        GameSceneManager.Instance.curMoveController.healthController.SetPlayerRevive();
        GameManager.instance.curGameState = GameState.游戏中;
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelRelive);
    }
    void GotoFailed()
    {
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelRelive);
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.GamePanel);
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelLost);
    }
    void ShowCard()
    {
        // Unlike ChangeToRelive, this updates the panel only when a card remains, so it never
        // switches the shop content on.
        bool isShow = DataManager.Instance.ReliveCardNum > 0;
        if (isShow)
        {
            ReliveCardTxt.text = DataManager.Instance.ReliveCardNum.ToString();
            Relivecontent.SetActive(isShow);
            Shopcontent.SetActive(!isShow);
        }
    }
}
