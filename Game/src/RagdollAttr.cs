/*
 * A pooled ragdoll copies which limbs a dead enemy lost. SetInit hides the matching parts and
 * shows the rest. After stayTm seconds it deactivates the object so the pool can hand it out
 * again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 布娃娃：与死亡敌人的残缺部位一致，停留一段时间后隐藏（回到对象池）
/// </summary>
public class RagdollAttr : MonoBehaviour
{
    [System.Serializable]
    public class RagdollPart
    {
        public EnemySite part;
        public Transform partTf;
    }

    //与敌人身体部位对应的布娃娃部位
    public List<RagdollPart> ragdollParts = new List<RagdollPart>();

    public float stayTm = 3;//尸体停留的时间

    /// <summary>
    /// 敌人被打掉的部位在布娃娃上隐藏，其余显示（布娃娃会被重复使用）
    /// </summary>
    public void SetInit(Enemy enemy)
    {
        for (int i = 0; i < ragdollParts.Count; i++)
        {
            ragdollParts[i].partTf.gameObject.SetActive(!GetIsBroken(enemy, ragdollParts[i].part));
        }
        MyTool.SetCoroutine(this, () =>
        {
            gameObject.SetActive(false);
        }, stayTm);
    }

    private bool GetIsBroken(Enemy enemy, EnemySite site)
    {
        // Only these five sites map to break flags on Enemy, one each. Any other listed part, such
        // as the body, always counts as unbroken and is shown.
        switch (site)
        {
            case EnemySite.左脑:
                return enemy.isHeadBroken;
            case EnemySite.左手:
                return enemy.isLeftArmBroken;
            case EnemySite.右手:
                return enemy.isRightArmBroken;
            case EnemySite.左腿:
                return enemy.isLeftLegBroken;
            case EnemySite.右腿:
                return enemy.isRightLegBroken;
            default:
                return false;
        }
    }
}
