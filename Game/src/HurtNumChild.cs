/*
 * Shows a damage number as digit sprites that pop in, rise and fade over an enemy. Init splits
 * HurtNum into digits, colours them by isDanger and builds a tween sequence whose callback sets
 * moveflag. Update then eases Offset upward as fadetime runs down, deactivating at zero. OnEnable
 * saves Offset and fadetime as baselines and OnDisable restores them, so a reused instance
 * restarts from the same values.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HurtNumChild : MonoBehaviour
{
    public int HurtNum;

    [SerializeField]
    private List<Sprite> NumSpriteList=new List<Sprite>();

    public List<Image> NumImgList = new List<Image>();

    private List<int> HurtNumList=new List<int>();
    [HideInInspector]
    public Vector3 Enemy;
    private Vector3 EnemyVet;
    public Vector3 Offset;
    private Vector3 InitOffset;
    public float fadetime=1.5f;
    public Vector3 Curset;
    private float Initfadetime;

    private void OnEnable()
    {
        InitOffset = Offset;
        Initfadetime = fadetime;
        transform.SetAsLastSibling();
    }

    void Start()
    {

    }

    private Vector3 speed;
    private bool moveflag;
    private Vector3 enemypos;
    private Vector3 randvet;

    // Update is called once per frame
    private void Update()
    {
        if (moveflag)
        {
            // Unscaled time keeps the number rising and fading while the game is slowed or paused.
            if (Time.timeScale == 1)
            {
                fadetime -= Time.deltaTime;
            }
            else
            {
                fadetime -= Time.unscaledDeltaTime;
            }
            // Progress runs from 0 to 1 as fadetime falls; with fadetime 1.5, after 0.75 s the y
            // offset is halfway from InitOffset.y to Curset.y.
            speed = new Vector3(0, Mathf.Lerp(InitOffset.y, Curset.y, (Initfadetime - fadetime) / Initfadetime), 0);
            Offset = speed;
            if (fadetime <= 0)
            {
                gameObject.SetActive(false);
            }
        }
        // This runs every frame, even before moveflag is set, so the number follows the enemy's
        // screen position as the camera moves.
        EnemyVet = GameSceneManager.Instance.curMoveController.playerCamera.WorldToScreenPoint(enemypos);
        transform.position = GameManager.instance.UICamera.ScreenToWorldPoint(EnemyVet + Offset + randvet);
    }
    private void OnDisable()
    {
        moveflag = false;
        Offset = InitOffset;
        fadetime = Initfadetime;
    }
    public bool isDanger;
    private Color numColor;
    public void Init()
    {
        float randval = 0.2f;
        randvet = new Vector3(UnityEngine.Random.Range(-randval, randval), UnityEngine.Random.Range(-randval, randval), 0);
        numColor = isDanger ? Color.red : Color.white;
        enemypos = Enemy;
        transform.DOKill();
        HurtNumList.Clear();
        HurtNumList = NumToArray(HurtNum);
        for (int i = 0; i < NumImgList.Count; i++)
        {
            NumImgList[i].DOKill();
            if (HurtNumList.Count > i)
            {
                NumImgList[i].gameObject.SetActive(true);
                // Digits are stored least significant first, so image 0 takes the last entry: 305
                // gives [5,0,3] and the images show 3, 0, 5.
                NumImgList[i].sprite = NumSpriteList[HurtNumList[HurtNumList.Count - 1 - i]];
                NumImgList[i].color = numColor;
            }
            else
            {
                NumImgList[i].gameObject.SetActive(false);
            }
        }
        transform.localScale =Vector3.one;
        var seq = DOTween.Sequence();
        seq.Append(NumImgList[0].DOFade(0.2f, 0));
        for (int i = 0; i < NumImgList.Count; i++)
        {
            seq.Join(NumImgList[i].DOFade(0.2f, 0));
        }
        float numScale = 1;
        // Danger hits are red and pop at 1.5 times scale.
        if (numColor == Color.red)
        {
            numScale = 1.5f;
        }
        seq.Append(transform.DOScale(new Vector3(1, 3, 1) * numScale, 0.05f).SetEase(Ease.InBack));
        seq.Append(NumImgList[0].DOFade(0.8f, 0.1f));
        for (int i = 0; i < NumImgList.Count; i++)
        {
            seq.Join(NumImgList[i].DOFade(0.7f, 0.1f));
        }
        seq.Append(transform.DOScale(Vector3.one * numScale, 0.1f).SetEase(Ease.OutBack));
        seq.AppendInterval(0.05f);
        // Rising starts only after the pop-in, about 0.3 s into the sequence.
        seq.AppendCallback(() =>
        {
            moveflag = true;

        });
        
        seq.Append(NumImgList[0].DOFade(0.8f, 0.1f));
        for (int i = 1; i < NumImgList.Count; i++)
        {
            seq.Join(NumImgList[i].DOFade(0.8f, 0.1f));
        }
        seq.Append(NumImgList[0].DOFade(0, 1.2f));
        for (int i = 1; i < NumImgList.Count; i++)
        {
            seq.Join(NumImgList[i].DOFade(0, 1.2f));
        }
    }
    List<int> NumToArray(int num)
    {
        List<int> list = new List<int>();
        // A do-while loop, so zero still yields one digit, [0].
        do
        {
            list.Add(num % 10);
            num /= 10;
        } while (num>0);
        return list;
    }
}
