/*
 * When enabled, passes isShow and oriLocalPos to catchCamera.SetInit, unless the boss is about to
 * die or the game is lost.
 */
using UnityEngine;

public class UltimateBossCameraSetShow : MonoBehaviour
{
    public UltimateBoss curBoss;
    public UltimateBossCamera catchCamera;
    public bool isShow;
    [VisibilityWithBool("isShow", true)]
    public Transform oriLocalPos;

    private void OnEnable()
    {
        if (curBoss.isWillDead == false && GameManager.instance.gamestate != GameState.失败)
        {
            catchCamera.SetInit(isShow, oriLocalPos);
        }
    }
}
