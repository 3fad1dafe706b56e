/*
 * Keeps a UI effect lined up with an enemy by projecting the enemy position plus offset through
 * the player camera to screen space and back through the UI camera; only the x of the result is
 * applied. ShowEffect restarts a pop animation: scale to 5 and back to 1 in 0.1 s steps, then it
 * hands a step to MyTool.SetCoroutine that rises 50 units while fading out over 1 s, then resets
 * to local (0, 80, 0), restores alpha and hides.
 */
using UnityEngine;
using DG.Tweening;

public class ShowEnemyEffect : MonoBehaviour {

    public GameObject headKillEffect;
    public Vector3 offset = new Vector3(0,0,0);

    public Vector3 enemyVet;
    public Transform enemy;
    public Vector3 tranPos;

    // Update is called once per frame
    void Update ()
    {
        // When the enemy or camera is missing, the last tranPos is reused, so the effect stays at
        // its last x.
        if (enemy != null && GameSceneManager.Instance.curMoveController.playerCamera != null)
        {
            enemyVet = GameSceneManager.Instance.curMoveController.playerCamera.WorldToScreenPoint(enemy.position + offset);

            tranPos = GameManager.instance.UICamera.ScreenToWorldPoint(enemyVet);
            // Only x follows the enemy; y and z keep what the local-move tween sets.
            transform.position = new Vector3(tranPos.x, transform.position.y, transform.position.z);
        }
        else
        {
            transform.position = new Vector3(tranPos.x, transform.position.y, transform.position.z);
        }
    }

    public void ShowEffect()
    {
        // If already showing, running tweens are killed and position, alpha and active state are
        // reset, so the new animation starts from a clean state.
        if (gameObject.activeInHierarchy)
        {
            transform.DOKill();
            gameObject.transform.localPosition = new Vector3(0,80,0);
            gameObject.SetActive(false);
            transform.GetComponent<UnityEngine.UI.Image>().DOKill();
            transform.GetComponent<UnityEngine.UI.Image>().DOFade(1, 0);
        }
        gameObject.SetActive(true);
        transform.DOScale(new Vector3(5, 5, 5), 0.1f).OnComplete(() =>
            {
                transform.DOScale(new Vector3(1, 1, 1), 0.1f).OnComplete(() =>
                    {
                       // Skips the rise-and-fade if the object was hidden during the scale steps.
                       if (gameObject.activeSelf)
                        {
                            MyTool.SetCoroutine(this, () =>
                                {
                                    transform.DOLocalMoveY(transform.localPosition.y + 50, 1f);
                                    transform.GetComponent<UnityEngine.UI.Image>().DOFade(0f, 1f).OnComplete(() =>
                                        {
                                            gameObject.transform.localPosition = new Vector3(0,80,0);
                                            transform.GetComponent<UnityEngine.UI.Image>().DOFade(1, 0);
                                            gameObject.SetActive(false);
                                        });
                                }, 0.5f);
                        }
                    });
            });
      
    }

}
