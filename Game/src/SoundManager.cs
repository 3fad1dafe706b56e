/*
 * Plays and mixes the game's audio through AudioSources assigned in the inspector, and exposes one
 * global instance through the static self field. Awake sets self and loads the two saved volume
 * levels from PlayerPrefs, then writes them straight back. It also keeps the object alive across
 * scene loads and applies the levels: soundvoice goes to background music, and effectsoundvoice to
 * the effect, speech and player-speech sources. Other code then calls the play methods, which take
 * a clip from an argument, a UIAudioType lookup, the chapter number or an enemy type, and route it
 * to the matching source.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SoundManager : MonoBehaviour
{
    //单例
    public static SoundManager self;

    #region UI声音组件ID
    public AudioSource bgAS;
    public AudioSource effectAS;
    public AudioSource speakAS;
    public AudioSource uiBtnAS;
    public AudioSource playerSpeakAs;

    /// <summary>
    /// 脚步声
    /// </summary>
    public AudioSource footSpeakAs;
    #endregion

    #region UI声音资源ID
    public AudioClip ef_UI;
    #endregion

    #region 音效资源
    public AudioClip[] normalEnemyDead;
    public AudioClip[] nurseEnemyDead;
    [CNName("爬行怪死亡音效")]
    public AudioClip clownEnemyDead;
    public AudioClip[] headShootAudioClip;
    public AudioClip playerHurtAudioClip;
    public AudioClip[] enemyBornAudioClip;
    #endregion

    public UIAudioList[] uiAudioList;

    #region 玩家音效资源
    public AudioClip[] headShootPlayerAc;
    public AudioClip[] enemyWaveUnlockAc;
    public AudioClip[] gameStartAc;
    public AudioClip[] playerSkillAc;
    public AudioClip playerHurtAc;
    public AudioClip[] oilBoxDeadPlayerAc;
    public AudioClip[] openDoorAc;
    public AudioClip bg_boss;
    #endregion
    #region 音效资源
    [CNName("胜利音效")]
    public AudioClip winAudioClip;
    [CNName("失败音效")]
    public AudioClip lostAudioClip;
    [CNName("爆炸声")]
    public AudioClip oilBoxDeadAudioClip;

    [CNName("自爆怪爆炸声")]
    public AudioClip enemyExplosionAudioClip;
    [CNName("胖子怪自爆前的音效")]
    public AudioClip enemyBeforeExploseionAudioClip;
    [CNName("轮椅怪自爆前的音效")]
    public AudioClip enemyBeforeExploseionAudioClip1;
    public AudioClip iceSkillAudioClip;
    public AudioClip pigHeadHitAudioClip;
    
    public AudioClip goodDogComeAudioClip;
    public AudioClip planeflyAudioClip;
    public AudioClip boomSkillButtonAudiClip;
    public AudioClip boomSkillbgAudioClip;
    public AudioClip ClickStartGame;
    public AudioClip[] GameBGMInner;
    #endregion

    public bool beAllSoundPlay;
    private AudioClip curPlayerSpeakAudioClip;
    //主声音大小
    public float soundvoice;
    //特效声音大小
    public float effectsoundvoice;

    /// <summary>
    /// Keyed by clip name, so clips sharing a name share an entry; each value starts at the clip's
    /// length in seconds.
    /// </summary>
    private Dictionary<string, float> EffectAudioDic = new Dictionary<string, float>();//播放中的音效

    private void Awake()
    {
        // Each instance's Awake overwrites self, so whichever SoundManager wakes last becomes the
        // target of self.
        self = this;
        GetSounfVoice();
        // Saving right after loading stores the defaults of 1 the first time the game runs.
        SetSounfVoice();
        DontDestroyOnLoad(gameObject);
        // Neither call touches uiBtnAS or footSpeakAs, so their inspector volumes stand.
        SetAllSoundVoice();
        SetAllEffectSoundVoice();
    }

    //保存声音数值
    public void SetSounfVoice()
    {
        
        PlayerPrefs.SetFloat("voiceCurSlider", soundvoice);
        PlayerPrefs.SetFloat("effectsoundvoice", effectsoundvoice);
    }

    //获取之前保存的声音数值
    public void GetSounfVoice()
    {
        soundvoice = PlayerPrefs.GetFloat("voiceCurSlider", 1);
        effectsoundvoice = PlayerPrefs.GetFloat("effectsoundvoice", 1);
    }

    //保持声音数值
    public void SetAllSoundVoice()
    {
        SetBgAudioVolume(soundvoice);
    }

    //设置特效音改变
    public void SetAllEffectSoundVoice()
    {
        SetEffectAudioVolume(effectsoundvoice);
        SetSpeakAudioVolume(effectsoundvoice);
        SetPlayerSpeakAudioVolume(effectsoundvoice);
    }
    /// <summary>
    /// 播放ui按钮音效
    /// </summary>
    public void SetPlayUIBtnSound(AudioClip audioClip)
    {
        uiBtnAS.PlayOneShot(audioClip);
    }

    public void SetPlayAudio(UIAudioType type)
    {
        // Every entry whose type matches plays, so duplicates in uiAudioList sound together; an
        // unmatched type plays nothing.
        for (int i = 0; i < uiAudioList.Length; i++)
        {
            if (type == uiAudioList[i].curAudioType)
            {
                uiBtnAS.PlayOneShot(uiAudioList[i].uiBtnAudioClip);
            }
        }
    }

    /// <summary>
    /// 播放特效音
    /// </summary>
    /// <param name="audioClip"></param>
    public void SetEffectAC(AudioClip audioClip)
    {
        // PlayOneShot lets several effects overlap on the one source, unlike the speech methods,
        // which stop the current clip.
        effectAS.PlayOneShot(audioClip);
    }

    /// <summary>
    /// 播放语音
    /// </summary>
    /// <param name="audioClip"></param>
    public void SetPlaySpeakAC(AudioClip audioClip)
    {
        if (audioClip == null)
            return;
        // Stopping first makes a new line cut off any line still playing; a null clip leaves the
        // current one running.
        speakAS.Stop();
        speakAS.clip = audioClip;
        speakAS.Play();
    }

    public void SetStopSpeakAC()
    {
        speakAS.Stop();
    }
    /// <summary>
    /// 播放背景音
    /// </summary>
    /// <param name="audioClip"></param>
    public void SetPlayBgAC(AudioClip audioClip)
    {
        bgAS.clip = audioClip;
        bgAS.Play();
    }
    /// <summary>
    /// true背景音播放，false停止背景音
    /// </summary>
    /// <param name="isPlay"></param>
    public void SetPlayBgAC(bool isPlay)
    {
        if (isPlay)
        {
            bgAS.Play();
        }
        else
        {
            bgAS.Stop();
        }
    }

    /// <summary>
    /// 设置背景音量
    /// </summary>
    /// <param name="volume"></param>
    public void SetBgAudioVolume(float volume)
    {
        bgAS.volume = volume;
    }

    /// <summary>
    /// 设置特效音量
    /// </summary>
    /// <param name="volume"></param>
    public void SetEffectAudioVolume(float volume)
    {
        effectAS.volume = volume;
    }

    /// <summary>
    /// 设置语音音量
    /// </summary>
    /// <param name="volume"></param>
    public void SetSpeakAudioVolume(float volume)
    {
        speakAS.volume = volume;
    }
    /// <summary>
    /// 设置游戏主角语音音量
    /// </summary>
    /// <param name="volume"></param>
    public void SetPlayerSpeakAudioVolume(float volume)
    {
        playerSpeakAs.volume = volume;
    }

    /// <summary>
    /// 判断特效是否可以播放
    /// </summary>
    /// <returns></returns>
    private bool isCanPlayEffect(AudioClip CurAudioClip)
    {
        // A clip seen for the first time is recorded with its length and allowed; afterwards it is
        // allowed only while its stored value is zero or less.
        if (EffectAudioDic.ContainsKey(CurAudioClip.name))
        {
            if (EffectAudioDic[CurAudioClip.name] <= 0)
                return true;
            else
                return false;
        }
        else
        {
            EffectAudioDic.Add(CurAudioClip.name, CurAudioClip.length);
            return true;
        }
    }

    private bool isBeforeBgPlaying;
    private AudioClip acBefore;
    /// <summary>
    /// Start saves the current clip and whether it was playing, then plays curBg. Stop restores
    /// that clip, which starts it playing, and the second call stops it again if it was not playing
    /// before. A second start before a stop overwrites the saved state, so the first background is
    /// lost.
    /// </summary>
    public void TemporaryBgAc(bool isStart, AudioClip curBg)
    {
        if (isStart)
        {
            isBeforeBgPlaying = bgAS.isPlaying;
            acBefore = bgAS.clip;
            SetPlayBgAC(curBg);
        }
        else
        {
            SetPlayBgAC(acBefore);
            SetPlayBgAC(isBeforeBgPlaying);
        }
    }

    public void PlayBgAudioClip()
    {
        // The modulo wraps the chapter index onto the first four tracks, e.g. chapter 5 plays
        // GameBGMInner[1], so GameBGMInner needs at least four entries.
        SetPlayBgAC(self.GameBGMInner[DataManager.Instance.curSelectChapterI%4]);
    }

    public void SetPlayPlayerSpeak(AudioClip ac)
    {
        // Unlike speech, a new player line is dropped while one is still playing, so player lines
        // never interrupt each other.
        if (!playerSpeakAs.isPlaying && ac != null)
        {
            playerSpeakAs.clip = ac;
            playerSpeakAs.Play();
        }
    }

    /// <summary>
    /// 播放脚步声
    /// </summary>
    /// <param name="audioClip">Audio clip.</param>
    public void SetPlayFootAC(AudioClip audioClip)
    {
        if (audioClip == null)
            return;
        footSpeakAs.Stop();
        footSpeakAs.clip = audioClip;
        footSpeakAs.Play();
    }

    // 播放弹痕声效
    public void PlayBulletImpact(AudioClip clip, float volume, Vector3 pos)
    {
        // PlayClipAtPoint creates a temporary source at pos, so impacts are heard from that
        // position and do not use this component's sources or volume settings.
        AudioSource.PlayClipAtPoint(clip, pos, volume);
    }
    /// <summary>
    /// 播放怪死亡音效
    /// </summary>
    /// <param name="et"></param>
    public void PlayEnemyDeadAudioClip(EnemyType et)
    {
        // Each listed group picks a random clip from its pool; the int form of Range excludes the
        // upper bound, so the index stays within a non-empty array. Types not listed play no death
        // sound.
        switch (et)
        {
            case EnemyType.普通痩僵尸1:
            case EnemyType.普通痩僵尸2:
            case EnemyType.普通胖僵尸1:
            case EnemyType.普通胖僵尸2:
            case EnemyType.普通帽子僵尸1:
            case EnemyType.普通帽子僵尸2:
            case EnemyType.背枪小怪:
            case EnemyType.警察:
            case EnemyType.斧子怪:
                SetEffectAC(self.normalEnemyDead[UnityEngine.Random.Range(0, self.normalEnemyDead.Length)]);
                break;
            case EnemyType.打工妹女丧尸1:
            case EnemyType.打工妹女丧尸2:
            case EnemyType.修女:
                SetEffectAC(self.nurseEnemyDead[UnityEngine.Random.Range(0, self.nurseEnemyDead.Length)]);
                break;
            case EnemyType.爬行怪:
                SetEffectAC(self.clownEnemyDead);
                break;
        }
    }
}
