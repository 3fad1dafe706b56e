/*
 * A coin pickup. SetInit throws the coin in an arc to a target point with DOTween. After it lands,
 * each frame in the playing state checks the player's distance. Inside pickup range, the coin
 * slides to the player's ground point and, within 0.5 units, adds 10 gold to the game panel and
 * hides itself. A separate lifetime, started from stateTime on enable, deactivates or destroys the
 * coin when it runs out.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class MonsterGold : MonoBehaviour
{
    private Transform curTransform;
    private float DistanceToTarget;
    private bool isMove = false;
    private Vector3 tarPos;
    public float MoveDistanceY;
    public float MoveTm;
    public float moveHighTmPercent;

    private float distance;
    private float pickupDistance;

    public float stateTime;
    public bool isDestroy;
    private float curlife;

    private bool isCanMoveToPlayer;

    private void OnEnable()
    {
        // Resetting here lets a pooled coin start a fresh lifetime and reread the pickup range
        // each time it is reused.
        curlife = stateTime;
        ChackDistance();
    }

    public void DestroyGold()
    {
        // The lifetime counts down only when timeScale is exactly 1, so slowed or paused time
        // freezes it.
        if (Time.timeScale == 1)
        curlife -= Time.deltaTime;
        if (curlife < 0)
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

    public void SetInit(Vector3 pos)
    {
        // Pickup is disabled until the X tween finishes landing the coin.
        isMove = false;
        isCanMoveToPlayer = false;
        tarPos = pos;
        curTransform = transform;
        DistanceToTarget = Vector3.Distance(curTransform.position, tarPos);
        PathMove();
    }

    private void Awake()
    {
        curTransform = transform;
    }

    private void PathMove()
    {
        // Example with MoveTm 1 and moveHighTmPercent 0.3: the coin rises MoveDistanceY over 0.3
        // s, then falls to the target height over 0.7 s, while x and z move linearly over the full
        // second.
        curTransform.DOMoveY(curTransform.position.y + MoveDistanceY, MoveTm * moveHighTmPercent).SetEase(Ease.InQuad).OnComplete(() =>
        {
            curTransform.DOMoveY(tarPos.y, MoveTm * (1 - moveHighTmPercent)).SetEase(Ease.InQuad);
        });
        curTransform.DOMoveX(tarPos.x, MoveTm).SetEase(Ease.Linear).OnComplete(() =>
        {
            isMove = true;

        });
        curTransform.DOMoveZ(tarPos.z, MoveTm).SetEase(Ease.Linear);
    }

    private IEnumerator WaitforTimeMove()
    {
        yield return new WaitForSeconds(MoveTm + 0.5f);
    }

    void Update()
    {
        if (GameManager.instance.curGameState == GameState.游戏中)
        {
            GetGolds();
        }
        DestroyGold();
    }

    private void ChackDistance()
    {
        // A hero-skill pickup distance of -1 means use the role config's distance instead.
        if (ConfigData.Instance().HeroSkillConfig[DataManager.Instance.curPlayerI][DataManager.Instance.ReturnHeroSkillLevel(HeroSkill.道具收集距离)].ItemGetDistance != -1)
        {
            pickupDistance = ConfigData.Instance().HeroSkillConfig[DataManager.Instance.curPlayerI][DataManager.Instance.ReturnHeroSkillLevel(HeroSkill.道具收集距离)].ItemGetDistance;
        }
        else
        {
            Debug.LogError("role +" + ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level].ItemGetDistance);
            pickupDistance = ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level].ItemGetDistance;
        }
    }

    public void GetGolds()
    {
        if (isMove)
        {
            if (isCanMoveToPlayer)
            {
                // Each frame covers 5 × deltaTime of the remaining gap, about 8% at 60 fps, so the
                // coin eases in toward the player.
                curTransform.position = Vector3.Lerp(curTransform.position, GameSceneManager.Instance.curMoveController.groundPoint.position, 5 * Time.deltaTime);
                if (Vector3.Distance(GameSceneManager.Instance.curMoveController.groundPoint.position, transform.position) <= 0.5f)
                {
                    Singleton<UIManager>.mInstance.uiGamePanel.goldNum += 10;
                    Singleton<UIManager>.mInstance.uiGamePanel.ShowFightGetGold();
                    gameObject.SetActive(false);
                }
            }
            else
            {
                distance = Vector3.Distance(GameSceneManager.Instance.curMoveController.groundPoint.position, transform.position);
                if (distance < pickupDistance)
                {
                    // Once triggered, the coin keeps following the player even if the player moves
                    // out of range.
                    isCanMoveToPlayer = true;
                }
            }
        }
    }
}
