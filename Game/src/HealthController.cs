/*
 * Tracks the player's hit points and reacts to damage, healing and revival with sounds and HUD
 * updates. Init sets the maximum HP from the role config for the current player's level, adds any
 * positive skill bonus, and then fills curHp. ReceiveAttack subtracts damage only while the state
 * is 游戏中 and the player is neither invincible nor dead. At zero it marks the player dead, sets 失败
 * and shows the loss panel; a surviving hit restarts the MoveController's all-gun damage-boost
 * timer instead.
 */
using UnityEngine;

public class HealthController : RoleBase
{
    public CameraAnimations cameraAnim;
    public float shakeNowStrength;
    public float nowAttenuation;
    public float nowMinStrehgth;
    public float durtion;
    private float curHurtStayTm;

    // Start is called before the first frame update
    void Start()
    {
        curTransform = transform;
        Init();

    }
    public void Init()
    {
        HP = ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level].life;
        float skillAdd = ConfigData.Instance().HeroSkillConfig[DataManager.Instance.curPlayerI][DataManager.Instance.ReturnHeroSkillLevel(HeroSkill.体力额外增加)].HpAdd;
        // A zero or negative bonus leaves HP at the base life value.
        if(skillAdd > 0)
        {
            HP += skillAdd;
        }
        curHp = HP;
        SoundManager.self.SetPlayPlayerSpeak(SoundManager.self.gameStartAc[Random.Range(0, SoundManager.self.gameStartAc.Length)]);
    }
    public override void ReceiveAttack(AttackParam ap)
    {
        if (isInvincible || GameManager.instance.gamestate != GameState.游戏中) return;
        if (isDead) return;

        curHp -= ap.damage;
        // Example: curHp 30 and damage 50 give -20, which is stored as 0.
        if (curHp <= 0)
        {
            curHp = 0;
            isDead = true;
            GameManager.instance.gamestate = GameState.失败;
            Singleton<UIManager>.mInstance.uiGamePanel.SetGameWin(false);
        }
        else
        {
            // Each surviving hit replaces the remaining time rather than adding to it;
            // MoveController.Update counts it down.
            GameSceneManager.Instance.curMoveController.AllGunDamageAddTime = ConfigData.Instance().HeroSkillConfig[DataManager.Instance.curPlayerI][DataManager.Instance.ReturnHeroSkillLevel(HeroSkill.被攻击后所有枪支伤害额外增加持续时间)].AllGunDamageAddTime;
        }
        // Random.Range with ints excludes the upper bound, so values run 0 to 99 and the voice
        // line plays 40% of the time.
        if (Random.Range(0, 100) < 40)
        {
            SoundManager.self.SetPlayPlayerSpeak(SoundManager.self.playerHurtAc);
        }
        else
        {
            SoundManager.self.SetEffectAC(SoundManager.self.playerHurtAudioClip);
        }
        // The hurt feedback and health bar update also run on the killing hit.
        Singleton<UIManager>.mInstance.uiGamePanel.ShowRoleHurt(true);
        Singleton<UIManager>.mInstance.uiGamePanel.ShowRoleBlood(HP, curHp);
    }
    /// <summary>
    /// Refills HP, returns to 游戏中 and grants 5 seconds of invincibility.
    /// </summary>
    public void SetPlayerRevive()
    {
        curHp = HP;
        isDead = false;
        GameManager.instance.gamestate = GameState.游戏中;
        // MoveController.CheckInvincible counts these 5 seconds down and then clears isInvincible.
        GameSceneManager.Instance.curMoveController.SetPlayerInvincible(true,5);
        Singleton<UIManager>.mInstance.uiGamePanel.ShowRoleBlood(HP, HP);
    }
    public void SetPlayerHurtStop(float hurtTm)
    {
        curHurtStayTm = hurtTm;
        isInHurt = true;
    }
    public override void AddHp(int amount)
    {
        // The HUD is refreshed after the base call, so it shows the healed value.
        base.AddHp(amount);
        Singleton<UIManager>.mInstance.uiGamePanel.ShowRoleBlood(HP, curHp);
        ResourcePool.Instance.Spawn(GameManager.instance.hpAddEffect, curTransform.position, Quaternion.identity, curTransform);
    }
    public void ExplosionDamage(float intensity, float duration)
    {
        cameraAnim.ExplosionShakeCamera(intensity, duration,3);//相机震动参数
    }
}
