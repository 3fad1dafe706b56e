/*
 * Holds one weapon's inspector settings: aim pose, fire interval, bullet and shell prefabs,
 * sounds, recoil values and automatic-charge values. It also holds runtime references that code
 * fills in. Awake caches the transform and keeps the muzzle light active only on high device
 * quality. SetInit then parents a separately created animator object under animatorFather, resets
 * its local transform, and picks up its Animator and GunBody child. For the 拳头 type, SetInit also
 * looks up the hierarchy objects named AccumulationEffect0, AccumulationEffect1 and so on, and
 * stores them hidden in the matching AccumulationEffect slots.
 */
using System;
using UnityEngine;

public class GunProperty : MonoBehaviour
{
    public Vector3 aimPosition;
    public Vector3 aimRotation;
    public Transform animatorFather;
    /// <summary>
    /// Filled in Awake rather than serialized.
    /// </summary>
    [NonSerialized] public Transform curTransform;
    public Transform gunTf;
    [NonSerialized] public Animator gunAnimator;
    [CNNameAttribute("换完枪是否要上膛")] public bool isHaveShowReady;
    [CNNameAttribute("换完子弹是否要上膛")] public bool isHaveShootReady;
    [CNNameAttribute("是否可以边换子弹边开枪")] public bool isCanShootWhenRefreshBullet;
    [CNNameAttribute("子弹预制体")] public GameObject BulletObj;
    [CNNameAttribute("开枪间隔")] public float fireInterValTm;
    public BulletCreat shootSkill;
    [CNNameAttribute("准心类型")] public CrossType crossType;
    [CNNameAttribute("枪支类型")] public GameGunType curGuntype;
    [NonSerialized] public GunSheet gunData;
    [NonSerialized] public float curShootRadius;
    //枪鸣声  抽枪声   换子弹声    上膛声   收枪声 
    [CNNameAttribute("射击声音")] public AudioClip shootAudioClip;
    [CNNameAttribute("抽枪的声音")] public AudioClip pullGunAudioClip;
    [CNNameAttribute("换子弹的声音")] public AudioClip refreshBulletAudioClip;
    [CNNameAttribute("上膛的声音")] public AudioClip shootReadyAudioClip;
    [CNNameAttribute("收枪的声音")] public AudioClip hideGunAudioClip;
    public bool isAutomaticCharge;
    [VisibilityWithBool("isAutomaticCharge", true)] public int automaticAdd;
    [VisibilityWithBool("isAutomaticCharge", true)] public float addSpeedTm;
    [VisibilityWithBool("isAutomaticCharge", true)] public float addInterValTm;
    [CNNameAttribute("弹壳预制体")] public GameObject ShellPrefab;
    [CNNameAttribute("是否有子弹烟雾")]
    public bool isHaveBulletSmoke;
    public NormalSkill normalSkill;
    public AudioClip[] fistHitAudioClips;
    [VisibilityWithEnum("curGuntype",true, (int)GameGunType.健力士)] public AudioClip drinkWineAudioClip;
    [VisibilityWithEnum("curGuntype", true, (int)GameGunType.健力士)] public AudioClip drinkWineAfterAudioClip;
    public GameObject[] AccumulationEffect;
    public GameObject shootLight;
    [CNNameAttribute("射击时是否跳动屏幕")]
    public bool recoil = true;//相机震动参数
    [CNNameAttribute("跳动屏幕的力道")]
    public float recoilIntensity = 0.5f;//相机震动参数
    [CNNameAttribute("瞄准时跳动屏幕的力道")]
    public float recoilAmountAiming = 0.5f;//相机震动参数
    [CNNameAttribute("跳动屏幕的速度")]
    public float recoilTimer = 0.1f;//相机震动参数
    /// <summary>
    /// Not serialized, so every instance starts at 1 whatever the inspector holds.
    /// </summary>
    [NonSerialized] public int bulletReloadNum = 1;
    void Awake()
    {
        curTransform = transform;
        if (shootLight != null)
        {
            // The light is switched off at every quality level other than High.
            shootLight.gameObject.SetActive(GameManager.instance.DeviceLevel == QualityLevel.High);
        }
    }

    public void SetInit(GameObject animatorObj)
    {
        animatorObj.transform.SetParent(animatorFather);
        animatorObj.transform.localPosition = Vector3.zero;
        // Quaternion.Euler(Vector3.zero) is the identity rotation, so the animator object lines up
        // exactly with animatorFather.
        animatorObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
        animatorObj.transform.localScale = Vector3.one;
        gunAnimator = animatorObj.GetComponent<Animator>();
        // This replaces any gunTf assigned in the inspector. Find looks only at direct children,
        // and gunTf becomes null when none is named GunBody.
        gunTf = animatorObj.transform.Find("GunBody");
        if (curGuntype == GameGunType.拳头)
        {
            // This call skips inactive objects, so an effect object that is already inactive is
            // never found.
            Transform[] all = animatorObj.transform.GetComponentsInChildren<Transform>();
            // The inspector length of AccumulationEffect sets how many slots are filled. Slot 2,
            // for example, takes the object named AccumulationEffect2. A slot with no match keeps
            // its inspector value, and when names repeat, the last match in hierarchy order wins.
            for (int i = 0; i < AccumulationEffect.Length; i++)
            {
                foreach (var v in all)
                {
                    if (v.name == "AccumulationEffect" + i)
                    {
                        AccumulationEffect[i] = v.gameObject;
                        AccumulationEffect[i].SetActive(false);
                    }
                }
            }
        }
    }
}
