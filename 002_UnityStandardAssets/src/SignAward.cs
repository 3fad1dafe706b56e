using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class SignAward : MonoBehaviour {
    public int id;
    public Image getAwardImg;
    public ItemIdEnum at;
    public int count;
    private bool isCanGet;

    [System.NonSerialized]
    public Transform awardImg;
    private long cutTime;
    bool IsTimeOut = false;

    void Start()
    {
        IsTimeOut = false;
        awardImg = transform.Find("awardImg");
        isCanGet = id == (int)PlayerPrefsExtend.Instance().Sign7DayID;
        getAwardImg.gameObject.SetActive(id < (int)PlayerPrefsExtend.Instance().Sign7DayID);
    }

    void Update()
    {
        isCanGet = id == (int)PlayerPrefsExtend.Instance().Sign7DayID;
        if (DataManager.Instance.isBuyVip && isCanGet && !IsTimeOut)
        {
            cutTime = DataManager.Instance.TimeCalculagraph(PlayerPrefsExtend.Instance().lastGetSign7DayTime);

            PanelSignIn.instance.sign7DayCutTime.gameObject.SetActive(true);
            int wwww = DataManager.Instance.ShowTime(cutTime, PanelSignIn.instance.sign7DayCutTime, TiemUnit.时);
            if (cutTime <= 0)
            {
                IsTimeOut = true;
                PanelSignIn.instance.sign7DayCutTime.gameObject.SetActive(false);
                awardImg.DOShakeRotation(0.5f, new Vector3(0, 0, 30), 180, 30f).SetLoops(-1).SetDelay(1);
            }
        }
    }

    public void GetAward()
    {
        if (DataManager.Instance.isBuyVip && isCanGet && IsTimeOut)
        {
            isCanGet = false;
            getAwardImg.gameObject.SetActive(true);
            PlayerPrefsExtend.Instance().Sign7DayID++;
            string time = DateTimeOffset.Now.Ticks.ToString();
            PlayerPrefsExtend.Instance().lastGetSign7DayTime = (ObscuredString)time;
            DataManager.Instance.awardPanelType = OpenAwardPanelType.UI中;
            DataManager.Instance.GetRewardThings(at, count, -1);
            PlayerPrefsExtend.Instance().SavelastGetSign7Day();
            awardImg.DOKill();

            PanelSignIn.instance.sign7DayCutTime.gameObject.SetActive(true);
        }
        else if (!DataManager.Instance.isBuyVip)
        {
            PanelSignIn.instance.OKBtn.transform.DOShakeRotation(0.5f, new Vector3(0, 0, 30), 180, 30f);
        }
    }

}
