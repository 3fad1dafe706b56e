/*
 * Holds the shared touch-input state for the move stick, the shoot stick and swipe turning, and
 * leaves per-frame handling to subclasses through ProcessInput. Init must run before the first
 * ProcessInput. It enables all three inputs, clears direction and rotation, marks every finger
 * slot free with -1, and lays out both sticks from the current screen size. CameraRotation exposes
 * the turn the subclass last stored.
 */
using UnityEngine;

/// <summary>
/// 输入控制基类：移动摇杆、射击摇杆和滑屏转向的状态，子类每帧处理输入
/// </summary>
public abstract class InputController
{
    //是否可以移动、射击、转向
    protected bool EnableMoveInput;
    protected bool EnableShootingInput;
    protected bool EnableTurningAround;

    //移动方向
    protected Vector3 moveDirection;
    //相机转向
    protected Vector2 cameraRotation;
    //移动摇杆输出（-1到1）
    protected float touchX;
    protected float touchY;

    //各个手指的id，-1表示没有
    protected int thumbTouchFingerId;
    protected int shootingTouchFingerId;
    protected int moveTouchFingerId;
    protected int moveTouchFingerId2;

    //摇杆半径（屏幕像素）
    protected float thumbRadius;

    //移动摇杆
    protected Vector2 moveTouchStartPosition;
    protected Vector2 thumbCenter;
    protected Vector2 thumbCenterToScreen;
    protected Vector2 moveThumbPos;

    //射击摇杆
    protected Vector2 shootThumbCenterToScreen;
    protected Vector2 lastShootTouch;
    protected Vector2 shootThunmPos;

    //滑屏时与水平方向夹角小于此角度只转水平
    protected float limitDegree;
    //滑屏距离换算成转向的比例
    protected float cameraRotationXRatio;
    protected float cameraRotationYRatio;

    //上一帧前两个触摸
    protected Touch[] lastTouch;

    /// <summary>
    /// 移动摇杆中心的屏幕位置
    /// </summary>
    public Vector2 ThumbCenter
    {
        get { return thumbCenter; }
    }

    /// <summary>
    /// 这一帧的相机转向
    /// </summary>
    public Vector2 CameraRotation
    {
        get { return cameraRotation; }
    }

    /// <summary>
    /// 摇杆放在屏幕下方两侧，大小随屏幕高度
    /// </summary>
    public void Init()
    {
        EnableMoveInput = true;
        EnableShootingInput = true;
        EnableTurningAround = true;

        moveDirection = Vector3.zero;
        cameraRotation = Vector2.zero;
        touchX = 0;
        touchY = 0;

        thumbTouchFingerId = -1;
        shootingTouchFingerId = -1;
        moveTouchFingerId = -1;
        moveTouchFingerId2 = -1;

        // Sized from height only: on a 1080-pixel-high screen the stick radius is 162 pixels,
        // whatever the width.
        thumbRadius = Screen.height * 0.15f;

        // -9999 on both axes means no move touch has started; it lies far outside any screen.
        moveTouchStartPosition = Vector2.one * -9999;
        // On a 1920×1080 screen this puts the centre at (288, 270), and the shoot stick below
        // mirrors it at (1632, 270).
        thumbCenter = new Vector2(Screen.width * 0.15f, Screen.height * 0.25f);
        thumbCenterToScreen = ThumbCenter;
        moveThumbPos = Vector2.zero;

        shootThumbCenterToScreen = new Vector2(Screen.width * 0.85f, Screen.height * 0.25f);
        lastShootTouch = shootThumbCenterToScreen;
        shootThunmPos = Vector2.zero;

        // Both ratios scale swipe distance by 0.1, so a 100-pixel swipe becomes 10 of rotation on
        // that axis.
        limitDegree = 15;
        cameraRotationXRatio = 0.1f;
        cameraRotationYRatio = 0.1f;

        lastTouch = new Touch[2];
    }

    public abstract void ProcessInput(float deltaTime, InputInfo inputInfo);
}
