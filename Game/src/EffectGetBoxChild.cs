using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 获得宝箱效果中的一个宝箱：放大出现，飞向宝箱背包（TargetPos）并缩小，然后隐藏。
/// PanelEffectGetBox closes once every box is hidden. Runs in unscaled time, as the win panel
/// that shows it does.
/// </summary>
public class EffectGetBoxChild : MonoBehaviour
{
    public ItemIdEnum ItemType;
    public Vector3 TargetPos;
    public Image boxImg;

    /// <summary>
    /// isFirst: the first box of the effect plays the sound once. A lone box flies straight to the
    /// bag; several are scattered around the centre first (like PanelEffectGetBox.BoxShow).
    /// </summary>
    public void Init(bool isFirst, int boxCount)
    {
        boxImg.sprite = ImageManager.instance.ReturnImageSprite(ItemType).curSprite;
        if (isFirst)
        {
            SoundManager.self.SetPlayAudio(UIAudioType.获得道具1);
        }

        Transform tr = transform;
        tr.DOKill();
        tr.localPosition = Vector3.zero;
        tr.localScale = Vector3.zero;
        Sequence seq = DOTween.Sequence();
        seq.Append(tr.DOScale(Vector3.one, 0.3f));
        if (boxCount == 1)
        {
            seq.AppendInterval(0.5f);
        }
        else
        {
            float x = Random.Range(-100, 100);
            float y = Random.Range(-100, 100);
            seq.Append(tr.DOLocalMove(new Vector3(x, y, 0), 0.2f));
            seq.AppendInterval(1f);
        }
        seq.Append(tr.DOLocalMove(TargetPos, 0.5f));
        seq.Join(tr.DOScale(Vector3.zero, 0.5f));
        seq.AppendCallback(() =>
        {
            gameObject.SetActive(false);
        });
        seq.SetUpdate(true);
    }
}
