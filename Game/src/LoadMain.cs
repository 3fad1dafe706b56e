/*
 * On Start, opens the loading panel and runs its StartLoadScene("UI") coroutine on this component,
 * so the coroutine stops if this object is destroyed or deactivated.
 */
using UnityEngine;

/// <summary>
/// 开始加载的主界面
/// </summary>
public class LoadMain : MonoBehaviour
{
    void Start()
    {
        StartLoading();
    }

    /// <summary>
    /// 开启加载界面
    /// </summary>
    void StartLoading()
    {
        //加载UI界面
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelLoading);
       
        //读取加载
        Coroutine coroutine = StartCoroutine(Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelLoading).GetComponent<PanelLoading>().StartLoadScene("UI"));
  
    }
}
