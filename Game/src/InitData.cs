/*
 * Unity component whose Awake publishes it through the static self field and, when isClearData is
 * ticked, deletes every PlayerPrefs entry before other startup work.
 */
using UnityEngine;

public class InitData : MonoBehaviour
{
    public static InitData self;

    [CNName("清除数据")]
    public bool isClearData;

    [CNName("解锁关卡")]
    public bool isUnclockEveryLeve;

    [CNName("解锁到第几关")]
    public int level;

    [CNName("开启引导")]
    public bool isNeedGuide;

    [CNName("开启特殊关")]
    public bool isOpenSpecial;

    public bool isVip;

    public bool istest;

    private void Awake()
    {
        self = this;
        if (isClearData)
        {
            PlayerPrefs.DeleteAll();
        }
    }

}
