/*
 * A sprint skill button that cycles idle, using and cooldown. A click in idle calls
 * GameManager.SetPlayerRun(SkillTime) and drains the fill over SkillTime. The fill then refills
 * over cdtime, read from HeroSkillConfig for the current player and skill level, and the skill
 * returns to idle once the fill is full.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

public class SkillControl : MonoBehaviour {

    public Image Process;
    public Button SkillBtn;
    enum SkillState
    {
         idle,
         skillusing,
         cd
    };
    private SkillState state;
    [CNName("技能时间")]
    public float SkillTime = 10;
    private float _time;
    private float cdtime;
    void Awake()
    {
        SkillBtn.onClick.AddListener(SkillClick);
    }
    void OnEnable()
    {
    }
    void OnDisable()
    {
    }
    void Start()
    {
        state = SkillState.idle;
        // cdtime is read once in Start, so later skill level changes aren't seen while this object
        // lives.
        cdtime = ConfigData.Instance().HeroSkillConfig[DataManager.Instance.curPlayerI][DataManager.Instance.ReturnHeroSkillLevel(HeroSkill.疾跑冷却)].SpeedAddCd;
        Debug.Log(111);
    }

    // Update is called once per frame
    void Update()
    {
        if (state == SkillState.skillusing)
        {
            _time -= Time.deltaTime;
            Process.fillAmount = _time / SkillTime;
            if (_time <= 0)
            {
                // The cd branch below runs in the same frame, and _time near zero makes the fill
                // restart from empty.
                state = SkillState.cd;
            }
        }
        if (state == SkillState.cd)
        {
            _time += Time.deltaTime;
            // With cdtime 20, after 5 seconds of cooldown the fill is 0.25.
            Process.fillAmount = _time / cdtime;
            if (_time >= cdtime)
            {
                state = SkillState.idle;
                _time = SkillTime;
            }
        }

    }
    void SkillClick()
    {
        // Clicks during use or cooldown are ignored.
        if (state == SkillState.idle)
        {
            GameManager.instance.SetPlayerRun(SkillTime);
            state = SkillState.skillusing;
            _time = SkillTime;
        }

    }
}
