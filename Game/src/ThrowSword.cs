using UnityEngine;

public class ThrowSword : MonoBehaviour
{
    public GameObject swordObj;

    private ClownEnemy curEnemy;

    private void OnEnable()
    {
        // Needs a ClownEnemy parent, since the sword's range and damage come from its config.
        curEnemy = this.GetComponentInParent<ClownEnemy>();
        FlySword flySword = ResourcePool.Instance.Spawn(swordObj, transform.position, transform.rotation).GetComponent<FlySword>();
        // Aimed once at spawn; the sword then flies straight along its forward axis.
        flySword.transform.LookAt(GameSceneManager.Instance.curMoveController.playerCamera.transform);
        flySword.SetInit(curEnemy.GetCurEnemyfig().swordFlyDistance, curEnemy.GetCurEnemyfig().swordDamage);
    }
}
