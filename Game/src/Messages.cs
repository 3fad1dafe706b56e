/*
 * Serializable data holders for inspector-edited game records: recommended guns, tasks, tutorial
 * steps, special finger guides, rewards, per-enemy kill counts, saved props and map level entries.
 * None has methods. The VisibilityWithBool attributes name a bool field by string, so renaming
 * isSetPos, isAwardLevel or isSpecialLevel also means updating those strings.
 */
using UnityEngine;
using System;

[Serializable]
public class ReconmendGuns
{
    public int gunId;
    public string gunNane;
    public int goldPrice;
    public int daimendPrice;
    public int starNum;
    public Sprite gunImg;
    public bool isHave;
    public int gunTextureId;
}

[Serializable]
public class TaskMess
{
    public int index;
    public GameObject taskObj;
    public bool isGetAward;
    public bool isFinishi;
    public bool isBeChoice;
}

[Serializable]
public class TeachStep                        //引导步骤
{
    public RectTransform TeachTF;             //引导对象
    public RectTransform OriginalTopTF;       //引导对象的原始顶层
    public RectTransform OriginalParentTF;    //引导对象父对象
    public bool setSortingOrder;              //开启手动设置引导对象的SortingOrder
    /// <summary>
    /// NonSerialized keeps Unity from saving this value, so it is back at 0 after each load.
    /// </summary>
    [NonSerialized]
    public int oriSortingOrder;               //原始引导对象的SortingOrder
    public string explainString;              //支线解说
    public ExplainEnum _explainEnum;
    public bool isPause;                      //是否需要暂停(默认是false)
    public bool isHideexplainTF;              //是否需要解说文本上的对话框
    /// <summary>
    /// 2018.4.4新加入设置指示图片的位置
    /// </summary>
    public bool isSetPos;                     //使用设置指示图片的位置功能
    /// <summary>
    /// pos, anchorMax and anchorMin are each tied to isSetPos by name.
    /// </summary>
    [VisibilityWithBool("isSetPos",true)]
    public Vector3 pos;
    [VisibilityWithBool("isSetPos", true)]
    public Vector2 anchorMax;
    [VisibilityWithBool("isSetPos", true)]
    public Vector2 anchorMin;
    public AudioClip audioClip;
    public bool isBgTransparent;              //背景是否透明
    /// <summary>
    /// 2018.4.4新加入引导手指旋转
    /// </summary>
    public bool isRoteFiger;
    /// <summary>
    /// New instances default to 180 on the Z axis unless the inspector value replaces it.
    /// </summary>
    public Vector3 fingerRotate = new Vector3(0,0,180);
    public int curGuideId;                    //一般引导ID（1-引导开始（游戏只执行一次），2-引导第一次使用的武器（LeverII 中的GuideToShowFitstGunWarring），
                                              //3-Boss出来的提示
    public bool isGun;

}

/// <summary>
/// 特殊引导 像指向爆炸大炮按钮时候
/// </summary>
[Serializable]
public class Guidefiger
{
    public Transform figerParentTf;          //指向对象的父类
    public Transform figerTopTf;             //指向对象的原始顶层父类
    public Vector3 FigerPos;                 //开启特殊引导时候，Figer的设定位置
    public Transform figerLastPa;
    public string talk;
}

/// <summary>
/// 奖励东西结构
/// </summary>
[Serializable]
public class RewardThings
{
    public ItemIdEnum ItemType;
    public string rewardThingName;           //奖励的名字
    public int rewardCount;                   //奖励的数量
    public Sprite rewardImg;                  //奖励的图片
    public int ClipId;                        //声音Id
}

[Serializable]
public class EveryKillEnemyNum
{
    /// <summary>
    /// Keeps three separate tallies for a single enemy type.
    /// </summary>
    public EnemyType enemyType;
    public int allKillNum;
    public int taskKillNum;
    public int plotKillNum;
}

[Serializable]
public class SaveProp
{
    public PropType propType;
    public int propNum;
}

[Serializable]
public class LevelItem
{
    public int id;
    /// <summary>
    /// Tied to isAwardLevel with false, the opposite state from awardLevelId below, so the same
    /// flag governs both fields in reverse.
    /// </summary>
    [VisibilityWithBool("isAwardLevel",false)]
    public Transform levelPos;
    public bool isPass;
    [CNName("是否为赏金关卡")]
    public bool isAwardLevel;
    [VisibilityWithBool("isAwardLevel", true)]
    public int awardLevelId;
    [CNName("是否为特殊关卡")]
    public bool isSpecialLevel;
    [VisibilityWithBool("isSpecialLevel", true)]
    public int specialLevelId;
    [CNName("是否有NPC")]
    public bool isHaveNPC;
    [CNName("是否有道具")]
    public bool isHaveProp;
    [CNName("是否有时间限制")]
    public bool isHaveTimeLimit;
}
