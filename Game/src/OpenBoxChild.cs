/*
 * Lets the player pick how many boxes of one type to open. Boxes already owned are free, and each
 * one beyond BoxCount costs Price diamonds. Init must run first, because it loads BoxCount from
 * DataManager and sets the starting amount and button states. OnDown steps the amount once and
 * marks the button as held. Update repeats the step at an interval that shortens while the button
 * is held. OnUp clears the held flag.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class OpenBoxChild : MonoBehaviour
{
	public int BoxCount = 0; 
	public GameObject AddButton;
	public GameObject ReduceButton;
	public ItemIdEnum BoxType=ItemIdEnum.红宝箱;
	bool isAddTouch = false;
	bool isReduceTouch = false;
	public GameObject Btns;
	public Text  OpenBoxNumTxt;
	public Text BoxCountTxt;
	public int OpenBoxNum = 1;
	public Text DiamondTxt;
 	float touchtime=0;
	float OldTime;
	public int max;
	/// <summary>
	/// Repeat interval in seconds, restored from OldTime when no single button is held.
	/// </summary>
	float TouchChangeTime=0.2f;
	public  int Price =50;
	void Start () {
		OldTime=TouchChangeTime;
	}
    void OnEnable()
    {
 	}
    void OnDisable()
    {
 		}
	void Update()
	{
	 
		 // Repeats only while exactly one of the two buttons is held.
		 if((isAddTouch && !isReduceTouch)||(!isAddTouch && isReduceTouch))
		{
			touchtime+=Time.deltaTime;
			if(touchtime>=TouchChangeTime)
			{
				if(isAddTouch)
				{
					AddBoxNum();
				}
				if(isReduceTouch)
   				{
					ReduceBoxNum();
				} 
				touchtime=0;
			// The interval shrinks 0.2, 0.16, 0.12 and so on; after five repeats it is near zero,
			// so steps then come every frame.
			TouchChangeTime-=0.04f;
			}
		}
		else
		{
			TouchChangeTime=OldTime;
			touchtime=0;
		}
	}
	public void Init()
	{
		 BoxTypeInit();
		 // With no boxes owned, one box is offered at Price diamonds, and the count widget appears
		 // only if that is affordable.
		 if(BoxCount==0)
		 {
		 	DiamondTxt.gameObject.SetActive(true);
			OpenBoxNum=1;
			DiamondTxt.text = (OpenBoxNum*Price).ToString();
			OpenBoxNumTxt.transform.parent.gameObject.SetActive(DataManager.Instance.DiamondNum>=Price);
		 }
			else
		 {
			DiamondTxt.gameObject.SetActive(false);
			// The amount is capped at max, e.g. 12 boxes owned with max 10 starts at 10.
			OpenBoxNum=BoxCount>=max?max:BoxCount;
 			OpenBoxNumTxt.transform.parent.gameObject.SetActive(true);
 		 }
		AddButton.SetActive(OpenBoxNum<max&&CheckNextPrice());
		ReduceButton.SetActive( OpenBoxNum>1);
		OpenBoxNumTxt.text = OpenBoxNum.ToString();
		BoxCountTxt.text = "Count："+BoxCount.ToString();
	}
	bool CheckNextPrice()
	{
		// Diamonds needed to add one more box beyond those owned. For example, with 2 owned,
		// OpenBoxNum 3 and Price 50, the check needs (3+1-2)×50 = 100. While still within the
		// owned count, the cost is zero or negative.
		if((OpenBoxNum+1-BoxCount)*Price<=DataManager.Instance.DiamondNum)
		{
			return true;
		}
		return false;
	}
	void BoxTypeInit()
	{
		switch(BoxType)
		{
			case ItemIdEnum.绿宝箱:
				BoxCount = DataManager.Instance.GreenBoxNum; 
				break;
			case ItemIdEnum.红宝箱:
  				BoxCount = DataManager.Instance.RedBoxNum; 
				break;
			case ItemIdEnum.金宝箱:
 				BoxCount = DataManager.Instance.GoldBoxNum; 
				break;
			default:
				break;
		}
	}
    public void OnDown(GameObject go)
    {
        // Presses are ignored while the shared click flag is off; releases in OnUp always clear
        // the flags.
        if (DataManager.Instance.isClickBtn)
        {
        	if(go == AddButton)
        	{
				SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
        		AddBoxNum();
				isAddTouch = true;
         	}
            if (go == ReduceButton) 
            {
				SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
 				ReduceBoxNum();
 				isReduceTouch = true;
            }
        }
    }

    public  void OnUp(GameObject go)
    {
         if (go == AddButton)
        {
		 	isAddTouch = false;
         }
        if (go == ReduceButton)
        {
			isReduceTouch = false;
         }
    }
	void AddBoxNum()
	{
		if(OpenBoxNum < max&&CheckNextPrice())
		{
			OpenBoxNum =OpenBoxNum+1;
		}
		if(OpenBoxNum >= max||!CheckNextPrice())
		{
			AddButton.SetActive(false);
			// Clearing the held flag stops the hold-repeat at the cap or at the limit of what the
			// player can afford.
			isAddTouch = false;
		}
		if(OpenBoxNum > 1)
		{
			ReduceButton.SetActive(true);
		}
		OpenBoxNumTxt.text = OpenBoxNum.ToString();
		// The diamond cost shows only for boxes beyond those owned, e.g. 2 owned with 5 selected
		// shows 150.
		DiamondTxt.gameObject.SetActive(OpenBoxNum>BoxCount);
		DiamondTxt.text=((OpenBoxNum-BoxCount)*Price).ToString();

	}

	void ReduceBoxNum()
	{
		if(OpenBoxNum > 1)
		{
			OpenBoxNum=OpenBoxNum-1;
		}
		if(OpenBoxNum <= 1)
		{
			ReduceButton.SetActive(false);
			isReduceTouch = false;
		}
		if(OpenBoxNum >= 1)
		{
			AddButton.SetActive(true);
		}
   		OpenBoxNumTxt.text = OpenBoxNum.ToString();
		DiamondTxt.gameObject.SetActive(OpenBoxNum>BoxCount);
		DiamondTxt.text=((OpenBoxNum-BoxCount)*Price).ToString();
	}
}
