/*
 * Runs a one-second countdown drawn with digit sprites, then ends the round. OnEnable starts a
 * coroutine that calls ShowTimeNum once per second. After zero it sets GameManager's state and the
 * game panel's result to a win or a loss, depending on isWin.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
public class CutTimeShow : MonoBehaviour {
    public int cutTime;
    public Image[] timeImg;
    public Sprite[] sprites;
    public bool isWin;
    void OnEnable()
    {
        ShowCountDown(cutTime);

    }
    public void ShowCountDown(int mtime)
    {
        StartCoroutine(WaitShowCountDown(mtime));
    }
    /// <summary>
    /// With cutTime 3 the loop shows 3, 2, 1 and 0 for one second each, so the result comes about
    /// four seconds after enabling. A negative start goes straight to the result.
    /// </summary>
    IEnumerator WaitShowCountDown(int mtime)
    {
        while (mtime >= 0)
        {
            ShowTimeNum(mtime);
            // ShowTimeNum touches only as many images as there are digits, so the two higher
            // slots are hidden here. timeImg needs at least three entries.
            if (mtime < 10)
            {
                timeImg[0].gameObject.SetActive(true);
                timeImg[1].gameObject.SetActive(false);
                timeImg[2].gameObject.SetActive(false);
            }
            yield return new WaitForSeconds(1f);
            mtime--;
        }
        if (mtime < 0)
        {
            if (isWin)
            {
                GameManager.instance.gamestate = GameState.胜利;
                Singleton<UIManager>.mInstance.uiGamePanel.SetGameWin(true);
            }
            else
            {
                GameManager.instance.gamestate = GameState.失败;
                Singleton<UIManager>.mInstance.uiGamePanel.SetGameWin(false);
            }

        }
    }
    public void ShowTimeNum(int num)
    {
        string tempNum = num.ToString();

        char[] tempCharArray = tempNum.ToCharArray();
        int tempCount = tempNum.Length;

        for (int i = 0; i < tempCharArray.Length; i++)
        {
            // Subtracting 48, the code of '0', turns each digit character into 0 to 9, so sprites
            // must hold the digit images in that order. For 12, timeImg[0] gets sprites[1] and
            // timeImg[1] gets sprites[2].
            int tempIndex = tempCharArray[i] - 48;

            if (i < tempCount)
            {
                timeImg[i].gameObject.SetActive(true);
                timeImg[i].sprite = sprites[tempIndex];
            }
            else
            {
                timeImg[i].gameObject.SetActive(false);
            }
        }
    }
}
