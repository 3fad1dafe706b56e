/*
 * Plays a "boxes collected" effect. ShowEffect spawns one pooled child object for each box counted
 * in GreenBoxNum, RedBoxNum and GoldBoxNum, assigns the types in green, red, gold order, points
 * each child at the bag image position and initialises it. Update then calls CheckEnd every frame
 * while iseffecting is set. CheckEnd closes the panel through UIManager once none of those
 * children is active. The three counts must be set before ShowEffect is called, and nothing here
 * resets them afterwards.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class PanelEffectGetBox : MonoBehaviour
{
    /// <summary>
    /// Bag image whose localPosition every spawned box flies toward.
    /// </summary>
    [SerializeField]
    private Transform boxbagimgpos;
    public int GreenBoxNum = 0;
    public int RedBoxNum = 0;
    public int GoldBoxNum = 0;
    /// <summary>
    /// Children from the latest ShowEffect call. CheckEnd reads this list to decide when the effect
    /// is over.
    /// </summary>
    private List<EffectGetBoxChild> boxchild = new List<EffectGetBoxChild>();
    /// <summary>
    /// Set by ShowEffect and cleared by CheckEnd. While it is true, Update keeps polling for the
    /// end.
    /// </summary>
    private bool iseffecting = false;
    // Use this for initialization
    void Start()
    {
    }

    void OnEnable()
    {
        // Moving the panel to the last sibling draws it above the other UI under the same parent.
        this.transform.SetAsLastSibling();
    }

    void OnDisable()
    {
    }
    // Update is called once per frame
    void Update()
    {
        if (iseffecting)
        {
            CheckEnd();
        }
    }

    public void ShowEffect()
    {
        iseffecting = true;
        // Without the clear, children left from an earlier run would still count in CheckEnd and
        // could hold the panel open.
        boxchild.Clear();
        //生成物体
        for (int i = 0; i < GreenBoxNum + RedBoxNum + GoldBoxNum; i++)
        {
            GameObject obj = GameManager.instance.UIPool.SetSpawn(Resources.Load("Prefab/UI/EffextGetBoxChild") as GameObject, GameManager.instance.UIPool.transform.position, Quaternion.identity, null, true);
            boxchild.Add(obj.GetComponent<EffectGetBoxChild>());
        }
        // Types are assigned by index ranges. For example, with Green=2, Red=1 and Gold=3, indices
        // 0–1 become green, index 2 red, and indices 3–5 gold.
        for (int i = 0; i < GreenBoxNum + RedBoxNum + GoldBoxNum; i++)
        {
            if (i < GreenBoxNum)
            {
                boxchild[i].ItemType = ItemIdEnum.绿宝箱;
            }
            else if (i < GreenBoxNum + RedBoxNum && i >= GreenBoxNum)
            {
                boxchild[i].ItemType = ItemIdEnum.红宝箱;
            }
            else if (i >= GreenBoxNum + RedBoxNum)
            {
                boxchild[i].ItemType = ItemIdEnum.金宝箱;
            }

            boxchild[i].TargetPos = boxbagimgpos.localPosition;
            boxchild[i].gameObject.SetActive(true);
            // Only the child at index 0 receives true as the first argument. Every child receives
            // the total box count.
            boxchild[i].Init(i == 0, GreenBoxNum + RedBoxNum + GoldBoxNum);
        }
    }

    /// <summary>
    /// Closes the panel when no spawned box is still active in the hierarchy, or when none were
    /// spawned. In both cases iseffecting is cleared; until then the check runs every frame.
    /// </summary>
    private void CheckEnd()
    {
        bool isEnd = true;
        if (boxchild.Count != 0)
        {
            for (int i = 0; i < boxchild.Count; i++)
            {
                if (boxchild[i].gameObject.activeInHierarchy)
                {
                    isEnd = false;
                }
            }
        }
        if (isEnd)
        {
            Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelEffectGetBox);
            iseffecting = false;
        }
    }

    //原效果
    private void BoxShow(Transform tr, bool isonly = false)
    {
        // Killing existing tweens on tr stops an earlier sequence from fighting the new one over
        // position and scale.
        tr.DOKill();
        Sequence seq = DOTween.Sequence();
        // Single-box path: grow from zero, wait, then fly to the bag while shrinking, and finally
        // deactivate. Deactivating the box is what lets CheckEnd treat it as finished.
        if (isonly)
        {
            tr.localPosition = Vector3.zero;
            tr.localScale = Vector3.zero;
            seq.Append(tr.DOScale(Vector3.one, 0.3f));
            seq.AppendInterval(0.5f);
            seq.Append(tr.DOLocalMove(boxbagimgpos.localPosition, 0.5f));
            seq.Join(tr.DOScale(Vector3.zero, 0.5f));
            seq.AppendCallback(() =>
            {
                tr.gameObject.SetActive(false);
            });
        }
        else
        {
            // Random.Range with int arguments returns an int from -100 to 99. Each box scatters to
            // that offset before flying to the bag.
            float x = Random.Range(-100, 100);
            float y = Random.Range(-100, 100);
            tr.localPosition = Vector3.zero;
            tr.localScale = Vector3.zero;
            seq.Append(tr.DOScale(Vector3.one, 0.3f));
            seq.Append(tr.DOLocalMove(new Vector3(x, y, 0), 0.2f));
            seq.AppendInterval(1f);
            seq.Append(tr.DOLocalMove(boxbagimgpos.localPosition, 0.5f));
            seq.Join(tr.DOScale(Vector3.zero, 0.5f));
            seq.AppendCallback(() =>
            {
                tr.gameObject.SetActive(false);
            });
        }
    }

}
