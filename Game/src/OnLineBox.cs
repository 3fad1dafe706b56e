/*
 * Runs an online reward box that holds up to three charges, stored through PlayerPrefsExtend.
 * Init, run from Awake, refills the charges when the stored award time falls on a later calendar
 * day than the last grant. OnEnable then loads the count, picks the sprite, and shows the ad
 * marker when no charges are left. Update checks a countdown every frame and enables the button
 * once it runs out. A click either calls GetAward directly or, with no charges, goes through a
 * video ad whose success callback is GetAward.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
public class OnLineBox : MonoBehaviour
{
	public Button GetBox;
	public Text ShowTimeTxt;
	public Transform Remind;
	public Transform Ads;
	public Sprite[] BoxSprite;
	/// <summary>
	/// Seconds-or-ticks left on the countdown as returned by TimeCalculagraph; zero or below means
	/// the box can be opened.
	/// </summary>
	long onlineBoxTime=0;
	/// <summary>
	/// Remaining charges, 0 to 3; the sprite index is onlineBoxNum-1, so BoxSprite needs at least
	/// three entries.
	/// </summary>
	int onlineBoxNum=0;
	long RefreshBoxTime;
	/// <summary>
	/// Time of day, in ticks, of the last stored grant.
	/// </summary>
	long waittommorrow;
	void Awake()
	{
		Init();
	}
	// Use this for initialization
	void OnEnable ()
	{
		// Whether the box is visible at all is decided by the OnlineBox ad check each time it is
		// enabled.
		gameObject.SetActive (PlayerPrefsExtend.Instance().LoadADLookNum(ADLookNum.OnlineBox)) ;
		EventTriggerListener.Get (GetBox.gameObject).SetEventHandle (EnumTouchEventType.OnClick, OnButtonClick);
		onlineBoxNum = PlayerPrefsExtend.Instance().GetOnlineBoxNum();
		// The button starts disabled; Update turns it on only when the countdown reaches zero.
		GetBox.interactable = false;
		Remind.gameObject.SetActive(false);
		if(onlineBoxNum<=0)
		{
			Ads.gameObject.SetActive(true);
			gameObject.GetComponent<Image>().sprite = BoxSprite[0];
			// long.Parse throws if the stored grant time is not a numeric tick string.
			long ticks=long.Parse(PlayerPrefsExtend.Instance().lastGetOnlineTime);
			// With a zero offset, TimeOfDay comes straight from the stored ticks with no time-zone
			// shift.
			DateTimeOffset lastGetTime=new DateTimeOffset(ticks,TimeSpan.Zero);
			waittommorrow = lastGetTime.TimeOfDay.Ticks;
		}
		else
		{
			gameObject.GetComponent<Image>().sprite = BoxSprite[onlineBoxNum-1];
			Ads.gameObject.SetActive(false);
		}
	}
	void OnButtonClick(GameObject go, object _args, params object[] _params)
	{
		// Clicks are ignored while the shared click flag is off or the countdown has not finished.
		if(!DataManager.Instance.isClickBtn||!GetBox.interactable)return;
	    if(go == GetBox.gameObject)
		{
			if(onlineBoxNum==0)
			{
				DataManager.Instance.OnVideoGiftPackgeClick(-5,GetAward,DataManager.Instance.VideoAdFailed,ADLookNum.OnlineBox);

			}
			else
			{
				GetAward();
			}
		}
	}
	void Init()
	{
		// Awake runs before OnEnable, so a refill done here is already seen when OnEnable reads
		// the count.
		long ticks=long.Parse(PlayerPrefsExtend.Instance().lastGetOnlineTime);
		DateTimeOffset lastGetTime=new DateTimeOffset(ticks,TimeSpan.Zero);
		DateTimeOffset lastRefreshTime=new DateTimeOffset(DataManager.Instance.OnlineAwardTime,TimeSpan.Zero);
		// Compares calendar days, so a refresh in a later year counts too.
		if((lastRefreshTime.Date-lastGetTime.Date).Days>=1)
		{
 			// Refills to three charges and stamps now as the grant time, so the check does not
 			// fire again that day.
 			PlayerPrefsExtend.Instance().SetOnlineBoxNum (3);
			PlayerPrefsExtend.Instance().lastGetOnlineTime = DateTime.Now.Ticks.ToString();

		}
	}
	void Start () {
	}
	void Update()
	{
		OnlineAwardTimeRefresh();
	}

	void OnlineAwardTimeRefresh()
	{
		// With charges left, only the countdown since the last award is tracked.
		if(onlineBoxNum!=0)
		{
			// The period is one minute; the last argument's meaning is not shown here.
			onlineBoxTime=DataManager.Instance.TimeCalculagraph(DataManager.Instance.OnlineAwardTime.ToString(),TimeSpan.TicksPerMinute,10);
			DataManager.Instance.ShowTime(onlineBoxTime,ShowTimeTxt,TiemUnit.分);
			if(onlineBoxTime<=0)
			{
				Remind.gameObject.SetActive(true);
				GetBox.interactable = true;
			}
		}
		else
		{
			// One day less the stored time-of-day makes the wait end
			// at the next day boundary, e.g. last grant at 18:00 leaves 6 hours.
			RefreshBoxTime=DataManager.Instance.TimeCalculagraph(PlayerPrefsExtend.Instance().lastGetOnlineTime,TimeSpan.TicksPerDay-waittommorrow,1);
			// With no charges, this branch runs both the ad countdown and the day-boundary timer.
			onlineBoxTime=DataManager.Instance.TimeCalculagraph(DataManager.Instance.OnlineAwardTime.ToString(),TimeSpan.TicksPerMinute,5);
			DataManager.Instance.ShowTime(onlineBoxTime,ShowTimeTxt,TiemUnit.分);
			if(onlineBoxTime<=0)
			{
				GetBox.interactable = true;
				Remind.gameObject.SetActive(true);
			}
			// When the day boundary passes, the box refills to three, restarts its countdown and
			// hides the ad marker. The button stays disabled until the countdown ends again.
			if(RefreshBoxTime<=0)
			{
				onlineBoxNum = 3;
			    gameObject.GetComponent<Image>().sprite = BoxSprite[onlineBoxNum-1];
				PlayerPrefsExtend.Instance().SetOnlineBoxNum (onlineBoxNum);
 				DataManager.Instance.OnlineAwardTime = DateTimeOffset.Now.Ticks;
				PlayerPrefsExtend.Instance().lastGetOnlineTime = DateTimeOffset.Now.Ticks.ToString();
				GetBox.interactable = false;
				Remind.gameObject.SetActive(false);
				Ads.gameObject.SetActive(false);
			}
		}
	}
	void GetAward()
	{
		SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
			// The reward depends on the charge count before it is decremented. Case 3 calls
			// AddBoxData(1,0,0), case 2 calls (0,1,0), and cases 1 and 0 call (0,0,1). So the
			// first claim of a day takes case 3.
			switch(onlineBoxNum)
			{
				case 0:
				 	DataManager.Instance.AddBoxData(0,0,1,true);
					break;
				case 1:
					DataManager.Instance.AddBoxData(0,0,1,true);
					break;
				case 2:
					DataManager.Instance.AddBoxData(0,1,0,true);
					break;
				case 3:
					DataManager.Instance.AddBoxData(1,0,0,true);
					break;
				default:
					break;
			}
		// The count never goes below zero, so ad-granted awards at zero charges leave it at zero.
		if(onlineBoxNum>0)
		{
			onlineBoxNum--;
		}
		GetBox.interactable = false;
		Remind.gameObject.SetActive(false);
		// Resetting OnlineAwardTime to now restarts the countdown that Update reads.
		DataManager.Instance.OnlineAwardTime = DateTimeOffset.Now.Ticks;
		PlayerPrefsExtend.Instance().SetOnlineBoxNum(onlineBoxNum);
		if(onlineBoxNum>0)
		{
			gameObject.GetComponent<Image>().sprite = BoxSprite[onlineBoxNum-1];
		}
		else
		{
			gameObject.GetComponent<Image>().sprite = BoxSprite[0];
			// This reads the stored grant time before the SavelastGetOnlineTime call below, so
			// waittommorrow comes from the value stored before this award.
			long ticks=long.Parse(PlayerPrefsExtend.Instance().lastGetOnlineTime);
			DateTimeOffset lastGetTime=new DateTimeOffset(ticks,TimeSpan.Zero);
			waittommorrow = lastGetTime.TimeOfDay.Ticks;
			Ads.gameObject.SetActive(true);
			// After the last charge, the ad check may hide the box.
			gameObject.SetActive (PlayerPrefsExtend.Instance().LoadADLookNum(ADLookNum.OnlineBox)) ;
					
 		}
		PlayerPrefsExtend.Instance().SavelastGetOnlineTime();
	}

		
}
