using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI 管理：按 EnumUIType 打开/关闭面板，面板栈，返回键动作。
/// A panel is made from the prefab "UI/" + type when opened and destroyed when closed, so each
/// opening runs its Awake/OnEnable/Start afresh. Panels live under a root kept across scene loads.
/// Panels push themselves on UIPanelStack (OnEnable); closing does not touch the stack.
/// </summary>
public class UIManager : Singleton<UIManager>
{
    public Stack<EnumUIType> UIPanelStack;
    // 返回键动作：UIStart 在按下返回键时执行最后加入的一个
    public List<NoneParamDelegate> PanelAction;
    // 当前打开的战斗面板
    public GamePanel uiGamePanel;

    private Transform uiRoot;
    private Dictionary<EnumUIType, GameObject> openUIs;

    public override void Init()
    {
        UIPanelStack = new Stack<EnumUIType>();
        PanelAction = new List<NoneParamDelegate>();
        openUIs = new Dictionary<EnumUIType, GameObject>();
        GameObject root = new GameObject("UIRoot");
        Object.DontDestroyOnLoad(root);
        uiRoot = root.transform;
    }

    /// <summary>
    /// Makes the panel if it is not open (its Awake/OnEnable run inside Instantiate), brings it to
    /// the front, then lets Version set the top and bottom bars for it.
    /// </summary>
    public void OpenUI(EnumUIType uiType)
    {
        GameObject ui;
        if (!openUIs.TryGetValue(uiType, out ui))
        {
            ui = Object.Instantiate(Resources.Load("UI/" + uiType.ToString()) as GameObject, uiRoot);
            ui.name = uiType.ToString();
            openUIs.Add(uiType, ui);
            if (uiType == EnumUIType.GamePanel)
            {
                uiGamePanel = ui.GetComponent<GamePanel>();
            }
        }
        ui.SetActive(true);
        ui.transform.SetAsLastSibling();
        Singleton<Version>.mInstance.HideButton(uiType);
    }

    /// <summary>
    /// Closing a panel that is not open does nothing.
    /// </summary>
    public void CloseUI(EnumUIType uiType)
    {
        GameObject ui;
        if (openUIs.TryGetValue(uiType, out ui))
        {
            openUIs.Remove(uiType);
            Object.Destroy(ui);
        }
    }

    /// <summary>
    /// The open panel of that type, or null.
    /// </summary>
    public GameObject GetUIObject(EnumUIType uiType)
    {
        GameObject ui;
        openUIs.TryGetValue(uiType, out ui);
        return ui;
    }

    public void PushUIPanelStack(EnumUIType uiType)
    {
        UIPanelStack.Push(uiType);
    }

    // 栈顶面板（不出栈）
    public EnumUIType GetPopUIPanelStack()
    {
        return UIPanelStack.Peek();
    }

    // 栈顶面板出栈
    public EnumUIType DeletPopUIPanelStack()
    {
        return UIPanelStack.Pop();
    }

    /// <summary>
    /// 播放获得宝箱的飞入效果
    /// </summary>
    public void ShowGetBoxEffect(int greenNum, int redNum, int goldNum)
    {
        OpenUI(EnumUIType.PanelEffectGetBox);
        PanelEffectGetBox effect = GetUIObject(EnumUIType.PanelEffectGetBox).GetComponent<PanelEffectGetBox>();
        effect.GreenBoxNum = greenNum;
        effect.RedBoxNum = redNum;
        effect.GoldBoxNum = goldNum;
        effect.ShowEffect();
    }
}
