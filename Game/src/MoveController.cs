/*
 * Moves the player with a NavMeshAgent from input read each frame, and holds the run, stamina,
 * invincibility, caught and damage-boost state that other scripts read and set. Update processes
 * input and recomputes speed: base walking speed divided by the current gun's weight, times a
 * stamina-scaled run multiplier when running, or times 0.7 when aiming. It then sets moveState,
 * moves the agent along the player's forward and right axes, and ticks the timers. Running lasts
 * only while runCd is positive. Being caught zeroes all input.
 */
using UnityEngine;
using UnityEngine.AI;

public class MoveController : MonoBehaviour
{
    /// <summary>
    /// Filled each frame by the input controller's ProcessInput; GetInput reads its x and z.
    /// </summary>
    private InputInfo info = new InputInfo();
    public MoveState moveState;
    [CNNameAttribute("主角走路速度")] public float oriWalkingSpeed = 5f;
    [Range(1f, 3f)] public float runMultiplier = 2f;
    [System.NonSerialized] public float walkingSpeed;
    [Space]
    [CNNameAttribute("弹跳力")] public float jumpForce = 10f;
    public AudioClip breathClip;
    [Space]
    [HideInInspector]
    public int weight;
    public Camera playerCamera;
    [Space]
    public bool stamina = true;
    public float drainRate = 5f;
    private float currentSpeed;
    /// <summary>
    /// Kept within 0..100 and starts full.
    /// </summary>
    private float staminaAmount = 100;
    private bool running;
    private bool aiming;
    private float runCd;
    public Transform groundPoint;
    public float AllGunDamageAddTime;
    private NavMeshAgent agent;
    /// <summary>
    /// GetComponent runs again on each access.
    /// </summary>
    public HealthController healthController {
        get
        {
            return GetComponent<HealthController>();
        }
    }
    public bool isDrinkWine;
    private bool isBeCatch;
    private float invincibleTm;
    public bool isAiming
    {
        get { return aiming; }
        set { aiming = value; }
    }

