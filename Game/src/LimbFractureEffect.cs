/*
 * Shows an image at the screen position of a world point and animates it. Init stores the point
 * and plays a DOTween sequence that makes the image opaque, pops its scale, then sets moveflag and
 * fades it out over 1.5 seconds. Once moveflag is set, Update lerps the offset's y from its
 * starting value to Curset.y over fadetime seconds and deactivates the object when that time runs
 * out. OnDisable restores the offset and time captured in OnEnable, so the effect can be shown
 * again.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 文字弹出特效  
/// </summary>
public class LimbFractureEffect : MonoBehaviour {
    [HideInInspector]
    public Vector3 Enemy;
    private Vector3 EnemyVet;
    public Vector3 Offset;
    private Vector3 InitOffset;
    public Vector3 Curset;
    public Image Img;
    public float fadetime=1.5f;
    private float Initfadetime;
    private Vector3 speed;

    private bool moveflag;
    private Vector3 enemypos;
    private void OnEnable()
    {
        InitOffset = Offset;
        Initfadetime = fadetime;
    }
    void Start()
    {
    }

    void Update()
    {
        if (moveflag)
        {
            if (Time.timeScale == 1)
            {
                fadetime -= Time.deltaTime;
            }
            else {
                fadetime -= Time.unscaledDeltaTime;
            }
            
            

            // Fraction of the time elapsed; example: fadetime 1.5 with 0.75 left gives 0.5, so the
            // y offset is halfway to Curset.y, while x and z are set to 0.
            speed = new Vector3(0, Mathf.Lerp(InitOffset.y, Curset.y, (Initfadetime - fadetime) / Initfadetime), 0);
            Offset = speed;
            if (fadetime <= 0)
            {
                gameObject.SetActive(false);
            }

        }
        // Runs every frame, even before moveflag: the world point is projected through the player
        // camera, shifted by Offset in screen pixels, then placed through the UI camera.
        EnemyVet = GameSceneManager.Instance.curMoveController.playerCamera.WorldToScreenPoint(enemypos);
        transform.position = GameManager.instance.UICamera.ScreenToWorldPoint(EnemyVet + Offset);
    }

    private void OnDisable()
    {
        moveflag = false;
        Offset = InitOffset;
        fadetime = Initfadetime;

    }

    #region 特效出现方式

    public void Init()
    {
        enemypos = Enemy;
        transform.DOKill();
        transform.localScale = Vector3.one;
        var sque = DOTween.Sequence().SetTarget(transform);
        Img.DOKill();
        sque.Append(Img.DOFade(1, 0));       
        sque.AppendCallback(() => {  }); 
        sque.Append(transform.DOScale(Vector3.one * 3, 0.1f).SetEase(Ease.InBack));
        sque.AppendInterval(0.1f);
        sque.Append(transform.DOScale(Vector3.one * 0.6f, 0.15f).SetEase(Ease.OutBack));
        sque.AppendInterval(0.2f);
        sque.AppendCallback(() => {
            moveflag = true;
            
        });

        sque.Append(Img.DOFade(1f, 0));      
        sque.Append(Img.DOFade(0, 1.5f));

    }
    #endregion
}
