using UnityEngine;
using DG.Tweening;

/// <summary>
/// 剧情在关卡里生成的宝箱。主角走进它的触发器时显示开箱按钮，GamePanel 的按钮调用 OpenBox 打开：
/// 播放开箱动画，发放 SetInit 给的奖励，动画播完弹出奖励界面。
/// </summary>
public class BoxContral : MonoBehaviour
{
    public Animator anim;

    //开箱动画的时长（不受暂停影响），之后弹出奖励界面
    public float openTime = 1f;

    private ItemIdEnum itemType;
    private int cardId;
    private int count;
    private bool isReOpen;//开过的宝箱再进关卡时是否还能得到奖励
    private int boxId;

    private bool isOpen;

    /// <summary>
    /// 设置宝箱里的奖励（对象池取出时也会重新设置）
    /// </summary>
    public void SetInit(ItemIdEnum itemType, int cardId, int count, bool isReOpen, int boxId)
    {
        this.itemType = itemType;
        this.cardId = cardId;
        this.count = count;
        this.isReOpen = isReOpen;
        this.boxId = boxId;
        isOpen = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !isOpen)
        {
            GameEventDispatcher.dispatcherEvent(null, new ShowOpenDoorBtnEvent(true, false, null, this));
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            GameEventDispatcher.dispatcherEvent(null, new ShowOpenDoorBtnEvent(false, false));
        }
    }

    /// <summary>
    /// 打开（true）或关上（false）宝箱；打开时发放奖励
    /// </summary>
    public void OpenBox(bool isOpen)
    {
        if (this.isOpen == isOpen) return;
        this.isOpen = isOpen;
        if (!isOpen)
        {
            anim.Play("Close", -1, 0);
            return;
        }

        anim.Play("Open", -1, 0);

        // An opened box counts as a collected 宝箱 for plot and level goals.
        int boxNum = DataManager.Instance.GetPropNum(PropType.宝箱);
        boxNum++;
        DataManager.Instance.SetPropNum(PropType.宝箱, boxNum);

        // A box already opened in an earlier play gives nothing again unless it is re-openable.
        string saveKey = "LevelBox" + boxId;
        ItemIdEnum award = itemType;
        if (!isReOpen && PlayerPrefs.GetInt(saveKey, 0) == 1)
        {
            award = ItemIdEnum.空的;
        }
        DataManager.Instance.awardPanelType = OpenAwardPanelType.游戏中;
        DataManager.Instance.GetRewardThings(award, count, cardId);
        PlayerPrefs.SetInt(saveKey, 1);

        // GamePanel pauses the game while the box opens, so the wait runs on unscaled time. The
        // reward panel's exit resumes the game.
        Sequence openSequence = DOTween.Sequence();
        openSequence.AppendInterval(openTime);
        openSequence.AppendCallback(() =>
        {
            Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelGetSomething);
        });
        openSequence.SetUpdate(true);
    }
}
