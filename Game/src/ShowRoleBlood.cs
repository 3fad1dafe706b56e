/*
 * A health bar that follows a role's head. SetInit binds the role and offset, picks the red bar
 * for RoleType.僵尸 and the glow bar otherwise, then calls ShowBloodCut. ShowBloodCut sets the
 * chosen bar to current over max health at once while the white bar tweens to the same ratio over
 * 1 s, leaving a trailing chunk, and shows hidePanel for 2 seconds. The object deactivates once
 * its role reference becomes null.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ShowRoleBlood : MonoBehaviour
{
    private RoleBase cuRoleBase;
    public Transform hidePanel;
    private Vector3 roleV3;
    private Image bloodImg;
    public Image redBloodImg;
    public Image glowBloodImg;
    public Image whiteBloodImg;
    Vector3 offset = new Vector3(0, 0, 0);

    /// <summary>
    /// Seconds hidePanel stays visible after the last ShowBloodCut.
    /// </summary>
    private float curLife = 2;

    // Update is called once per frame
    void Update()
    {
        if (cuRoleBase != null)
        {
            roleV3 = GameSceneManager.Instance.curMoveController.playerCamera.WorldToScreenPoint(cuRoleBase.headPoint.position + offset);
            transform.position = GameManager.instance.UICamera.ScreenToWorldPoint(roleV3);
            transform.localScale =new Vector3(1,1,1);
            if (curLife >0)
            {
                curLife -= Time.deltaTime;
            }
            // Once curLife is negative it is no longer decreased, so the panel is hidden every
            // frame until ShowBloodCut resets it to 2.
            if (curLife < 0)
            {
                hidePanel.gameObject.SetActive(false);
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void SetInit(RoleBase role,Vector3 offset)
    {
        cuRoleBase = role;
        this.offset = offset;
        if (role.curRoleType == RoleType.僵尸)
        {
            glowBloodImg.gameObject.SetActive(false);
            redBloodImg.gameObject.SetActive(true);
            bloodImg = redBloodImg;
        }
        else
        {
            glowBloodImg.gameObject.SetActive(true);
            redBloodImg.gameObject.SetActive(false);
            bloodImg = glowBloodImg;
        }
        ShowBloodCut();
    }

    public void ShowBloodCut()
    {
        curLife = 2;
        hidePanel.gameObject.SetActive(true);
        // curHp 30 out of HP 120 gives a fill of 0.25.
        bloodImg.fillAmount = cuRoleBase.curHp / cuRoleBase.HP;
        var tweener = DOTween.To(() => whiteBloodImg.fillAmount, (r) => { whiteBloodImg.fillAmount = r; }, cuRoleBase.curHp / cuRoleBase.HP ,1);
        tweener.OnUpdate(() =>
        {
            // Each tween step checks the role's current health; at 0 or below, UpdateBlood hides
            // the whole bar.
            UpdateBlood(cuRoleBase.curHp);
        });
        tweener.SetEase(Ease.Linear);
    }

    /// <summary>
    /// Only non-positive values have an effect.
    /// </summary>
    public void UpdateBlood(float lenth)
    {
        if (lenth <= 0)
        {
            gameObject.SetActive(false);
            return;
        }
    }
}
