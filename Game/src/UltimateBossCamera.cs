/*
 * Moves a separate camera during a boss catch. SetInit(true) makes it start from the player camera
 * through OnEnable and then ease toward a given transform. SetInit(false) eases it back to the
 * player camera and hides it after one second. While shown, the move controller is told it is
 * caught, and every hide undoes this, including an immediate hide when the boss is about to die or
 * the game is lost.
 */
using UnityEngine;

public class UltimateBossCamera : MonoBehaviour
{
    private Transform followTf;
    private bool isSetCameraShow;

    public UltimateBoss curBoss;

    private bool isWaitForHide;
    private float waitForHideTm;

    public void SetInit(bool isShow,Transform pos)
    {
        isSetCameraShow = isShow;
        if (isShow)
        {
            followTf = pos;
            isWaitForHide = false;
            GameSceneManager.Instance.curMoveController.SetBeCatch(true, this.transform);
            gameObject.SetActive(isShow);         
        }
        else
        {
            followTf = GameSceneManager.Instance.curMoveController.playerCamera.transform;

            isWaitForHide = true;
            // Return delay in seconds, counted down in Update before the camera hides.
            waitForHideTm = 1;
        }
    }

    private void OnEnable()
    {
        transform.position = GameSceneManager.Instance.curMoveController.playerCamera.transform.position;
        transform.rotation = GameSceneManager.Instance.curMoveController.playerCamera.transform.rotation;
        // Turns the player toward the boss, keeping only yaw after LookAt.
        GameSceneManager.Instance.curMoveController.transform.LookAt(curBoss.transform);
        GameSceneManager.Instance.curMoveController.transform.eulerAngles = new Vector3(0,GameSceneManager.Instance.curMoveController.transform.eulerAngles.y,0);
        GameSceneManager.Instance.curMoveController.GetComponent<MouseController>().SetCameraReset();
    }

    void Update()
    {
        if (isWaitForHide)
        {
            if(waitForHideTm <= 0)
            {
                isWaitForHide = false;
                gameObject.SetActive(false);
                GameSceneManager.Instance.curMoveController.SetBeCatch(false, this.transform);
            }
            else
            {
                waitForHideTm -= Time.deltaTime;
            }
        }

        if(curBoss.isWillDead || GameManager.instance.gamestate == GameState.失败)
        {
            isWaitForHide = false;
            gameObject.SetActive(false);
            GameSceneManager.Instance.curMoveController.SetBeCatch(false, this.transform);
        }

        // Eases by 5 times deltaTime per frame, which is about 8 percent of the remaining gap at
        // 60 frames per second.
        transform.position = Vector3.Lerp(transform.position, followTf.position, 5 * Time.deltaTime);
        transform.rotation = Quaternion.Lerp(transform.rotation, followTf.rotation, 5 * Time.deltaTime);
        
    }

    private void OnDisable()
    {
        // Clears any pending hide so that a later enable does not hide on a stale timer.
        isWaitForHide = false;
    }
}
