using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 新手引导面板：遮罩盖住其他界面，被引导的物体（TeachTF）移到遮罩之上，手指指向它，
/// 并显示解说文字。结束或换下一步时把物体放回原父物体中原来的位置。
/// </summary>
public class PanelTutorial : MonoBehaviour
{
    public Image bg;                    //遮罩
    public RectTransform finger;        //指示图片（手指）
    public RectTransform explainTF;     //解说对话框
    public Text explainText;
    public Transform[] explainPos;      //解说框位置，按 ExplainEnum（Top, Middle, Bottom）

    private TeachStep curStep;
    private Color bgColor;

    void Awake()
    {
        bgColor = bg.color;
    }

    public void SetStartTeach(TeachStep step)
    {
        ShowStep(step);
    }

    public void SetContinueTeach(TeachStep step)
    {
        ShowStep(step);
    }

    public void SetEndTeach()
    {
        ResetStep();
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelTutorial);
    }

    void ShowStep(TeachStep step)
    {
        // A step still shown puts its object back first, so it is not left under this panel.
        ResetStep();
        curStep = step;

        bg.color = step.isBgTransparent ? Color.clear : bgColor;
        step.TeachTF.SetParent(transform, true);
        step.TeachTF.SetAsLastSibling();
        if (step.setSortingOrder)
        {
            Canvas canvas = step.TeachTF.GetComponent<Canvas>();
            step.oriSortingOrder = canvas.sortingOrder;
            canvas.sortingOrder = GetComponent<Canvas>().sortingOrder + 1;
        }

        finger.SetAsLastSibling();
        if (step.isSetPos)
        {
            finger.anchorMin = step.anchorMin;
            finger.anchorMax = step.anchorMax;
            finger.anchoredPosition3D = step.pos;
        }
        else
        {
            finger.position = step.TeachTF.position;
        }
        finger.localEulerAngles = step.isRoteFiger ? step.fingerRotate : Vector3.zero;

        // Steps made in code carry no explain text, and show no bubble.
        explainTF.gameObject.SetActive(!step.isHideexplainTF && !string.IsNullOrEmpty(step.explainString));
        explainTF.position = explainPos[(int)step._explainEnum].position;
        explainText.text = LanguageManager.instance.GetLanguageText(step.explainString);

        // Steps made in code carry no clip.
        if (step.audioClip != null)
        {
            SoundManager.self.SetPlayUIBtnSound(step.audioClip);
        }
        if (step.isPause)
        {
            TimeScale.SetPause(true);
        }
    }

    /// <summary>
    /// OriginalTopTF is the sibling the object followed, or its parent when it was the first child.
    /// </summary>
    void ResetStep()
    {
        if (curStep == null)
        {
            return;
        }
        TeachStep step = curStep;
        curStep = null;
        step.TeachTF.SetParent(step.OriginalParentTF, true);
        if (step.OriginalTopTF == step.OriginalParentTF)
        {
            step.TeachTF.SetAsFirstSibling();
        }
        else
        {
            step.TeachTF.SetSiblingIndex(step.OriginalTopTF.GetSiblingIndex() + 1);
        }
        if (step.setSortingOrder)
        {
            step.TeachTF.GetComponent<Canvas>().sortingOrder = step.oriSortingOrder;
        }
        if (step.isPause)
        {
            TimeScale.SetPause(false);
        }
    }
}
