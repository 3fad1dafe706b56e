/*
 * Turns mouse, keyboard or touch input into a movement vector, camera turn amounts and fire flags
 * for the current call. Movement and fire results go into the passed InputInfo, while turn amounts
 * stay in the inherited cameraRotation field. In the editor it reads Unity input axes; on devices
 * it tracks the first two touches by finger id across calls. A left-half touch spawns a floating
 * move stick, a touch starting in the fixed shooting-stick circle steers horizontal turning, and
 * other drags turn the camera by their per-call delta. Finger ids and saved positions persist
 * between calls and are released only by an Ended or Canceled phase or a call with no touches,
 * after which disabled inputs and the game state can zero the results.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FPSInputController : InputController
{
    private bool scanLeft = true;
    private bool scanRight = false;
    private bool find = false;
    private Vector3 targetEuler;
    private Collider targetCollider;
    private Vector2 scanPoint = Vector2.zero;
    /// <summary>
    /// 用于射击控制操作的移动判断
    /// </summary>
    protected TouchInfo lastMoveTouch = new TouchInfo();
    /// <summary>
    /// 备用判断手指
    /// </summary>
    protected TouchInfo lastMoveTouch2 = new TouchInfo();
    /// <summary>
    /// Asks the current EventSystem whether this touch's finger is over a UI object, so the touch
    /// loop can tell button presses apart from stick and camera input.
    /// </summary>
    bool CheckUI(Touch touch)
    {
        if (EventSystem.current.IsPointerOverGameObject(touch.fingerId))//pos是Input.GetTouch(i)返回的结果
        {
            return true;
        }
        else
        { 
            return false;
        }
    }
    /// <summary>
    /// Runs in a fixed order: platform-specific reading first, then the enable flags and game state
    /// can only zero what was read, and finally moveDirection is copied into inputInfo.
    /// </summary>
    public override void ProcessInput(float deltaTime, InputInfo inputInfo)
    {
        // Exactly one of fire and stopFire is set true on each call; neither is cleared here,
        // except fire when shooting input is disabled further down.
        if (Input.GetMouseButton(0))
        {
            
            inputInfo.fire = true;
        }
        else
        {
            inputInfo.stopFire = true;
        }
        // In the editor, the Horizontal/Vertical axes drive movement and the Mouse X/Y axes drive
        // turning, and the touch sticks are not read at all.
        if (Application.isEditor)
        {
            if (EnableMoveInput)
            {
                moveDirection = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
            }
            if (EnableTurningAround)
            {   
                cameraRotation.x = Input.GetAxis("Mouse X");
                cameraRotation.y = Input.GetAxis("Mouse Y");
            }
        }
        else
        {
            // Stick and turn values are rebuilt from zero on every device call, so only touches
            // seen in this call contribute.
            touchX = 0;
            touchY = 0;
            cameraRotation.x = 0;
            cameraRotation.y = 0;
            // With no fingers down, the move-stick and shooting-stick owner ids are cleared and
            // the aim point returns to the stick centre; the drag-turn finger ids are not touched
            // here.
            if (Input.touchCount == 0)
            {
                thumbTouchFingerId = -1;
                shootingTouchFingerId = -1;
                lastShootTouch = shootThumbCenterToScreen;
            }
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);

                // Only the first two touches in GetTouch order are processed; a third finger is
                // ignored entirely, including its Ended phase.
                if (i == 2)
                {
                    break;
                }

                // A touch over UI is skipped only on the left half; on the right half it still
                // reaches the shooting stick. A finger that lifts there is still released below.
                if(CheckUI(Input.GetTouch(i)))
                {
                    if (touch.position.x < Screen.width / 2 && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
                    {
                        continue;
                    }
                }

                // dir and isInThumb are measured against the stick centre from earlier calls; a
                // Began touch below may move that centre and then forces both flags true itself.
                Vector2 dir = touch.position - thumbCenterToScreen;
                bool isInThumb = dir.sqrMagnitude < thumbRadius * thumbRadius;
                bool isThumbTouch = touch.fingerId == thumbTouchFingerId;

                if (touch.phase == TouchPhase.Began)
                {
                    // A new left-half touch becomes a floating move stick centred where it landed,
                    // except in the ChapterType.狙击关卡 chapter, where left-half touches fall through
                    // to the shooting-stick test instead.
                    if (touch.position.x < Screen.width / 2 && GameManager.instance.curChapterType != ChapterType.狙击关卡)
                    {
                        moveTouchStartPosition = touch.position;
                        thumbCenter = touch.position;
                        // thumbCenterToScreen is refreshed through the ThumbCenter property after
                        // thumbCenter changes, so later calls measure dir from the new centre.
                        thumbCenterToScreen = ThumbCenter;
                        isInThumb = true;
                        isThumbTouch = true;
                        thumbTouchFingerId = touch.fingerId;
                    }
                    else
                    {
                        Vector2 shootDir = touch.position - shootThumbCenterToScreen;
                        bool isInShootThumb = shootDir.sqrMagnitude < thumbRadius * thumbRadius;
                        // Only a touch that starts inside the shooting-stick circle claims it; one
                        // that starts outside never drives the shooting stick, though it can still
                        // turn the camera by dragging.
                        if (isInShootThumb)
                        {
                            shootingTouchFingerId = touch.fingerId;
                        }
                    }
                }
                else if (touch.phase == TouchPhase.Stationary)
                {
                    // The move stick follows either a finger inside its circle or its owning
                    // finger wherever it has wandered, so sliding out of the circle keeps control.
                    if (isInThumb||isThumbTouch)
                    {
                        if (isInThumb)
                        {
                            // Inside the circle the offset scales linearly: with thumbRadius 100
                            // and dir (50, 0), touchX is 0.5 and the knob sits 25 units right.
                            touchX = dir.x / thumbRadius;
                            touchY = dir.y / thumbRadius;
                            moveThumbPos.x = (dir.x / thumbRadius) * 50;
                            moveThumbPos.y = (dir.y / thumbRadius) * 50;
                        }
                        else
                        {
                            // Outside, the larger axis is pinned to ±1 and the other keeps its
                            // ratio: dir (300, 150) with radius 100 gives touchX 3 and touchY 1.5,
                            // then touchY 1.5/3 = 0.5 and touchX 1, while the knob is drawn at
                            // normalized dir × 50, about (44.7, 22.4).
                            touchX = dir.x / thumbRadius;
                            touchY = dir.y / thumbRadius;
                            moveThumbPos.x = dir.normalized.x * 50;
                            moveThumbPos.y = dir.normalized.y * 50;
                            if (Mathf.Abs(touchX) > Mathf.Abs(touchY))
                            {
                                touchY = touchY / Mathf.Abs(touchX);
                                touchX = touchX > 0 ? 1 : -1;
                            }
                            else if (touchY != 0)
                            {
                                touchX = touchX / Mathf.Abs(touchY);
                                touchY = touchY > 0 ? 1 : -1;
                            }
                            else
                            {
                                touchX = 0;
                                touchY = 0;
                            }
                        }
                        thumbTouchFingerId = touch.fingerId;

                    }
                    else if (EnableShootingInput)
                    {
                        Vector2 shootDir = touch.position - shootThumbCenterToScreen;
                        bool isInShootThumb = shootDir.sqrMagnitude < thumbRadius * thumbRadius;
                        // The shooting stick only answers to the finger that claimed it at Began.
                        if (shootingTouchFingerId == touch.fingerId)
                        {
                            if (isInShootThumb)
                            {
                                // Holding inside the circle turns at a rate proportional to
                                // horizontal offset: with thumbRadius 100, an offset of 60 gives
                                // 0.3 and the maximum is 0.5; vertical offset only moves the knob.
                                cameraRotation.x = Mathf.Clamp(shootDir.x, -thumbRadius, thumbRadius) * 0.005f;
                                lastShootTouch = touch.position;
                                shootThunmPos.x = (shootDir.x / thumbRadius) * 50;
                                shootThunmPos.y = (shootDir.y / thumbRadius) * 50;

                            }
                            else
                            {
                                // Holding outside the circle turns at a fixed thumbRadius × 0.01,
                                // which is 1.0 for a radius of 100 and double the inside maximum,
                                // and the aim point is held on the rim.
                                cameraRotation.x = Mathf.Sign(shootDir.x) * thumbRadius * 0.01f;
                                Vector2 direction = (touch.position - shootThumbCenterToScreen).normalized;
                                lastShootTouch = shootThumbCenterToScreen + direction * thumbRadius;
                                shootThunmPos.x = shootDir.normalized.x * 50;
                                shootThunmPos.y = shootDir.normalized.y * 50;
                            }
                            shootingTouchFingerId = touch.fingerId;
                        }
                    }
                }
                else if (touch.phase == TouchPhase.Moved)
                {
                    // Same move-stick update as the Stationary branch, applied while the finger
                    // moves.
                    if (isInThumb||isThumbTouch)
                    {
                        if (isInThumb)
                        {
                            touchX = dir.x / thumbRadius;
                            touchY = dir.y / thumbRadius;
                            moveThumbPos.x = (dir.x / thumbRadius) * 50;
                            moveThumbPos.y = (dir.y / thumbRadius) * 50;
                        }
                        else
                        {
                            touchX = dir.x / thumbRadius;
                            touchY = dir.y / thumbRadius;
                            moveThumbPos.x = dir.normalized.x * 50;
                            moveThumbPos.y = dir.normalized.y * 50;
                            if (Mathf.Abs(touchX) > Mathf.Abs(touchY))
                            {
                                touchY = touchY / Mathf.Abs(touchX);
                                touchX = touchX > 0 ? 1 : -1;
                            }
                            else if (touchY != 0)
                            {
                                touchX = touchX / Mathf.Abs(touchY);
                                touchY = touchY > 0 ? 1 : -1;
                            }
                            else
                            {
                                touchX = 0;
                                touchY = 0;
                            }
                        }
                        thumbTouchFingerId = touch.fingerId;
                    }
                    else
                    {
                       if(EnableTurningAround)
                        {   //计算移动方向
                            // Drag turning compares against the position saved on that finger's
                            // previous Moved event, so a finger's first Moved call only records a
                            // position and turning starts on its next one.
                            if (lastMoveTouch.phase == TouchPhase.Moved || lastMoveTouch2.phase == TouchPhase.Moved)
                            {
                                if (touch.fingerId == moveTouchFingerId && lastMoveTouch.phase == TouchPhase.Moved)
                                {
                                    float xOffset = touch.position.x - lastMoveTouch.position.x;
                                    float yOffset = touch.position.y - lastMoveTouch.position.y;
                                    // For the first tracked finger, a drag flatter than
                                    // limitDegree counts as purely horizontal: with limitDegree
                                    // 10, offsets (20, 2) give atan(0.1) ≈ 5.7°, so yOffset
                                    // becomes 0 and the camera only yaws.
                                    if (xOffset != 0)
                                    {
                                        float xTanX = Mathf.Atan(Mathf.Abs(yOffset) / Mathf.Abs(xOffset)) * Mathf.Rad2Deg;
                                        if (xTanX < limitDegree)
                                        {
                                            yOffset = 0;
                                        }
                                    }
                                    cameraRotation.x = xOffset * cameraRotationXRatio;
                                    cameraRotation.y = yOffset * cameraRotationYRatio;
                                }
                                else if (touch.fingerId == moveTouchFingerId2 && lastMoveTouch2.phase == TouchPhase.Moved)
                                {
                                    float xOffset = touch.position.x - lastMoveTouch2.position.x;
                                    float yOffset = touch.position.y - lastMoveTouch2.position.y;
                                    cameraRotation.x = xOffset * cameraRotationXRatio;
                                    cameraRotation.y = yOffset * cameraRotationYRatio;
                                }
                            }
                            // Every moved finger that is not steering the move stick lands here,
                            // including the shooting-stick finger; the first becomes
                            // moveTouchFingerId and any other becomes moveTouchFingerId2.
                            if (moveTouchFingerId == -1)
                            {
                                moveTouchFingerId = touch.fingerId;
                            }
                            if (moveTouchFingerId != -1 && touch.fingerId != moveTouchFingerId)
                            {
                                moveTouchFingerId2 = touch.fingerId;
                            }
                            if (touch.fingerId == moveTouchFingerId)
                            {
                                lastMoveTouch.phase = TouchPhase.Moved;
                                lastMoveTouch.position = touch.position;
                            }
                            if (touch.fingerId == moveTouchFingerId2)
                            {
                                lastMoveTouch2.phase = TouchPhase.Moved;
                                lastMoveTouch2.position = touch.position;
                            }
                        }
                        // The shooting stick adds to cameraRotation.x rather than overwriting it,
                        // because the drag-turn step above may already have set it for the same
                        // finger.
                        Vector2 dir2 = touch.position - shootThumbCenterToScreen;
                        bool isInThumb2 = dir2.sqrMagnitude < thumbRadius * thumbRadius;
                        if (EnableShootingInput&&shootingTouchFingerId == touch.fingerId)
                        {
                            if (isInThumb2)
                            {
                                // Inside the circle the added rate is offset × 0.002, at most 0.2
                                // for a radius of 100; outside it is a fixed thumbRadius × 0.006,
                                // which is 0.6 for that radius.
                                cameraRotation.x += Mathf.Clamp(dir2.x, -thumbRadius, thumbRadius) * 0.002f;

                                lastShootTouch = touch.position;
                                shootThunmPos.x = (dir2.x / thumbRadius) * 50;
                                shootThunmPos.y = (dir2.y / thumbRadius) * 50;
                            }
                            else
                            {
                                Vector2 direction = (touch.position - shootThumbCenterToScreen).normalized;
                                lastShootTouch = shootThumbCenterToScreen + direction * thumbRadius;
                                cameraRotation.x += Mathf.Sign(dir2.x) * thumbRadius * 0.006f ;
                                shootThunmPos.x = dir2.normalized.x * 50;
                                shootThunmPos.y = dir2.normalized.y * 50;
                            }

                            shootingTouchFingerId = touch.fingerId;
                        }
                    }
                }
                else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    // A lifted finger gives up every role it held; for the move stick,
                    // moveTouchStartPosition is parked at -9999 on both axes and the knob is
                    // recentred.
                    if (touch.fingerId == thumbTouchFingerId)
                    {
                        thumbTouchFingerId = -1;
                        moveTouchStartPosition = Vector2.one * -9999;
                        moveThumbPos = Vector2.zero;
                    }
                    if (touch.fingerId == shootingTouchFingerId)
                    {
                        shootingTouchFingerId = -1;
                        lastShootTouch = shootThumbCenterToScreen;
                        shootThunmPos = Vector2.zero;
                    }
                    if (touch.fingerId == moveTouchFingerId)
                    {
                        moveTouchFingerId = -1;
                        // Marking the saved touch Ended stops the next finger given this slot from
                        // turning against a stale position.
                        lastMoveTouch.phase = TouchPhase.Ended;

                    }
                    if (touch.fingerId == moveTouchFingerId2)
                    {
                        moveTouchFingerId2 = -1;
                        lastMoveTouch2.phase = TouchPhase.Ended;
                    }
                }
                // lastTouch is indexed by loop position, which is only 0 or 1 because of the break
                // above.
                lastTouch[i] = touch;
            }
            // Inside-circle values are already within ±1 and outside values are pinned to ±1, so
            // the clamp only bounds the result before it becomes the x/z movement vector.
            touchX = Mathf.Clamp(touchX, -1, 1);
            touchY = Mathf.Clamp(touchY, -1, 1);
            moveDirection = new Vector3(touchX, 0, touchY);
        }
        // These overrides run after both the editor and device paths, so a disabled input wins
        // over anything read above.
        if (!EnableMoveInput)
        {
            moveDirection = Vector3.zero;
        }
        if (!EnableShootingInput)
        {
            inputInfo.fire = false;
        }
        // Outside GameState.游戏中, or while the move controller's GetIsBecatch returns true,
        // movement and turning are zeroed but the fire flags are left as they are.
        if (GameManager.instance.curGameState != GameState.游戏中 || GameSceneManager.Instance.curMoveController.GetIsBecatch())
        {
            moveDirection = Vector3.zero;
            cameraRotation.x = 0;
            cameraRotation.y = 0;
        }
        // Only moveDirection is copied into inputInfo; turn amounts stay in cameraRotation.
        inputInfo.moveDirection = moveDirection;
        // Editor shortcuts act once per key press, because GetKeyDown is true only on the frame
        // the key goes down.
        if (Application.isEditor)
        {
            if (Input.GetKeyDown(KeyCode.Mouse1))
            {
                if (Cursor.lockState == CursorLockMode.Locked)
                {
                    Cursor.lockState = CursorLockMode.None;
                }
                else
                {
                    Cursor.lockState = CursorLockMode.Locked;
                }
            }
            if (Input.GetKeyDown(KeyCode.Space))
            {
                GameSceneManager.Instance.SetGunFire();
            }
            if (Input.GetKeyDown(KeyCode.R))
            {
                GameSceneManager.Instance.SetReload();
            }
           
        }
    }
}
