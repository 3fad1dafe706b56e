/*
 * Fills one gun button in a list from the gun's saved record and its config rows. Start sets the
 * name and stars; Init sets the sprite, clip progress, the ready reminder and the soon marker;
 * ChoiceThisGun toggles the selection highlight. Init re-reads the record from DataManager using
 * the current GunData's id, so GunData must be assigned before Init runs. ShowGunFullPercent is
 * the progress threshold for the soon marker and is set from outside.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunBtnsChild : MonoBehaviour {

    [SerializeField]
    private Text GunName;

    public Button GunBtn;
    [SerializeField]
    private Image GunImg;

    [SerializeField]
    private Image SoonImg;

    [SerializeField]
    private Transform Remind;

    [HideInInspector]
    public SaveGunProperty GunData;

    //--获取条件进度的进度
    [HideInInspector]
    public float ShowGunFullPercent;

    [SerializeField]
    private GameObject[] Stars;

    [SerializeField]
    private Image ProcessImg;

    [SerializeField]
    private Text ProcessTxt;

    [SerializeField]
    private GameObject Choice;

    [HideInInspector]
    public float GunPrecent;

    

    // Use this for initialization
    void Start () {
        for (int i = 0; i < Stars.Length; i++)
        {
            // Star i is lit while gunStarNum exceeds i, so a value of 3 lights the first three
            // stars.
            Stars[i].SetActive(GunData.gunStarNum > i);
        }

        GunName.text = GunData.gunName.ToString();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Init()
    {
        if (GunData != null)
        {
            // Swaps in the shared record DataManager holds for this id, so later reads see its
            // current level and clip count.
            GunData = DataManager.Instance.Guns[GunData.gunId];
        }
        //---初始化图片
        if (GunData.isHave)
        {
            GunImg.sprite = ImageManager.instance.ReturnImageSprite(GunData.gunId).curGunImage;
        }
        else
            GunImg.sprite = ImageManager.instance.ReturnImageSprite(GunData.gunId).curGunIcon;
        //--满级判断
        if (GunData.gunLevel < ConfigData.Instance().gunConfigData[GunData.gunId].Count)
        {
            // Owned guns read the next row (gunLevel + 1) and unowned guns read the current row;
            // for example, an owned gun at level 2 reads row 3's clipNum.
            int needClipNum = ConfigData.Instance().gunConfigData[GunData.gunId][GunData.gunLevel + (GunData.isHave ? 1 : 0)].clipNum;
            Remind.gameObject.SetActive(GunData.gunClipNum >= needClipNum);
            // Float division: 15 clips of 30 needed gives 0.5. That fills half the bar and shows
            // the soon marker when ShowGunFullPercent is 0.5 or less.
            GunPrecent = (float)GunData.gunClipNum / needClipNum;
            SoonImg.gameObject.SetActive(GunPrecent >= ShowGunFullPercent);
            ProcessImg.fillAmount = GunPrecent;
            ProcessTxt.text = "<color='yellow'>" + GunData.gunClipNum + "</color>" + "/" + needClipNum;
        }
        else
        {
            ProcessImg.gameObject.SetActive(false);
            Remind.gameObject.SetActive(false);
            SoonImg.gameObject.SetActive(false);
        }
        //---设置是否显示新枪
        if (GunData.madeState == GunMadeState.正在升级 || GunData.madeState == GunMadeState.正在制造)
        {
            // This runs after the level check, so these two made states turn the reminder on even
            // at full level.
            Remind.gameObject.SetActive(true);
        }
    }

    public void ChoiceThisGun(bool ischoice = false)
    {
        Choice.gameObject.SetActive(ischoice);
    }

}
