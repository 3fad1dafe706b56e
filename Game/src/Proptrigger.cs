/*
 * Handles entry into this object's trigger collider by objects tagged Player, branching on
 * disProp. One mode adds one to DataManager's count for curTrigger, plays a sound, shows a pickup
 * message and dispatches a collect-prop goal event. Another sets a DataManager flag for
 * PropType.空, and another adds one itemType item through ItemManager. Each handled mode
 * deactivates the object, and 销毁 does nothing.
 */
using UnityEngine;

public class Proptrigger : MonoBehaviour
{
    public DisposeProp disProp = DisposeProp.收集;
    [VisibilityWithEnumAttribute("disProp", false, 3)]
    public PropType curTrigger;
    [VisibilityWithEnumAttribute("disProp", true, 3)]
    public ItemIdEnum itemType;
    [CNNameAttribute("获取+剧情触发名")]
    public string str;

    void Start()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        switch (disProp)
        {
            case DisposeProp.收集:
                if (other.CompareTag("Player"))
                {
                    SoundManager.self.SetPlayAudio(UIAudioType.获得奖品);
                    // Read, increment and store back, so a stored count of 2 becomes 3.
                    int tempNum = DataManager.Instance.GetPropNum(curTrigger);
                    tempNum++;
                    DataManager.Instance.SetPropNum(curTrigger, tempNum);
                    ShowGetSomething();
                    gameObject.SetActive(false);
                    JudgeAwardLevelGoalEvent goalEvent = new JudgeAwardLevelGoalEvent(AwardLevelGoalType.收集道具);
                    goalEvent.algt = AwardLevelGoalType.收集道具;
                    // The event is sent only after the new count is stored.
                    GameEventDispatcher.dispatcherEvent(null, goalEvent);
                }
                break;
            case DisposeProp.销毁:
                break;
            case DisposeProp.触碰:
                if (other.CompareTag("Player"))
                {
                    // Only PropType.空 sets a flag; any other type just hides the object.
                    switch (curTrigger)
                    {
                        case PropType.空:
                            DataManager.Instance.isTriggerNullObj = true;
                            break;
                    }
                    gameObject.SetActive(false);
                }
                break;
            case DisposeProp.永久获取:
                if (other.CompareTag("Player"))
                {
                    SoundManager.self.SetPlayAudio(UIAudioType.获得奖品);
                    ItemManager.Instance.AddItem(itemType, 1);
                    gameObject.SetActive(false);
                    ShowGetSomething();
                }
                break;
        }
    }

    public void ShowGetSomething()
    {
        // str is a key that LanguageManager turns into the displayed text.
        Singleton<UIManager>.mInstance.uiGamePanel.ShowGetSomething(LanguageManager.instance.GetLanguageText(str));
    }
}
