/*
 * Rating prompt with three buttons: the five-star and advice buttons call SDKManager, and close
 * hides the prompt. While the prompt is enabled, DataManager.Instance.isClickBtn is false.
 * Disabling it, including through close, sets the flag back to true.
 */
using UnityEngine;
using ZENBETOR;

public class FiveStar : MonoBehaviour {

    [SerializeField]
    private UnityEngine.UI.Button Close;//关闭按钮
    [SerializeField]
    private UnityEngine.UI.Button FiveStarOkBtn;//去评论五星好评按钮
    [SerializeField]
    private UnityEngine.UI.Button AdviceBtn;//给建议

    private void Awake()
    {
        
        EventTriggerListener.Get(FiveStarOkBtn.gameObject).SetEventHandle (EnumTouchEventType.OnClick , OnButtonClick);
        EventTriggerListener.Get(Close.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(AdviceBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }

    private void OnEnable()
    {
        DataManager.Instance.isClickBtn = false;
    }

    private void OnDisable()
    {
        DataManager.Instance.isClickBtn = true;
    }
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Rating and advice leave the prompt open; only Close deactivates it, which triggers
    /// OnDisable.
    /// </summary>
    private void OnButtonClick(GameObject go,object _args, params object[] _params)
    {
        if (go == FiveStarOkBtn.gameObject)
        {
            SDKManager.instance.FiveStarOk();
        }
        if (go == Close.gameObject)
        {
            this.gameObject.SetActive(false);
        }
        if (go == AdviceBtn.gameObject)
        {
            SDKManager.instance.FiveStarAdvice();
        }
    }
}
