/*
 * Shows one reward entry. Gun card entries get a name and stars from row 1 of the gun's config,
 * and five-star cards pulse their stars' color and the name's scale. Other entry types hide the
 * progress widgets, and empty entries shrink their image. All public fields are set by the creator
 * before Start runs.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GunClipItem : MonoBehaviour {

    public ItemIdEnum ItemType;
    public Image gunClipImg;

    public Text scheduleNum;
    public Image scheduleImg;
    public Text name;

    public string nameStr;

    public int clipNum;

    public int gunId;

    public int totalClipNum;

    public int curClipNum;

    [SerializeField]
    List<GameObject> Stars = new List<GameObject>();

	// Use this for initialization
	void Start ()
    {

        if (ItemType != ItemIdEnum.枪械卡)
        {
            scheduleNum.gameObject.SetActive(false);
            scheduleImg.transform.parent.gameObject.SetActive(false);
        }
        else {
            name.text = nameStr;
            name.gameObject.SetActive(true);
            for (int i = 0; i < Stars.Count;i++)
            {
                // Row 1 of the gun's config supplies the star count; only stars with an index
                // below it are shown.
                Stars[i].SetActive(i < ConfigData.Instance().gunConfigData[gunId][1].startNum);
                if (ConfigData.Instance().gunConfigData[gunId][1].startNum == 5)
                    Stars[i].GetComponent<RawImage>().DOColor(new Color(1f, 0.49f, 0.49f), 0.4f).SetLoops(-1, LoopType.Yoyo); ;
            }
            if (ConfigData.Instance().gunConfigData[gunId][1].startNum == 5)
                name.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.4f).SetLoops(-1, LoopType.Yoyo);
        }

        if(ItemType == ItemIdEnum.空的)
        {
            gunClipImg.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
        }
        ShowSchedu();

    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void ShowSchedu()
    {
        // The integers are cast to float first, so 3 of 6 fills exactly half instead of truncating
        // to 0.
        scheduleImg.fillAmount = (float)curClipNum/totalClipNum;
    }
}
