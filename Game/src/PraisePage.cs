/*
 * A panel with three buttons: back hides the panel, praise calls GMGSDK.jumpToGP, and opinion
 * opens the GMGSDK complaint dialog. While the panel is enabled, its SetBack sits in the
 * UIManager's PanelAction list, so outside code holding that list can close it too.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class PraisePage : MonoBehaviour {
    public Button praiseBtn;
    public Button opinionBtn;
    public Button backBtn;
	void Start () {
        // All three buttons share one handler, which picks the action by comparing the sender's
        // GameObject.
        EventTriggerListener.Get(backBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(praiseBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(opinionBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }

    // Update is called once per frame

    void Update () {
		
	}

    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        int btnArg = (_params.Length == 0) ? 0 : (int)_params[0];
        if (go == backBtn.gameObject)
        {
            SetBack();
        }
        if (go == opinionBtn.gameObject)
        {
            SetOpinion();
        }
        if (go == praiseBtn.gameObject)
        {
            SetPraise();
        }
    }

    void OnEnable()
    {
        // Each enable adds SetBack once, and OnDisable removes one matching entry, so the list
        // does not grow over repeated opens.
        Singleton<UIManager>.mInstance.PanelAction.Add(SetBack);
    }

    void OnDisable()
    {
        if (Singleton<UIManager>.mInstance.PanelAction.Count > 0)
        {
            Singleton<UIManager>.mInstance.PanelAction.Remove(SetBack);
        }
    }

    public void SetBack()
    {
        // Only hides the panel; the GameObject stays loaded and can be shown again.
        gameObject.SetActive(false);
    }
    public void SetPraise()
    {
        GMGSDK.jumpToGP();
    }
    public void SetOpinion()
    {
        GMGSDK.showComplaintDialog();
    }

}
