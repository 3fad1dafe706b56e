/*
 * Every _intervalTime seconds, pulses the attached Image, tweening alpha to 1 and scale to 0.5
 * over one second and then back through a two-loop yoyo.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ZENBETOR;
using UnityEngine.EventSystems;


/// <summary>
/// 效果：图片的放大缩小以及变暗变亮
/// </summary>
public class EffectImageChangeScaleAndAlpha : MonoBehaviour {
    // 计时
    private float _timer;
    public float _intervalTime; // 变化下一图片所需的时间

    void Start()
    {
        // Starting at 6 fires the first pulse on the first frame whenever _intervalTime is 6 or
        // less.
        _timer = 6;
    }

    void Update()
    {
        _timer += Time.deltaTime;

        if (_timer >= _intervalTime)
        {
            _timer = 0;
            gameObject.GetComponent<Image>().DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
            gameObject.transform.DOScale(0.5f, 1).SetLoops(2, LoopType.Yoyo);
        }
    }
}
