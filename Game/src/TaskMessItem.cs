/*
 * Animates a level-goal message. ShowTaskMess writes the localized task text, slides the item to
 * (-310,180) after delayTime, pulses it, then has the game panel show the goal's remaining count.
 * SetHideTaskMess shows the hook, hides the panel's surplus counter and grows the hook. After a
 * one-second delay it slides the item off to (-900,100) and deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class TaskMessItem : MonoBehaviour {
	public int id;
	public Text mess;
	public float delayTime;
	public Transform hook;

	void Start () {
	
	}
    public void ShowTaskMess(LevelGoal lg)
    {
        mess.text =LanguageManager.instance.GetLanguageText(lg.taskMess);
        transform.DOLocalMove (new Vector3 (-310, 180, 0), 0.5f).SetDelay(delayTime).OnComplete(()=>{
            transform.DOScale (new Vector3 (2, 2, 2), 0.085f).SetDelay(0.5f).OnComplete(()=>{
                transform.DOScale (new Vector3 (1, 1, 1), 0.085f);
                UIManager.mInstance.uiGamePanel.ShowChapterSurplusNum (lg.chapterTaskType,lg);
            });
        });

    }
    public void SetHideTaskMess()
    {
        hook.gameObject.SetActive (true);
        UIManager.mInstance.uiGamePanel.surplus.gameObject.SetActive (false);
        hook.DOScale (new Vector3 (1.5f, 1.5f, 1.5f), 0.2f).SetEase (Ease.InOutQuart).OnComplete (()=>{
            transform.DOLocalMove (new Vector3 (-900, 100  , 0), 0.5f).SetDelay (1).OnComplete (()=>{
                gameObject.SetActive (false);
            });
        });

    }

}
