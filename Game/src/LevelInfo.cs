/*
 * Draws one node on the level map. Init either sets up a normal level with its number, bobbing
 * animation, pass sprite and optional reward box, or sets up a special node whose selection effect
 * is gated by a cooldown. Update runs the countdown only for special nodes and reveals the effect
 * once the cooldown ends.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LevelInfo : MonoBehaviour {
    public bool isNormalLevel = false;
    public Text levelId;
    [VisibilityWithBool("isNormalLevel", true)]
    public Image levelBg;
    [VisibilityWithBool("isNormalLevel", true)]
    public RectTransform levelLine;
    [VisibilityWithBool("isNormalLevel", true)]
    public Sprite isPass;

    [SerializeField]
    Image BoxImg;
    [SerializeField]
    Text BoxNumTxt;

    private bool isInCd = false;
    private string tm;

    private Transform effectTf;
    public void Init(bool isNormal,int id, bool isPassLevel, Vector3 pos)
    {
        if (isNormal)
        {
            levelId.text = (id + 1) + "";   //因为ID从0开始
            // The pos argument is applied as Euler angles for the connecting line, not as a
            // position.
            levelLine.localEulerAngles = pos;
            // Random.Range with ints excludes the upper bound, so this gives 1.0 to 1.4 seconds
            // and the nodes bob out of step.
            float m_time = UnityEngine.Random.Range(10, 15) * 0.1f;

            if (isPassLevel)
            {
                levelBg.sprite = isPass;
            }
            else
            {
                ////--动态播
                levelBg.transform.DOKill();
                // The DOKill just before removes earlier tweens so repeated Init calls don't stack
                // loops. SetUpdate(true) keeps the bobbing going while time is paused.
                levelBg.transform.DOLocalRotate(new Vector3(0, 30f, 0f), 2f).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
                levelBg.transform.DOLocalMoveY(levelBg.transform.localPosition.y + 10f, m_time).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
            }


            // A box shows only for levels past savePassChapterI, once the current player's level
            // meets LevelCondition and BoxNum isn't 0. For example, with savePassChapterI at 4,
            // level 5 carrying 3 boxes shows X3.
            LevelSheet Level = ConfigData.Instance().levelConfigData[id];
            //是否有箱子
            if (id > DataManager.Instance.savePassChapterI && DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level >= Level.LevelCondition && Level.BoxNum != 0)
            {
                BoxImg.gameObject.SetActive(true);

                BoxImg.sprite = ImageManager.instance.ReturnImageSprite(Level.BoxType).curSprite;
                BoxNumTxt.text = "X" + Level.BoxNum;
            }
            else
                BoxImg.gameObject.SetActive(false);

        }
        else
        {
            // The stored time string drives both the effect's initial state and Update's
            // countdown.
            tm = DataManager.Instance.GetAwardLevlIsInCd(id);
            levelId.gameObject.SetActive(true);
            // For non-normal nodes, a selection effect is added as a sibling. It stays hidden
            // while the node is in cooldown. The one of an earlier Init goes first.
            if (effectTf != null)
            {
                Destroy(effectTf.gameObject);
            }
            effectTf = (Instantiate(Resources.Load("Prefab/UI/Effect_Select")) as GameObject).transform;
            effectTf.SetParent(transform.parent);
            effectTf.localPosition = Vector3.zero;
            // The effect sits at the parent's local origin at twice its normal size.
            effectTf.localScale = new Vector3(2, 2, 2);
            // The cooldown lasts 3 minutes from the stored time.
            effectTf.gameObject.SetActive(DataManager.Instance.TimeCalculagraph(tm,TimeSpan.TicksPerMinute, 3) <= 0);

        }
    }

    #region 关卡进度--Tips：额外的显示箱子
    private void Update()
    {
        // Branches on the isNormalLevel field, not on Init's isNormal argument.
        if (!isNormalLevel)
        {
            long time = DataManager.Instance.TimeCalculagraph(tm,TimeSpan.TicksPerMinute, 3);
            // Writes the remaining time into the level label every frame.
            DataManager.Instance.ShowTime(time, levelId,TiemUnit.分);
            // The activeSelf check makes this switch happen only once, and the label stays hidden
            // afterward.
            if (time <= 0 &&  levelId.gameObject.activeSelf)
            {
                levelId.gameObject.SetActive(false);
                if (effectTf != null)
                {
                    effectTf.gameObject.SetActive(true);
                }
            }
        }
    }
    #endregion
}
