/*
 * Displays one promotion's detail image through a single static instance. OpenUI stores the
 * position and data, and the open button passes that game data to the manager's OpenUrl.
 */
using UnityEngine;
using UnityEngine.UI;

public class PromotionDetailUI : MonoBehaviour
{
    public RawImage img;
    PromotionManager mgr;
    static PromotionDetailUI instance;

    PromotionPos pos;
    PromotionDataVO data;

    private void Awake()
    {
        // OpenUI goes through this static reference, so Awake must have run before any OpenUI
        // call.
        instance = this;
        mgr = PromotionManager.instance;
    }

    void SetData(PromotionPos pos, PromotionDataVO data)
    {
        this.pos = pos;
        this.data = data;
        img.texture = data.imgTexture;
    }

    public void OnClickClose()
    {
        Close();
    }

    public void OnClickOpen()
    {
        mgr.OpenUrl(pos, data.gameData);
        Close();
    }

    void Close()
    {
    }

    public static void OpenUI(PromotionPos pos, PromotionDataVO data)
    {
        instance.SetData(pos, data);
    }
}
