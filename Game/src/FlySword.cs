/*
 * Moves a spawned sword along its own forward axis each frame and deactivates it either once it
 * has flown maxDistance from where SetInit found it, or once it reaches the player camera, where
 * it deals its damage to the player's health controller.
 */
using UnityEngine;

public class FlySword : MonoBehaviour
{
    private Transform curTransform;

    public float moveSpeed;

    private float maxDistance;

    private AttackParam attackParam = new AttackParam();

    private Vector3 oriV3 = new Vector3();

    void Awake()
    {
        curTransform = transform;
    }

    public void SetInit(float maxDistance, float damage)
    {
        curTransform = transform;

        this.maxDistance = maxDistance;
        attackParam.damage = damage;

        oriV3 = curTransform.position;
        gameObject.SetActive(true);
    }

    void Update()
    {
        curTransform.Translate(moveSpeed * Vector3.forward * Time.deltaTime);
        if (Vector3.Distance(curTransform.position, oriV3) >= maxDistance)
        {
            gameObject.SetActive(false);
        }
        else if (Vector3.Distance(curTransform.position, GameSceneManager.Instance.curMoveController.playerCamera.transform.position) <= moveSpeed * Time.deltaTime)
        {
            // A hit counts once the camera lies within one frame's travel: at moveSpeed 10 and
            // 0.02 s per frame, that is 0.2 units.
            GameSceneManager.Instance.curMoveController.healthController.ReceiveAttack(attackParam);
            this.gameObject.SetActive(false);
        }
    }
}