    void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
    }

    void Start()
    {
        SetSpeed(true);
        // The agent is enabled only after SetSpeed has set walkingSpeed.
        agent.enabled = true;
    }

    public void SetSpeed(bool isOri, float speed = 0)
    {
        if (isOri)
        {
            walkingSpeed = oriWalkingSpeed;
            float skillAdd = ConfigData.Instance().HeroSkillConfig[DataManager.Instance.curPlayerI][DataManager.Instance.ReturnHeroSkillLevel(HeroSkill.移动速度额外增加)].MoveSpeedAdd;
            if (skillAdd > 0)
            {
                walkingSpeed += skillAdd;
            }
        }
        else
        {
            walkingSpeed = speed;
        }
    }

    void Update()
    {
        if (GameSceneManager.Instance.inputController != null)
        {
            GameSceneManager.Instance.inputController.ProcessInput(Time.deltaTime, info);
        }
        // agent.speed is written only when the computed speed changes.
        if (currentSpeed != UpdateCurrentSpeed())
        {
            currentSpeed = UpdateCurrentSpeed();
            agent.speed = currentSpeed;
        }
        CheckCrouchedState();
        SetPlayerState();
        Move();
        CheckInvincible();
        if (stamina) UpdateStaminaAmount();
        CheckIsRunning();

        if (AllGunDamageAddTime <= 0)
        {
            AllGunDamageAddTime = 0;
        }
        else
        {
            AllGunDamageAddTime -= Time.deltaTime;
        }
    }

    private float UpdateCurrentSpeed()
    {
        if (running)
        {
            // Example: walkingSpeed 5, weight 1, stamina 50 and runMultiplier 2 give a multiplier
            // of 1.5, so speed is 7.5.
            return RealWalkingSpeed() * (stamina ? RunMultiplierWithStamina() : runMultiplier);
        }
        return aiming ? RealWalkingSpeed() * 0.7f : RealWalkingSpeed();
    }

    private void CheckCrouchedState()
    {
        float cameraMovementSpeed = 8;
        // Every frame the camera eases toward local height 0.8, covering deltaTime*8 of the
        // remaining distance.
        playerCamera.transform.localPosition = Vector3.Lerp(playerCamera.transform.localPosition, new Vector3(0, 0.8f, 0), Time.deltaTime * cameraMovementSpeed);
    }

    private void SetPlayerState()
    {
        bool isIdle = GetInput() == Vector2.zero;
        if (isIdle)
        {
            moveState = MoveState.Idle;
        }
        else if (running)
        {
            moveState = MoveState.Running;
        }
        else
        {
            moveState = MoveState.Walking;
        }
    }

    private void Move()
    {
        Vector2 walkVelocity = GetInput();

        if (Mathf.Abs(walkVelocity.x) > Mathf.Epsilon || Mathf.Abs(walkVelocity.y) > Mathf.Epsilon)
        {
            Vector3 direction = (gameObject.transform.forward * walkVelocity.y +
                gameObject.transform.right * walkVelocity.x);
            // currentSpeed was set earlier in this same Update, so speed changes take effect in
            // the same frame.
            agent.Move(direction * currentSpeed * Time.deltaTime);
        }
    }

    private void UpdateStaminaAmount()
    {
        // The clamp comes before this frame's change, so the stored value can pass 0 or 100 by one
        // frame's amount until the next clamp.
        staminaAmount = Mathf.Clamp(staminaAmount, 0, 100);
        // Running drains stamina and walking refills it, from 100 at the start.
        if (staminaAmount <= 100)
        {
            if (running)
            {
                staminaAmount -= drainRate * Time.deltaTime;
            }
            else
            {
                staminaAmount += drainRate * Time.deltaTime;
            }
        }
    }
    public void CheckIsRunning()
    {
        // Editor only: Shift either starts an effectively endless run or sets runCd to 0, and the
        // check below then stops running in this same frame.
        if (Input.GetKeyDown(KeyCode.LeftShift) && Application.isEditor)
        {
            if (!running)
            {
                SetPlayerRunCd(true, float.MaxValue);
            }
            else
            {
                runCd = 0;
            }
        }
        // When the run time expires, running stops, and any drink state is cleared together with
        // the fist accumulation effect.
        if (runCd <= 0)
        {
            runCd = 0;
            running = false;
            if (isDrinkWine)
            {
                isDrinkWine = false;
                GameSceneManager.Instance.curPlayerGun.SetAccumulationEffect(false);
            }
        }
        else
        {
            runCd -= Time.deltaTime;
        }
    }
    public void SetPlayerRunCd(bool isRun, float cd)
    {
        runCd = cd;
        running = isRun;
    }
    public float RealWalkingSpeed()
    {
        if(GameSceneManager.Instance != null && GameSceneManager.Instance.curPlayerGun != null && GameSceneManager.Instance.curPlayerGun.curGunProperty != null)
        {
            // Example: walkingSpeed 6 with a gun of weight 2 gives 3. With no gun the method
            // returns 0, and the player cannot move.
            return walkingSpeed * (1f / GameSceneManager.Instance.curPlayerGun.curGunProperty.gunData.weight);
        }
        else
        {
            return 0f;
        }
        
    }
    public float RunMultiplierWithStamina()
    {
        // Stamina 100 gives the full runMultiplier, and stamina 0 gives 1, so an exhausted run is
        // no faster than walking.
        return stamina ? 1 + staminaAmount * (runMultiplier - 1) / 100 : runMultiplier;
    }

    public Vector2 GetInput()
    {
        Vector2 tmpInfo = new Vector2();
        tmpInfo.x = info.moveDirection.x;
        // Movement on the input's z axis becomes forward motion in y.
        tmpInfo.y = info.moveDirection.z;
        if (isBeCatch)
        {
            tmpInfo = Vector2.zero;
        }
        return tmpInfo;
    }

    public void SetBeCatch(bool iscatch, Transform pos)
    {
        isBeCatch = iscatch; 
        if (!isBeCatch)
        {
            // On release from a catch, the 拔枪 animation plays again.
            GameSceneManager.Instance.curPlayerGun.SetAnimation(GunState.拔枪, false);
        }
    }

    public bool GetIsBecatch()
    {
        return isBeCatch;
    }
    void CheckInvincible()
    {
        if (healthController.isInvincible)
        {
            // The timer is checked before it is decremented, so SetPlayerInvincible(true) with the
            // default 0 ends on the next frame.
            if (invincibleTm <= 0)
            {
                SetPlayerInvincible(false);
            }
            else
            {
                invincibleTm -= Time.deltaTime;
            }
        }
    }
    public void SetPlayerInvincible(bool isInvincible,float tm = 0)
    {
        healthController.isInvincible = isInvincible;
        invincibleTm = tm;
    }
    public void SetPlayerDrinkWine(float tm)
    {
        isDrinkWine = true;
        GameSceneManager.Instance.curPlayerGun.SetAnimation(GunState.拳头蓄力, false);
        // The drink effect lasts as long as this run; CheckIsRunning clears isDrinkWine when runCd
        // reaches 0.
        SetPlayerRunCd(true, tm);
    }
    public void SetPlayerCameraEnable(bool enable)
    {
        if(playerCamera != null)
        {
            playerCamera.enabled = enable;
        }
    }
}
