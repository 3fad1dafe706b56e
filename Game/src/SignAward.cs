/*
 * One day slot of the sign-in panels. A slot compares its id with the stored sign day counter:
 * lower ids show the collected mark and an equal id is the claimable day. Each frame the claimable
 * slot shows the time left since the last claim in PanelSignIn's text; at zero it starts a looping
 * shake and GetAward becomes allowed. A claim increments the counter, stores the current ticks as
 * the last claim time, grants the reward and saves.
 */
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
    // A slot of the 30-day panel: its own day and time, the 24-hour wait its badge counts, and no VIP condition.
    public bool is30Day;
    private bool isCanGet;

    [System.NonSerialized]
    public Transform awardImg;
    private long cutTime;
    bool IsTimeOut = false;

    void Start()
    {
        IsTimeOut = false;
        awardImg = transform.Find("awardImg");
        // Start sets the collected mark only once; later, Update recomputes only isCanGet.
        isCanGet = id == SignDayID();
        getAwardImg.gameObject.SetActive(id < SignDayID());
    }

    int SignDayID()
    {
        return is30Day ? (int)PlayerPrefsExtend.Instance().Sign30DayID : (int)PlayerPrefsExtend.Instance().Sign7DayID;
    }

    bool CanSign()
    {
        return is30Day || DataManager.Instance.isBuyVip;
    }

    Text CutTimeText()
    {
        return is30Day ? PanelSignIn.instance.sign30DayCutTime : PanelSignIn.instance.sign7DayCutTime;
    }

    void Update()
    {
        isCanGet = id == SignDayID();
        if (CanSign() && isCanGet && !IsTimeOut)
        {
            // The 30-day wait is 24 hour-ticks; the 7-day call uses TimeCalculagraph's own default
            // arguments.
            cutTime = is30Day ? DataManager.Instance.TimeCalculagraph(PlayerPrefsExtend.Instance().lastGetSign30DayTime, TimeSpan.TicksPerHour, 24)
                : DataManager.Instance.TimeCalculagraph(PlayerPrefsExtend.Instance().lastGetSign7DayTime);

            CutTimeText().gameObject.SetActive(true);
            DataManager.Instance.ShowTime(cutTime, CutTimeText(), TiemUnit.时);
            // IsTimeOut latches for this slot and is reset only in Start, so the countdown stops
            // updating here.
            if (cutTime <= 0)
            {
                IsTimeOut = true;
                CutTimeText().gameObject.SetActive(false);
                // SetLoops(-1) repeats the shake with a 1 s delay until GetAward calls DOKill.
                awardImg.DOShakeRotation(0.5f, new Vector3(0, 0, 30), 180, 30f).SetLoops(-1).SetDelay(1);
            }
        }
    }

    public void GetAward()
    {
        if (CanSign() && isCanGet && IsTimeOut)
        {
            isCanGet = false;
            getAwardImg.gameObject.SetActive(true);
            // Current ticks are stored as a string; this value is what TimeCalculagraph later
            // receives as the last claim time.
            string time = DateTimeOffset.Now.Ticks.ToString();
            if (is30Day)
            {
                PlayerPrefsExtend.Instance().Sign30DayID++;
                PlayerPrefsExtend.Instance().lastGetSign30DayTime = (ObscuredString)time;
            }
            else
            {
                PlayerPrefsExtend.Instance().Sign7DayID++;
                PlayerPrefsExtend.Instance().lastGetSign7DayTime = (ObscuredString)time;
            }
            // The award panel type is set before GetRewardThings runs.
            DataManager.Instance.awardPanelType = OpenAwardPanelType.UI中;
            DataManager.Instance.GetRewardThings(at, count, -1);
            if (is30Day)
            {
                PlayerPrefsExtend.Instance().SavelastGetSign30Day();
            }
            else
            {
                PlayerPrefsExtend.Instance().SavelastGetSign7Day();
            }
            awardImg.DOKill();

            // The text is shown again for the next slot, whose Update fills it once that slot is
            // the claimable day.
            CutTimeText().gameObject.SetActive(true);
        }
        else if (!CanSign())
        {
            PanelSignIn.instance.OKBtn.transform.DOShakeRotation(0.5f, new Vector3(0, 0, 30), 180, 30f);
        }
    }

}
