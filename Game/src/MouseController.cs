/*
 * Turns camera-look input into rotation for one transform. Each instance handles one axis: with
 * rightRotate set it drives yaw in world space, otherwise pitch in local space, because Start
 * zeroes the other axis's sensitivity. Update scales the input by the swipe speeds and by field of
 * view over 60, clamps pitch to minimumY..maximumY, and eases toward the target with Lerp. Input
 * is ignored during bullet time, while the player is caught, or when there is no input controller.
 */
using UnityEngine;

public class MouseController : MonoBehaviour
{
    [System.NonSerialized] public Transform curTransform;
    public bool rightRotate;
    public MoveController controller;
    protected float angelH;
    protected float angelV;
    protected Vector3 oriEulerAngles;
    private float sensitivityX = 1f;
    private float sensitivityY = 1f;
    [Range(-360, 360)] public float maximumY = 60;
    [Range(-360, 360)] public float minimumY = -60;
    public float cameraSwingSpeed = 15;
    [CNNameAttribute("垂直滑屏速度")] public float swingSpeedVertical = 1.3f;
    [CNNameAttribute("水平滑屏速度")] public float swingSpeedHorizontal = 1.7f;
    public float rSmooth = 20;
    private void Awake()
    {
        curTransform = transform;
    }

    void Start()
    {
        if (rightRotate)
        {
            angelH = curTransform.rotation.eulerAngles.y;
        }
        // Only one of the two sensitivities is 1, so each instance changes only its own angle.
        sensitivityX = rightRotate ? 1 : 0;
        sensitivityY = rightRotate ? 0 : 1;
        oriEulerAngles = curTransform.eulerAngles;
    }

    void Update()
    {
        if (GameSceneManager.Instance.inputController == null || GameSceneManager.Instance.isInBulletTime || GameSceneManager.Instance.curMoveController.GetIsBecatch()) return;
        float mouX = GameSceneManager.Instance.inputController.CameraRotation.x;
        float mouY = GameSceneManager.Instance.inputController.CameraRotation.y;
        // With timeScale 0 the angles stop accumulating, and deltaTime 0 also makes the Lerp below
        // leave the rotation as it is.
        if (Time.timeScale != 0)
        {
            // Example: mouX 10, cameraSwingSpeed 15, swingSpeedHorizontal 1.7 and field of view 60
            // add 10*3/100*15*1.7*1 = 7.65 degrees. Zooming to field of view 30 halves that.
            angelH += mouX * 3 / 100 * cameraSwingSpeed * swingSpeedHorizontal * sensitivityX * (GameSceneManager.Instance.curMoveController.playerCamera.fieldOfView / 60);
            angelV += mouY * 3 /  100* cameraSwingSpeed * swingSpeedVertical * sensitivityY * (GameSceneManager.Instance.curMoveController.playerCamera.fieldOfView / 60);
        }
        angelV = Mathf.Clamp(angelV, minimumY, maximumY);
        if (GameManager.instance.curChapterType == ChapterType.狙击关卡 && rightRotate) GetAngleH();
        if (rightRotate)
        {
            // The Lerp factor is deltaTime*rSmooth. At 60 fps and rSmooth 20, that closes about a
            // third of the remaining gap each frame.
            curTransform.rotation = Quaternion.Lerp(curTransform.rotation, Quaternion.Euler(-angelV, angelH, 0), Time.deltaTime * rSmooth);
        }
        else
        {
            curTransform.localRotation = Quaternion.Lerp(curTransform.localRotation, Quaternion.Euler(-angelV, angelH, 0), Time.deltaTime * rSmooth);
        }
            
    }
    public void SetCameraReset()
    {
        if (rightRotate)
        {
            angelH = curTransform.eulerAngles.y;
        }
        else
        {
            // Update applies -angelV, and the Euler angle comes back as 0 to 360.
            angelV = -Mathf.DeltaAngle(0, curTransform.localEulerAngles.x);
        }
    }
    public void GetAngleH()
    {
        // Folding over 180 gives the short way round; for example, angelH 350 and starting yaw 10
        // give 340, which folds to 20.
        float d = Mathf.Abs(angelH - oriEulerAngles.y);
        if (d >= 180)
        {
            d = Mathf.Abs(d - 360);
        }
        if (d >= 45)
        {
            // Once the target is 45 degrees or more from the starting yaw, it is pulled back to
            // the current yaw, which the Lerp keeps behind the target.
            angelH = curTransform.eulerAngles.y;
        }
    }
}
