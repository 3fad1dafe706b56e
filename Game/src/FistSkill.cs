/*
 * Runs a melee hit once each time the component is enabled. It builds one AttackParam from the
 * current player gun's damage and force, and doubles damage, force and reach when isDrinkWine is
 * set. It then attacks every non-null level enemy that is both within reach and ahead of the
 * camera.
 */
using GameAttackData;
using UnityEngine;
using DG;
using DG.Tweening;

public class FistSkill : MonoBehaviour
{

    void OnEnable()
    {

        AttackParam result = new AttackParam();
        result.gunType = GameGunType.拳头;
        result.enemySite = EnemySite.身体;

        result.damage = (int)GameSceneManager.Instance.curPlayerGun.curGunProperty.gunData.damage;
        float force = GameSceneManager.Instance.curPlayerGun.curGunProperty.gunData.bulletForce;
        // Scales shootDistance, so a distance of 2 becomes a reach of 4 when doubled.
        float reachMultiplier = 1;
        if(GameSceneManager.Instance.curMoveController.isDrinkWine)
        {
            result.damage *= 2;
            force *= 2;
            reachMultiplier = 2;
            result.isdanger = true;
        }
        for (int i = GameSceneManager.Instance.LevelEnemys.Count - 1; i >= 0; i--)
        {
            // The extra count check guards against the list shrinking while the loop runs.
            if (i >= GameSceneManager.Instance.LevelEnemys.Count||GameSceneManager.Instance.LevelEnemys[i]==null)
            {
                continue;
            }
            if (
                Vector3.Distance(GameSceneManager.Instance.curMoveController.groundPoint.position, GameSceneManager.Instance.LevelEnemys[i].GetTransform().position) < GameSceneManager.Instance.curPlayerGun.curGunProperty.gunData.shootDistance*reachMultiplier &&
                Vector3.Angle(GameSceneManager.Instance.LevelEnemys[i].GetTransform().position - GameSceneManager.Instance.curMoveController.groundPoint.position, GameSceneManager.Instance.curMoveController.playerCamera.transform.forward) < 90f)
            {
                //计算命中位置
                Vector3 fireDirection = GameSceneManager.Instance.LevelEnemys[i].GetTransform().position - GameSceneManager.Instance.curMoveController.playerCamera.transform.position;
                fireDirection.Normalize();
                // Zeroing y after normalizing makes the push horizontal, and it weakens the push
                // when the enemy is far above or below the camera.
                fireDirection.y = 0;
                result.addForce = fireDirection * force;
                result.hitPoint = GameSceneManager.Instance.LevelEnemys[i].DeadEffectCreatPoint.position;
                GameSceneManager.Instance.LevelEnemys[i].ReceiveAttack(result);
            }
        }
    }
}
