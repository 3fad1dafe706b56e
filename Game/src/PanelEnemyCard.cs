/*
 * Shows the enemy card panel. OnEnable sets DataManager's click flag and pushes the panel onto
 * UIManager's panel stack. Start stores the static self reference, fills the detail area from the
 * first enemy card entry, spawns one EnemyCardItem for each entry in DataManager.enemyCard, and
 * requests a screen ad with argument 6. SetEnemyCardMess refreshes the message, image, counter and
 * name, and moves the marquee onto the given transform.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PanelEnemyCard : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start. EnemyCardPanelInit calls through self, so it has to run after that
    /// assignment.
    /// </summary>
    public static PanelEnemyCard self;
    public Text cardMessText;
    public GameObject enemyCardPrefab;
    public Image cardImage;
    public Transform enemyCardTranParent;
    public int enemyCardNum = 0;
    public Text cardNum;
    public Text nameText;
    public Transform marquee;

    private void OnEnable()
    {
        DataManager.Instance.isClickBtn = true;
        Singleton<UIManager>.mInstance.PushUIPanelStack(EnumUIType.PanelEnemyCard);
    }

    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        int ClipId = _params.Length == 0 ? 0 : (int)_params[0];
        int index = _params.Length == 0 ? 0 : (int)_params[1];
        if (!DataManager.Instance.isClickBtn)
        {
            return;
        }
    }

    void OnDisable()
    {
    }
    // Use this for initialization
    void Start()
    {
        self = this;
        EnemyCardPanelInit();
        DataManager.Instance.OpenScreenAdvertisement(6);
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void EnemyCardPanelInit()
    {
        // Reads enemyCard[0].enemyCards[0], so at least one entry holding at least one card must
        // exist.
        string Mess = DataManager.Instance.enemyCard[0].enemyCards[0].cardMess;
        Sprite ima=ImageManager.instance.ReturnImageSprite(EnemyCardImg.怪物卡1).curSprite;
        string Ename=DataManager.Instance.enemyCard[0].name;
        // isHave is false here, which hides the message text. The counter is given 1.
        self.SetEnemyCardMess(Mess, false, ima, transform, 1, Ename);
        CreatEnemyCard();
    }
    public void CreatEnemyCard()
    {
        for (int i = 0; i < DataManager.Instance.enemyCard.Length; i++)
        {
            Transform tran = ResourcePool.Instance.Spawn(enemyCardPrefab, new Vector3(0, 0, 0), Quaternion.identity, enemyCardTranParent);
            tran.localScale = new Vector3(1, 1, 1);
            // Each spawned item is given its own enemyCard entry, in array order.
            tran.GetComponent<EnemyCardItem>().cardData = DataManager.Instance.enemyCard[i];
         
        }
    }

    public void SetEnemyCardMess(string str,bool isHave,Sprite img,Transform tran,int i,string ename)
    {
        if (isHave)
        {
            cardMessText.gameObject.SetActive(true);
            cardMessText.text = LanguageManager.instance.GetLanguageText(str);
        }
        else
        {
            cardMessText.gameObject.SetActive(false);
        }
        cardImage.sprite = img;
        // Reparenting and then zeroing localPosition places the marquee exactly over the chosen
        // transform.
        marquee.SetParent(tran);
        marquee.localPosition = new Vector3(0, 0, 0);
        // The denominator is fixed at 3, so i=2 displays "2/3".
        cardNum.text = i + "/3";
        nameText.text = ename;
    }
}
