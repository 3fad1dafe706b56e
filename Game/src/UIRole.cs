/*
 * Alternates idle flourishes on a menu character: while the animator is in Idle, a countdown of
 * changeStateTmInterval seconds runs, and at expiry it plays Drink or Wave.
 */
using UnityEngine;

public class UIRole : MonoBehaviour
{
    private Animator curAnimator;

    private float tmInterval;//状态时间间隔

    public float changeStateTmInterval;//状态切换的时间间隔

    private int stateI;//1是喝 2是挥手

    void Awake()
    {
        curAnimator = GetComponent<Animator>();
    }

    void Start()
    {
        stateI = 0;
        tmInterval = changeStateTmInterval;
    }

    void Update()
    {
        if (curAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
        {
            if (tmInterval <= 0)
            {
                stateI++;
                // stateI cycles 1, 2, 1, 2, so the order starting from 0 is Drink, Wave, Drink;
                // the timer pauses while any other clip plays.
                if (stateI >= 3)
                {
                    stateI = 1;
                }
                tmInterval = changeStateTmInterval;
                string playActionName = stateI == 1 ? "Drink" : "Wave";
                curAnimator.Play(playActionName);
            }
            else
            {
                tmInterval -= Time.deltaTime;
            }
        }
    }
}
