/*
 * Shows a kill-streak count for life seconds after each update, popping the text to scale and back
 * in 0.07 s steps; when the timer runs out it resets DataManager.killEnemyNum to 0 and hides.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ShowKillNum : MonoBehaviour {
    public Text killNum;
    public Vector3 scale;
    public float life;
    [System.NonSerialized]
    public float curLife;
    // Use this for initialization
    void Start () {
        curLife = life;
	}
	
	// Update is called once per frame
	void Update () {
        // Uses game time at normal speed and unscaled time otherwise, so slow motion or a pause
        // doesn't stretch the display.
        if(Time.timeScale == 1)
            curLife -= Time.deltaTime;
        else
            curLife -= Time.unscaledDeltaTime;
        if (curLife < 0)
        {
            DataManager.Instance.killEnemyNum = 0;
            this.gameObject.SetActive(false);
        }
	}

    public void SetKillNum(int num)
    {
        // Counts of 1 or less are ignored, so the display starts at a streak of 2.
        if (num > 1)
        {
            this.gameObject.SetActive(true);
            killNum.text = num.ToString();
            curLife = life;
            killNum.gameObject.transform.DOScale(scale, 0.07f).OnComplete(() =>
                {
                    killNum.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.07f);
                });
        }
    }
}
