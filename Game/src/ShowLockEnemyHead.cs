/*
 * A lock-on marker pinned to an enemy's headPoint by projecting it through the player camera and
 * back through the UI camera. On enable it spins three full turns while shrinking linearly from 4
 * to 0.3 over 3 * rotateTime. After life seconds it is destroyed or deactivated, as isDestroy
 * chooses.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ShowLockEnemyHead : MonoBehaviour {
    public Enemy enemy;
    public Vector3 offset = new Vector3(0, 0, 0);
    public Vector3 enemyVet;
    public float life;
    public bool isDestroy;
    private float curLife;
    private Vector3 InitV3;
    public float rotateTime;
    void OnEnable()
    {
        curLife = life;
        InitV3 = transform.localEulerAngles;
        transform.localScale = new Vector3(4, 4, 4);
        // Incremental loops add another 360 degrees on each pass, so three loops turn 1080 degrees
        // in total.
        transform.DOLocalRotate(InitV3 + new Vector3(0, 0, 360), rotateTime, RotateMode.FastBeyond360).SetLoops(3, LoopType.Incremental).SetEase(Ease.Linear);
        transform.DOScale(new Vector3(0.3f, 0.3f, 0.3f), 3 * rotateTime).SetEase(Ease.Linear);
    }
	// Update is called once per frame
	void Update () {
        if (enemy != null)
        {
            // With no enemy the marker stays where it was, but its lifetime still counts down.
            enemyVet = GameSceneManager.Instance.curMoveController.playerCamera.WorldToScreenPoint(enemy.headPoint.position + offset);
            transform.position = GameManager.instance.UICamera.ScreenToWorldPoint(enemyVet);
        }

        // Game time at normal speed, unscaled time otherwise, so slow motion doesn't extend the
        // marker.
        if (Time.timeScale == 1)
            curLife -= Time.deltaTime;
        else
            curLife -= Time.unscaledDeltaTime;
		if (curLife < 0)
        {
            if (isDestroy)
            {
                Destroy(gameObject);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
	}
}
