/*
 * Start-up object that persists across scene loads: on start it swaps the loading panel for the
 * main panel and starts the UI music. Each frame it turns the Escape key into the last registered
 * panel action.
 */
using UnityEngine;

public class UIStart : MonoBehaviour
{
    public static UIStart instance;
    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this.gameObject);
    }
    void Start()
    {
        ResourcePool.Instance.init();
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelLoading);
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelMain);
        SoundManager.self.SetPlayBgAC(SoundManager.self.ef_UI);
    }

    // Update is called once per frame
    void Update()
    {
        // Escape is ignored while the loading panel exists or a payment is in progress.
        if (Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelLoading) != null || DataManager.Instance.isPaying)
        {
            return;
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Singleton<UIManager>.mInstance.PanelAction.Count > 0)
            {
                Singleton<UIManager>.mInstance.PanelAction[Singleton<UIManager>.mInstance.PanelAction.Count - 1]();
            }

        }
    }
}
