using UnityEngine;
/// <summary>
/// Singleton that sets the shared top bar, bottom bar and GameManager's uiSence for the panel type
/// passed to HideButton. Each panel type gets its own rule. Some leave everything as it is and some
/// open bars. Many open the top bar, close the bottom bar and hide uiSence, and any type not listed
/// closes both bars.
/// </summary>
public class Version : Singleton<Version>
{
    public EnumUIType curUIType;
    //打开右上角按钮
    void OpenTop()
    {
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelTop);
    }
    /// <summary>
    /// 打开底部栏
    /// </summary>
    void openUnderframe()
    {
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelDown);
    }
    string uiName;
    public void HideButton(EnumUIType uiType)
    {
        switch (uiType)
        {
            // Panels in these empty cases, here and further down, change nothing, so the bars keep
            // whatever state the previous panel left.
            case EnumUIType.PanelTop:
                break;
            case EnumUIType.PanelDown:
                break;
            case EnumUIType.PanelSet:
                break;
            case EnumUIType.PanelLV:
                break;
            case EnumUIType.PanelSendMessage:
                break;
            case EnumUIType.PanelSupply:
                break;
            // Role select shows both bars; level select also shows both but hides uiSence.
            case EnumUIType.PanelRoleSelect:
                OpenTop();
                openUnderframe();
                break;
            case EnumUIType.PanelSelectLevel:
                OpenTop();
                openUnderframe();
                GameManager.instance.uiSence.SetActive(false);
                break;
            // PanelGun, PanelBox, PanelAchieve, PanelEnemyCard, PanelRoleMess and PanelTalent
            // share one rule: top bar on, bottom bar off, uiSence hidden.
            case EnumUIType.PanelGun:
                OpenTop();
                Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelDown);
                GameManager.instance.uiSence.SetActive(false);
                break;
            case EnumUIType.PanelBox:
                OpenTop();
                Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelDown);
                GameManager.instance.uiSence.SetActive(false);
                break;
            case EnumUIType.PanelShop:
                // The shop opens the top bar only when no PanelRelive object exists, so while
                // PanelRelive is present the shop gets no top bar.
                if (Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelRelive) == null)
                {
                    OpenTop();
                }
                Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelDown);
                GameManager.instance.uiSence.SetActive(false);
                break;
            case EnumUIType.PanelAchieve:
                OpenTop();
                Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelDown);
                GameManager.instance.uiSence.SetActive(false);
                break;
            case EnumUIType.PanelEnemyCard:
                OpenTop();
                Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelDown);
                GameManager.instance.uiSence.SetActive(false);
                break;
            case EnumUIType.PanelRoleMess:
                OpenTop();
                Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelDown);
                GameManager.instance.uiSence.SetActive(false);
                break;
            case EnumUIType.PanelTalent:
                OpenTop();
                Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelDown);
                GameManager.instance.uiSence.SetActive(false);
                break;
            case EnumUIType.PanelGetSomething:
                break;
            // Sign-in closes the bottom bar and hides uiSence but leaves the top bar as it was.
            case EnumUIType.PanelSignIn:
                Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelDown);
                GameManager.instance.uiSence.SetActive(false);
                break;
            case EnumUIType.PanelEffectGetBox:
                break;
            case EnumUIType.PanelTutorial:
                break;
            case EnumUIType.PanelOnlineGunClip:
                break;
            case EnumUIType.PanelFaceBook:
                break;
            case EnumUIType.PanelMoneyLack:
                break;
            // Any type not listed, PanelMain included, closes both bars.
            default:
                Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelTop);
                Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelDown);
                break;
        }
    }
}
