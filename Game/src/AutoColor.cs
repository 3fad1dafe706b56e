/*
 * Keeps a UI Image or Text fully opaque white for life seconds after each enable, then fades its
 * alpha to zero over destroyTime. OnEnable resets both the countdown and the color, so every
 * re-enable restarts the cycle.
 */
using UnityEngine;
using DG.Tweening;

public class AutoColor : MonoBehaviour {
    public float life;
    float curLife;
    public float destroyTime;
    void OnEnable()
    {
        curLife = life;
        if (gameObject.GetComponent<UnityEngine.UI.Image>() != null)
        {
            // White at alpha 1 undoes a previous fade before the countdown restarts.
            gameObject.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 1);
        }
        if (gameObject.GetComponent<UnityEngine.UI.Text>() != null)
        {
            gameObject.GetComponent<UnityEngine.UI.Text>().color = new Color(1, 1, 1, 1);
        }
    }

    void Start () {
	
	}
	
	void Update () {
        // When the game is paused or slowed, unscaled time keeps the countdown, and the fade
        // after it, running at real speed.
        if(Time.timeScale == 1)
        {
            curLife -= Time.deltaTime;
        }
        else
        {
            curLife -= Time.unscaledDeltaTime;
        }
        if (curLife < 0)
        {
            if (gameObject.GetComponent<UnityEngine.UI.Image>() != null)
            {
                // SetUpdate(true) drives the fade by unscaled time, so it completes even while
                // timeScale is zero.
                gameObject.GetComponent<UnityEngine.UI.Image>().DOFade(0, destroyTime).SetUpdate(true).SetAutoKill();
            }
            if (gameObject.GetComponent<UnityEngine.UI.Text>() != null)
            {
                gameObject.GetComponent<UnityEngine.UI.Text>().DOFade(0, destroyTime).SetUpdate(true).SetAutoKill();
            }
        }
	}
}
