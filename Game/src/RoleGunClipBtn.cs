/*
 * Shows the two gun clip slots saved in PlayerPrefsExtend, each with its icon and count taken from
 * the online gun config, redraws a countdown every frame, and opens the gun clip panel when
 * clicked. Refresh is subscribed to GameManager's RefreshGunClipEvent only while the object is
 * enabled, so the slots redraw whenever that event fires while they are visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoleGunClipBtn : MonoBehaviour {
    public Image Gun1Img;
    public Image Gun2Img;

    public Text Gun1Num;
    public Text Gun2Num;

    public Text CDTimeTxt;

    public Button ThisBtton;
	// Use this for initialization
	void Start () {
	
	}
	
    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps exactly one Refresh handler per
        // enable cycle.
        GameManager.instance.RefreshGunClipEvent += Refresh;
        EventTriggerListener.Get(ThisBtton.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        // Redraws at once so the slots are current before the event next fires.
        Refresh();
    }

    void OnDisable()
    {
        GameManager.instance.RefreshGunClipEvent -= Refresh;
    }

	// Update is called once per frame
	void Update () {
        DataManager.Instance.ShowTime(GameManager.instance.OnlineGunCdTime, CDTimeTxt, TiemUnit.天);
	}

    void Refresh()
    {
        // Slots 0 and 1 hold keys into OnlineGunConfig, so onlineGunClipId needs at least two
        // entries.
        int index1 = PlayerPrefsExtend.Instance().onlineGunClipId[0].GunJokpotID;
        int index2 = PlayerPrefsExtend.Instance().onlineGunClipId[1].GunJokpotID;
        Gun1Img.sprite = ImageManager.instance.ReturnImageSprite(ConfigData.Instance().OnlineGunConfig[index1].GunID).curGunIcon;
        Gun2Img.sprite = ImageManager.instance.ReturnImageSprite(ConfigData.Instance().OnlineGunConfig[index2].GunID).curGunIcon;
        Gun1Num.text = "X" + ConfigData.Instance().OnlineGunConfig[index1].GunNum;
        Gun2Num.text = "X" + ConfigData.Instance().OnlineGunConfig[index2].GunNum;
    }

    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        // Clicks are ignored while isClickBtn is false; SetGunsRoteControl sets it back to true
        // when its disappear fade completes.
        if (!DataManager.Instance.isClickBtn)
            return;
        if (go == ThisBtton.gameObject)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
            Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelOnlineGunClip);
        }
    }

}
