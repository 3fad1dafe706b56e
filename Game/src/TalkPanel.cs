/*
 * A speech bubble that hides itself life seconds after each enable. It counts unscaled time
 * whenever timeScale isn't 1, so it still closes when the game is slowed or paused. ShowTalk pops
 * the bubble to double size and back. It shows str when index is -1, otherwise the localized
 * talks[index]; an out-of-range index leaves the text unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class TalkPanel : MonoBehaviour {
	public string[] talks;
	public Text talkText;
	public float life;
	[System.NonSerialized]
	public float curLife;
    void OnEnable()
    {
        curLife  = life;
    }

	void Update () {
		if(Time.timeScale == 1)
		{
			curLife -= Time.deltaTime; 
		}else{
			curLife -= Time.unscaledDeltaTime;
		}


		if (curLife < 0)
		{
	   		this.gameObject.SetActive(false);
		}
	}
	public void ShowTalk(int index, string str){
		transform.DOScale(new Vector3(2,2,2), 0.2f).OnComplete(() => {
			transform.DOScale(new Vector3(1,1,1), 0.2f);
		});
		if (index == -1) {
			talkText.text = str;
		} else {
			for(int i=0; i<talks.Length; i++){
				if (i == index) {
					talkText.text = LanguageManager.instance.GetLanguageText(talks[i]);
				}
			}
		}
	}
}
