/*
 * Rating prompt with three buttons, all wired in Awake to a single handler. The OK and advice
 * buttons forward to SDKManager, and the close button closes the panel through UIManager.
 * DataManager.isClickBtn is false while the panel is enabled and true again once it is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelFiveStar : MonoBehaviour
{
    [SerializeField]
    private Button Close;
    [SerializeField]
    private Button FiveStarOkBtn;
    [SerializeField]
    private Button AdviceBtn;

    private void Awake()
    {
        EventTriggerListener.Get(FiveStarOkBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(Close.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(AdviceBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }

    void OnEnable()
    {
        DataManager.Instance.isClickBtn = false;
    }

    void OnDisable()
    {
        DataManager.Instance.isClickBtn = true;
    }
    // Use this for initialization
    void Start()
      {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        // The OK and advice branches do not close the panel themselves.
        if (go == FiveStarOkBtn.gameObject)
        {
            SDKManager.instance.FiveStarOk();
        }
        if (go == Close.gameObject)
        {
            Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelFiveStar);
        }
        if (go == AdviceBtn.gameObject)
        {
            SDKManager.instance.FiveStarAdvice();
        }
    }
}
