/*
 * One talent button in the talent panel. Init reads the current player's save into curTalentLevel.
 * A click shows the talent's description and price on PanelTalent. AddTalentSkill spends a talent
 * point plus gold or diamonds to raise the level. curTalentLevel indexes talentMessList, so entry
 * k holds the text and price of the upgrade from level k to k+1. Start draws finishLogo from
 * whatever curTalentLevel holds at that moment; a successful upgrade redraws it and updates
 * isFinish.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;
/// <summary>
/// Per-level upgrade data. payType 1 charges gold and 2 charges diamonds; any other value is
/// refused by JudgeIsCanBuyAndUpAndQuick. payType also picks the icon
/// PanelTalent.payTypeImg[payType - 1]. talentMess is a language key.
/// </summary>
[System.Serializable]
public class TalentMess
{
	public int payType;
	public int price;
	public string talentMess;
}
public class TalentItem : MonoBehaviour {
    public int id;
    /// <summary>
    /// 技能可开启到第几阶段
    /// </summary>
    public int talentStage;
    /// <summary>
    /// 判断此技能当前是否已经满级
    /// </summary>
    public bool isFinish;
    /// <summary>
    /// 技能可开启最低等级限制
    /// </summary>
    public int roleLevelMinLimit;

    /// <summary>
    /// 技能可开启最高等级限制
    /// </summary>
    public int roleLevelMaxLimit;
    /// <summary>
    /// 此技能可加到多少级
    /// </summary>
    public int canAddNum;
    public Button curBtn;
    /// <summary>
    /// 技能已加的等级
    /// </summary>
    public int curTalentLevel;

    /// <summary>
    /// Selects where the level is stored: the run and big-head skills are bool flags on the save,
    /// while every other skill is the skillLevel of the heroSkill entry with the same
    /// heroSkillType.
    /// </summary>
    public HeroSkill curHeroSkill;
    /// <summary>
    /// 完成特定等级提示
    /// </summary>
    public GameObject[] finishLogo;
   
	/// <summary>
	/// Needs at least canAddNum entries. Prices are read at index curTalentLevel while it is below
	/// canAddNum, and text is read at canAddNum - 1 once the talent is full.
	/// </summary>
	public TalentMess[] talentMessList;
	public GameObject LockImg;

    void Start()
    {
		EventTriggerListener.Get(curBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);

        //判断是否加到等级以后，灰色底为几个套
        ShowFinishAddTalent();
    }
    /// <summary>
    /// Turns on the first child of the first curTalentLevel logos and turns it off on the rest; for
    /// example, level 2 with 3 logos lights logos 0 and 1. Each logo must have at least one child.
    /// </summary>
    void ShowFinishAddTalent()
    {
        for (int i = 0; i < finishLogo.Length; i++)
        {
            if (i < curTalentLevel)
            {
                finishLogo[i].transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                finishLogo[i].transform.GetChild(0).gameObject.SetActive(false);
            }
        }
    }

    
	void Update () {
	}

	/// <summary>
	/// Shows the lock while the player's curTalentStage is below this talent's stage. For the two
	/// flag skills the level becomes 1 only when the flag is set, and is otherwise left as it was.
	/// For other skills it takes the skillLevel of the last matching heroSkill entry, or stays
	/// unchanged if none matches.
	/// </summary>
	public void Init () {
		if (DataManager.Instance._savePlayers [DataManager.Instance.curPlayerI].curTalentStage < talentStage) {
			LockImg.SetActive (true);
		} else {
			LockImg.SetActive (false);
		}

        switch(curHeroSkill)
        {
            case HeroSkill.疾跑技能:
                if (DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].isHaveRunSkill == true)
                {
                    curTalentLevel = 1;
                }
                break;
            case HeroSkill.大头技能:
                if (DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].isHaveBigHeadSkill == true)
                {
                    curTalentLevel = 1;
                }
                break;
            default:
                for (int i = 0; i < DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].heroSkill.Length; i++)
                {
                    if (curHeroSkill == DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].heroSkill[i].heroSkillType)
                    {
                        curTalentLevel = DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].heroSkill[i].skillLevel;
                    }
                }
                break;
        }

        // Needs exact equality, so a saved level above canAddNum leaves isFinish false.
        isFinish = curTalentLevel == canAddNum;
	}

	void OnButtonClick (GameObject go, object _args, params object[] _params) {
		// Clicks are ignored while isClickBtn is false, which popups such as SpecialAd and
		// UpdateGunShow set while they are open.
		if(!DataManager.Instance.isClickBtn)
			return;
		if (go == curBtn.gameObject) {
            SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
			ShowTalentMEss ();
			return;
		}
	}
	/// <summary>
	/// Hands the charge to Payment.UseItem with an id of 2000 + player index * 100 + talent id;
	/// player 1 with talent 7 gives 2107. The price is truncated to int, and MoneyLack is passed as
	/// the callback. Returns false for payType 3 or any other unlisted value.
	/// </summary>
	public bool  JudgeIsCanBuyAndUpAndQuick(int payType,float price)
    {
		bool isCan=false;
		switch (payType){
			case 1:
			isCan = Payment.Instance.UseItem(ItemIdEnum.金币, (int)price, 2000 + DataManager.Instance.curPlayerI * 100 + id,
				EnumUIType.PanelTalent, () => MoneyLack());
			break;
		    case 2:
			isCan = Payment.Instance.UseItem(ItemIdEnum.钻石, (int)price, 2000 + DataManager.Instance.curPlayerI * 100 + id,
				EnumUIType.PanelTalent, () => MoneyLack());
			break;
		case 3:
			break;
		}
		return isCan;
	}
	/// <summary>
	/// Refuses with a Talent-Point-Lack message when no points remain. The two flag skills go to
	/// their own setters. Other skills upgrade only when the player is exactly at this talent's
	/// stage, meets roleLevelMinLimit and the level is still below canAddNum.
	/// </summary>
	public void AddTalentSkill(){
        if (DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].canAddTalentCount <= 0)
        {
            DataManager.Instance.SetSendMessage("Talent-Point-Lack", DataManager.MessageState.GotoAward, string.Empty, string.Empty);
            return;
        }

        switch (curHeroSkill)
        {
            case HeroSkill.疾跑技能:
                SetRoleRunSkill();
                break;
            case HeroSkill.大头技能:
                SetRoleBigHeadSkill();
                break;

            default:
                if (DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].curTalentStage == talentStage
                    && DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level >= roleLevelMinLimit
                    && DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].canAddTalentCount >= 1
                    && curTalentLevel < canAddNum) //如果已经超过等级限制，将不能再加
                {

                    for (int i = 0; i < DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].heroSkill.Length; i++)
                    {
                        if (curHeroSkill == DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].heroSkill[i].heroSkillType)
                        {
                            // Payment comes first. Only if it succeeds is the point spent, the
                            // level written into the matching save entry and the data saved. The
                            // method returns after the first matching entry whether or not the
                            // payment went through.
                            if (JudgeIsCanBuyAndUpAndQuick(talentMessList[curTalentLevel].payType, talentMessList[curTalentLevel].price))
                            {

                                curTalentLevel++;
                                DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].canAddTalentCount--;
                                DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].heroSkill[i].skillLevel = curTalentLevel;

                                //判断是否加到等级以后，灰色底为几个套
                                ShowFinishAddTalent();
                                isFinish = curTalentLevel == canAddNum;
                                PanelTalent.self.SetTalentStage();

                                // Runs after the increment, so the panel shows the next level's
                                // text and price, or hides the price once full.
                                ShowTalentMEss();

                                DataManager.Instance.SaveRoleData();
                            }
                            return;
                        }
                    }
                }
                break;
        }
	}
	/// <summary>
	/// Switches the store to its currency page, closes the popup stack and opens the shop.
	/// </summary>
	public void MoneyLack(){
		DataManager.Instance.storePanelState = StorePanelState.货币界面;
		UIManager.mInstance.CloseUI (UIManager.mInstance.GetPopUIPanelStack ());
		UIManager.mInstance.OpenUI(EnumUIType.PanelShop);
	}
	/// <summary>
	/// When full, shows the last level's text and keeps the price and OK button hidden. Otherwise
	/// shows entry curTalentLevel, and its price and payment icon only if the player is exactly at
	/// this stage. Also copies this button's sprite and records id as PanelTalent.curTalentId.
	/// </summary>
	void ShowTalentMEss(){
		if (curTalentLevel == canAddNum) {
			PanelTalent.self.talentMess.text = LanguageManager.instance.GetLanguageText(talentMessList [curTalentLevel - 1].talentMess);
		} else {
			PanelTalent.self.talentMess.text = LanguageManager.instance.GetLanguageText(talentMessList [curTalentLevel].talentMess);
		}
		PanelTalent.self.price.gameObject.SetActive(false);
		PanelTalent.self.OKBtn.gameObject.SetActive(false);
		if (curTalentLevel < canAddNum && DataManager.Instance._savePlayers [DataManager.Instance.curPlayerI].curTalentStage == talentStage) {
			PanelTalent.self.price.gameObject.SetActive(true);
			PanelTalent.self.OKBtn.gameObject.SetActive(true);
			PanelTalent.self.price.text = talentMessList [curTalentLevel].price.ToString ();
			PanelTalent.self.payType.sprite = PanelTalent.self.payTypeImg [talentMessList [curTalentLevel].payType - 1];
		}
		PanelTalent.self.talentImg.sprite = transform.GetComponent<Image> ().sprite;
		PanelTalent.self.curTalentId = id;
	}
    /// <summary>
    /// 设置角色疾跑技能
    /// </summary>
    void SetRoleRunSkill()
    {
        // Unlike the default branch, this does not call ShowTalentMEss, and it saves role data
        // even when nothing changed. The point count was already checked by AddTalentSkill.
        if (DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].curTalentStage == talentStage
           && DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level >= roleLevelMinLimit && curTalentLevel < canAddNum)
        {
            if (JudgeIsCanBuyAndUpAndQuick(talentMessList[curTalentLevel].payType, talentMessList[curTalentLevel].price))
            {
                DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].isHaveRunSkill = true;
                DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].canAddTalentCount--;
                curTalentLevel++;
                //判断是否加到等级以后，灰色底为几个套
                ShowFinishAddTalent();
                isFinish = curTalentLevel == canAddNum;
                PanelTalent.self.SetTalentStage();
                
            }
        }
        DataManager.Instance.SaveRoleData();
    }
    /// <summary>
    /// Same flow as SetRoleRunSkill, but it sets isHaveBigHeadSkill and does not call
    /// PanelTalent.SetTalentStage.
    /// </summary>
    void SetRoleBigHeadSkill()
    {
        if (DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].curTalentStage == talentStage
            && DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level >= roleLevelMinLimit
            && curTalentLevel < canAddNum)
        {
            if (JudgeIsCanBuyAndUpAndQuick(talentMessList[curTalentLevel].payType, talentMessList[curTalentLevel].price))
            {
                DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].isHaveBigHeadSkill = true;
                DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].canAddTalentCount--;
                curTalentLevel++;
                //判断是否加到等级以后，灰色底为几个套
                ShowFinishAddTalent();
                isFinish = curTalentLevel == canAddNum;
                
            }
        }
        DataManager.Instance.SaveRoleData();
    }
}
