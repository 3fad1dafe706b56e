/*
 * Plays a footstep clip while the player walks or runs, and spaces the steps by a cooldown that
 * shrinks as movement speeds up. Each frame, Update starts a coroutine, and the shared canPlay
 * flag lets only one of them sound per interval.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Footsteps : MonoBehaviour
{
    private MoveController moveController;
    public AudioClip moveAudioClip;
    /// <summary>
    /// False while a step's interval is running; coroutines started during that time end without
    /// playing.
    /// </summary>
    bool canPlay = true;

    void Start()
    {
        moveController = GetComponent<MoveController>();
    }

    void Update()
    {
        // Example: oriWalkingSpeed 5, walkingSpeed 5 and gun weight 2 give RealWalkingSpeed 2.5,
        // so walkCd = 0.55 + 2.5/2.5 = 1.55 s. Running at real speed 5 with multiplier 2 gives
        // runCd = 0.35 + (5 - 10)/50 = 0.25 s.
        float walkCd = 0.55f * (moveController.oriWalkingSpeed / moveController.walkingSpeed) + (moveController.walkingSpeed - moveController.RealWalkingSpeed()) / moveController.RealWalkingSpeed();
        float runCd = 0.35f + (moveController.walkingSpeed - moveController.RealWalkingSpeed() * moveController.RunMultiplierWithStamina()) / (moveController.RealWalkingSpeed() * moveController.RunMultiplierWithStamina() * 5);
        if (!moveController.GetIsBecatch())
        {
            if (moveController.moveState == MoveState.Walking)
            {
                StartCoroutine(PlayFootStep(walkCd, moveController.moveState));
            }
            else if (moveController.moveState == MoveState.Running)
            {
                StartCoroutine(PlayFootStep(runCd, moveController.moveState));
            }
        }
    }

    /// <summary>
    /// stepInterval is the wait before the next step may sound; the state
    /// argument is unused here.
    /// </summary>
    IEnumerator PlayFootStep(float stepInterval, MoveState s)
    {
        if (canPlay && moveController.GetInput() != Vector2.zero)
        {
            // The flag is cleared before waiting, so steps overlap only after the interval ends.
            canPlay = false;
            SoundManager.self.SetPlayFootAC(moveAudioClip);
            yield return new WaitForSeconds(stepInterval);
            canPlay = true;
        }
    }
}
