/*
 * Drives a single gun control the same way the child buttons do. Init picks the full image or the
 * icon by ownership. Below max level it shows the clip count against the config's requirement,
 * shows the reminder when enough clips are held, and shows the soon marker when the ratio reaches
 * gunPercent.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunBtnsControl : MonoBehaviour {

    public Button GunBtn;

    [SerializeField]
    private Image GunImg;

    [SerializeField]
    private Image SoonImg;

    [SerializeField]
    private Text SoonTxt;

    [SerializeField]
    private Transform Remind;

    [HideInInspector]
    public SaveGunProperty GunData;

    //--获取条件进度的进度
    [HideInInspector]
    public float gunPercent;

   

    // Use this for initialization
    void Start () {
       

    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Init()
    {
        //---初始化图片
        if (GunData.isHave)
        {
            GunImg.sprite = ImageManager.instance.ReturnImageSprite(GunData.gunId).curGunImage;
        }
        else
            GunImg.sprite = ImageManager.instance.ReturnImageSprite(GunData.gunId).curGunIcon;
        //--是否满级
        if (GunData.gunLevel < ConfigData.Instance().gunConfigData[GunData.gunId].Count)
        {
            // Owned guns need the next level's clipNum; unowned guns need the current level's.
            int needClipNum = ConfigData.Instance().gunConfigData[GunData.gunId][GunData.gunLevel + (GunData.isHave ? 1 : 0)].clipNum;
            Remind.gameObject.SetActive(GunData.gunClipNum >= needClipNum);
            float clipPercent = (float)GunData.gunClipNum / needClipNum;
            // gunPercent is a threshold set from outside; with 8 of 10 clips, the ratio 0.8 shows
            // the marker if gunPercent is 0.8 or lower.
            SoonImg.gameObject.SetActive(clipPercent >= gunPercent);
            SoonTxt.text = "" + GunData.gunClipNum + "/" + needClipNum;
        }
        else
        {
            // At max level there is no next requirement, so both markers are hidden and SoonTxt
            // keeps whatever text it last had.
            Remind.gameObject.SetActive(false);
            SoonImg.gameObject.SetActive(false);
        }
    }

 

}
