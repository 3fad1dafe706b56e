/*
 * Draws one entry of an online gun-card offer and handles its purchase. InfoData must be set
 * before Init, which looks up the offer config by GunJokpotID. Init then fills in the icon, name,
 * count and total price, shows either the bought mark or the buy button, and draws the stars and
 * the card progress for the gun. A click charges the total through Payment.UseItem. On success it
 * grants the cards, marks the offer as bought, saves, redraws and refreshes the lower panel. On
 * failure, BuyFailed sends the player to the currency page of the shop.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
public class OnlineGunClipChild : MonoBehaviour {
	public Image GunImg;
	public Button BuyBtn;
	public Text PriceTxt;
	public Text GunNumTxt;
	public Text GunNameTxt;
	public Text ProcessTxt;
	public Image IsGetImg;
	public Image MoneyTypeImg;
	public Image ProcessImg;
	OnlineGunClipAwardSheet childdata;
	public onlineGunClipInfo InfoData;
	public Transform[] Stars;
	public Sprite[] MoneyTypeImgArr;
	void Awake () {

	}
	// Use this for initialization
	void Start () {
		EventTriggerListener.Get (BuyBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick,OnButtonClick);
	}

	public  void Init()
	{
		childdata= ConfigData.Instance().OnlineGunConfig[InfoData.GunJokpotID];
		GunImg.sprite = ImageManager.instance.ReturnImageSprite(childdata.GunID).curGunIcon;
		GunNameTxt.text = GunImg.sprite.name;
		GunNumTxt.text = "X"+childdata.GunNum;
		// Price is per card, so the total shown is Price×GunNum, e.g. 20×5 shows 100. The click
		// charges the same product.
		PriceTxt.text = (childdata.Price*childdata.GunNum).ToString();
		IsGetImg.gameObject.SetActive(InfoData.IsGet);
		BuyBtn.gameObject.SetActive(!InfoData.IsGet);
		// PriceType both indexes MoneyTypeImgArr and is cast to ItemIdEnum as the currency for
		// payment.
		MoneyTypeImg.sprite = MoneyTypeImgArr[childdata.PriceType];
		 SaveGunProperty gunData= DataManager.Instance.Guns[childdata.GunID];
		 Dictionary<int,GunSheet> gunConfig= ConfigData.Instance().gunConfigData[childdata.GunID];
		 int hasNextGun;
		// An owned gun below its top level (gunConfig.Count) is measured against the next level's
		// clipNum. Otherwise the current level's clipNum is used. For example, an owned gun at
		// level 2 of 5 uses gunConfig[3].
		if(gunData.isHave && gunData.gunLevel<gunConfig.Count)
		{
			hasNextGun=1;
		}
		else
		{
			hasNextGun=0;
		}
		for(int i=0;i<Stars.Length;i++)
		{
			// The star count comes from the level-1 entry, e.g. startNum 3 lights the first three
			// stars.
			Stars[i].gameObject.SetActive(gunConfig[1].startNum>i);
		}
		ProcessImg.fillAmount =gunData.gunClipNum*1f/gunConfig[gunData.gunLevel+hasNextGun].clipNum;
		ProcessTxt.text=gunData.gunClipNum+"/"+ gunConfig[gunData.gunLevel+hasNextGun].clipNum;
	}
	// Update is called once per frame
	void Update () {

	}
	void OnButtonClick(GameObject go, object _args, params object[] _params)
	{
	    if(go == BuyBtn.gameObject)
		{
			SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
			if(Payment.Instance.UseItem((ItemIdEnum)childdata.PriceType,childdata.Price*childdata.GunNum,ItemIdFor.枪械卡,EnumUIType.PanelOnlineGunClip,BuyFailed))
			{
				DataManager.Instance.GetRewardThings(ItemIdEnum.枪械卡,childdata.GunNum,childdata.GunID);
				Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelGetSomething);
				InfoData.IsGet=true;
				PlayerPrefsExtend.Instance().SetOnlineGunClipData();
			   	// Redrawing now that IsGet is true hides the buy button and shows the bought mark.
			   	Init();
				if(GameManager.instance.RefreshPanelDown!=null)
				{
					GameManager.instance.RefreshPanelDown();
				}
			}
 		}
	}
		void BuyFailed()
	{
		Singleton<UIManager>.mInstance.CloseUI(Singleton<UIManager>.mInstance.GetPopUIPanelStack());
		Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelOnlineGunClip);
 		DataManager.Instance.storePanelState = StorePanelState.货币界面;
		Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelShop);
	}
}
