/*
 * Shows the card's LevelSheet LevelCondition in LimitTxt; Start writes it without a null check,
 * while Enable writes it only when CardData is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionlimitCard : MonoBehaviour
{
    //所引用组件
    public LevelSheet CardData;               //该关卡列表数据
    public Text LimitTxt;           //关卡难度


    void Awake()
    {
    }

    void Enable()
    {
       if (CardData != null)
        {
            LimitTxt.text = CardData.LevelCondition.ToString();
        }
    }

     void Start () {
           LimitTxt.text = CardData.LevelCondition.ToString();
    }
	
	
    void Update () {
	
    }




}
