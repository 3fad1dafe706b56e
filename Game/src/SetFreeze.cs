/*
 * Drains an Image fill from 1 to 0 over FreezeTime seconds while IsFreeze is set, then deactivates
 * its GameObject; Init resets the timer and fill before each run.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;

public class SetFreeze : MonoBehaviour {
    [CNName("冷却时间")]
    public float FreezeTime;
    public Image Showder;
    public bool IsFreeze;
    private float _time;
    public void Init()
    {
        _time = FreezeTime;
        Showder.fillAmount = 1;
    }
    private void OnEnable()
    {

    }

    // Use this for initialization
    void Start () {
	    
	}
    void OnDisable()
    {
    }
	// Update is called once per frame
	void Update () 
    {
        if (IsFreeze)
        {
            _time -= Time.deltaTime;
            // With FreezeTime 5, after 2 seconds the fill is 3 / 5 = 0.6; FreezeTime must be
            // positive.
            Showder.fillAmount = _time / FreezeTime;
            if (_time <= 0)
            {
                gameObject.SetActive(false);
            }
        }
	}

   
}
