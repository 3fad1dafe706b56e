/*
 * Plays a gun model's entrance and exit. On enable the model is snapped to a turned start pose at
 * scale 3 with its shader _AlphaScale at 0, then over one second it rotates back to zero while
 * alpha fades up. SetGunDisappear moves it to movePos, shrinks it to scale 2 and fades alpha out,
 * then hides it and re-enables clicks. Both fades tween the alpha field and push it into the
 * material on every update.
 */
using UnityEngine;
using DG.Tweening;

public class SetGunsRoteControl : MonoBehaviour {
    public GameObject thisShander;
    private float alpha;
    public Vector3 movePos;
    public Transform roteTran;
    void OnEnable()
    {
        // Rotate is relative, so this adds -90 degrees of yaw to whatever rotation the object has
        // when enabled.
        transform.Rotate(0f, -90, 0f);
        transform.localScale = new Vector3(3f, 3f, 3f);
        transform.localPosition = new Vector3(0f, 0f, 0f);
        thisShander.gameObject.GetComponent<Renderer>().material.SetFloat("_AlphaScale", 0);
        SetGunRote();
    }

    void OnDisable()
    {
    }

    private void SetGunRote()
    {
        transform.DOLocalRotate(new Vector3(0, 0, 0), 1f,RotateMode.Fast).SetEase(Ease.OutQuart);
        var tt = DOTween.To(() => alpha, r => { alpha = r; }, 1, 1f);
        tt.OnUpdate(() =>
        {
            UpdateTween(alpha);
        });
    }

    private void UpdateTween(float num)
    {
        thisShander.gameObject.GetComponent<Renderer>().material.SetFloat("_AlphaScale",num);
    }

    public void SetGunDisappear()
    {
        transform.DOLocalMove(movePos,1f);
        roteTran.DORotate(new Vector3(0f, 0, 0), 1f, RotateMode.Fast);//旋转
        transform.DOScale(new Vector3(2f, 2f, 2f), 1f);
        var tt = DOTween.To(() => alpha, r => { alpha = r; }, 0, 1f);
        tt.OnUpdate(() =>
        {
            UpdateTween(alpha);
        });
        tt.OnComplete(() =>
        {
            gameObject.SetActive(false);
            // Clicks are re-enabled only after the fade finishes, so buttons checking isClickBtn
            // stay blocked during the exit.
            DataManager.Instance.isClickBtn = true;
        });
    }

}
