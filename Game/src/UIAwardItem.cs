/*
 * Fills one reward cell once, at Start, from fields set beforehand. It shows the icon, an "X"+num
 * count only when num exceeds 1, and a name only for gun and monster cards. For gun cards it turns
 * on as many Stars as the gun's startNum from gunConfigData[GunId][1]. With four or more stars,
 * every star loops a red tint.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
public class UIAwardItem : MonoBehaviour {

	public ItemIdEnum at;
	public Image awardImg;
	public Text awardNum;
	public Text name;
	public int num;
	public Sprite sp;
	public string namestr;
	public int GunId;
    [SerializeField]
    private List<GameObject> Stars = new List<GameObject>();
	void Start () {
		if (at == ItemIdEnum.枪械卡 || at == ItemIdEnum.怪物卡) {
			name.gameObject.SetActive (true);
			name.text = namestr;
		} else {
			name.gameObject.SetActive (false);
		}
		awardImg.sprite = sp;
		if (num > 1) {
			awardNum.gameObject.SetActive (true);
			awardNum.text = "X"+num;
		} else {
			awardNum.gameObject.SetActive (false);
		}

        if (at == ItemIdEnum.枪械卡)
        {
            for (int i = 0; i < Stars.Count; i++)
            {
                // For example, startNum 3 with five stars turns on stars 0 to 2.
                Stars[i].SetActive(ConfigData.Instance().gunConfigData[GunId][1].startNum > i);
                if (ConfigData.Instance().gunConfigData[GunId][1].startNum >= 4)
                {
                    Stars[i].GetComponent<RawImage>().DOColor(new Color(255/255f, 125/255f, 125/255f),0.4f).SetLoops(-1,LoopType.Yoyo);
                }
            }
        }
	}
}
