/*
 * Buy button for a daily box offer: on enable it loads the shop item for ChargeID and hooks up the
 * button, and a click passes that item to the SDK purchase. A successful purchase grants 20 金宝箱,
 * saves gun data, hides this object and its Parent, and stores the daily box time. A failed
 * purchase sends a Buy-Failed message.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyBoxGift : MonoBehaviour
{
    public int ChargeID;                //商品ID
    public Button BuyBtn;               //购买按钮
    public GameObject Parent;           //最大parent
    ShopItemInfoSheet itemdata;
    void OnEnable()
    {
        itemdata = ConfigData.Instance().ShopItemInfoConfig[ChargeID];
        if (Parent != null)
        {
            // When Parent is inactive in the hierarchy, the offer hides itself as well.
            if (!Parent.gameObject.activeInHierarchy)
            {
                this.gameObject.SetActive(false);
            }
        }
        EventTriggerListener.Get(BuyBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        // The isPaying check ignores clicks while a payment is still open, and the callback clears
        // the flag whether the purchase succeeds or fails.
        if (go == BuyBtn.gameObject && !DataManager.Instance.isPaying)
        {
            SDKManager.instance.StartBuyItem(itemdata, (int)itemdata.ID, (int)Singleton<UIManager>.mInstance.GetPopUIPanelStack(), payResult =>
            {
                DataManager.Instance.isPaying = false;
                Debug.Log("购买状态：" + payResult);
                if (payResult)
                {
                    DataManager.Instance.SaveGunsData();
                    if (Parent != null)
                    {
                        Parent.SetActive(false);
                    }
                    //添加金宝箱
                    DataManager.Instance.GetRewardThings(ItemIdEnum.金宝箱, 20);
                    this.gameObject.SetActive(false);
                    PlayerPrefsExtend.Instance().SavedailyBoxItemTime();
                }
                else
                {
                    Debug.Log("购买失败");
                    DataManager.Instance.SetSendMessage("Buy-Failed", DataManager.MessageState.None, string.Empty, string.Empty);
                }
            });
        }
    }
}
