using UnityEngine;
using UnityEngine.UI;

public class LanguageTxt : MonoBehaviour {

    [CNName("字段翻译索引")]
    public string TxtTip;

    // Use this for initialization
    void Start () {
    }
    private void OnEnable()
    {
        // The text is fetched again on every enable, so a change of language shows when the object
        // is next activated.
        gameObject.GetComponent<Text>().text = LanguageManager.instance.GetLanguageText(TxtTip);
    }
    // Update is called once per frame
    void Update () {
		
	}
}
