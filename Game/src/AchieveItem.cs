/*
 * Shows one achievement stage in a list row and lets the player claim it. SetAchieveInit reads
 * ItemData.achieveStages[curStage] to fill the name, progress and reward. Start routes the claim
 * button to GetAward, which checks IsCanGet again and marks and saves the stage. It then passes
 * the reward to DataManager.GetRewardThings and either advances curStage and redraws the row, or
 * hides the row after the last stage.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 成就列表中的一行：显示成就在当前阶段的进度和奖励；达到目标后可领取该阶段的奖励，
/// 然后显示下一阶段，全部领完后隐藏（回到 UIPool）。
/// </summary>
public class AchieveItem : MonoBehaviour
{
    public Achieve ItemData;
    public int curStage;

    public Text nameText;
    public Text progressText;
    public Image progressImg;
    public Image awardImg;
    public Text awardNumText;
    public Button getBtn;

    void Start()
    {
        EventTriggerListener.Get(getBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }

    /// <summary>
    /// ItemData and curStage must be set first.
    /// </summary>
    public void SetAchieveInit()
    {
        AchieveStage stage = ItemData.achieveStages[curStage];
        nameText.text = LanguageManager.instance.GetLanguageText(ItemData.achieveName);
        // The shown count is capped at the target, so 12 kills against a target of 10 reads
        // "10/10", and the fill is clamped to 1 the same way.
        progressText.text = Mathf.Min(ItemData.curAchieveNum, stage.target) + "/" + stage.target;
        progressImg.fillAmount = Mathf.Clamp01((float)ItemData.curAchieveNum / stage.target);
        awardImg.sprite = ImageManager.instance.ReturnImageSprite((ItemIdEnum)stage.awardtype).curSprite;
        awardNumText.text = stage.awardNum.ToString();
        getBtn.interactable = IsCanGet();
    }

    bool IsCanGet()
    {
        AchieveStage stage = ItemData.achieveStages[curStage];
        // isFinish keeps a claimed stage from paying twice, even though the count still meets the
        // target.
        return ItemData.curAchieveNum >= stage.target && !stage.isFinish;
    }

    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if (go == getBtn.gameObject)
        {
            GetAward();
        }
    }

    /// <summary>
    /// 领取当前阶段的奖励
    /// </summary>
    void GetAward()
    {
        // The stage is marked before the reward is granted, so a second click cannot claim it again.
        if (!IsCanGet())
        {
            return;
        }
        SoundManager.self.SetPlayAudio(UIAudioType.普通按钮点击);
        AchieveStage stage = ItemData.achieveStages[curStage];
        stage.isFinish = true;
        DataManager.Instance.SaveAchieve();
        ItemIdEnum awardType = (ItemIdEnum)stage.awardtype;
        DataManager.Instance.GetRewardThings(awardType, stage.awardNum);
        // Boxes show their own flying effect; other rewards are listed on PanelGetSomething.
        if (awardType != ItemIdEnum.绿宝箱 && awardType != ItemIdEnum.红宝箱 && awardType != ItemIdEnum.金宝箱)
        {
            Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelGetSomething);
        }

        // With three stages, claiming index 2 hides the row instead of advancing.
        if (curStage + 1 < ItemData.achieveStages.Length)
        {
            curStage++;
            SetAchieveInit();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
