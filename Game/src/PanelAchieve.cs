/*
 * Shows the achievement list. OnEnable turns on the click flag and registers the panel on the UI
 * stack. Start builds one item per achievement, at its first unfinished stage.
 */
using UnityEngine;
using HighlightingSystem;
 
 
/// <summary>
/// Panel achieve.
/// </summary>
public class PanelAchieve : MonoBehaviour {
	public GameObject  achievePerfab;
	public Transform  achieveParent;
		void OnEnable()
	{
		DataManager.Instance.isClickBtn = true;
		Singleton<UIManager>.mInstance.PushUIPanelStack(EnumUIType.PanelAchieve);

	}
	void OnDisable()
	{

	}
	// Use this for initialization
	void Start () {
		SetAchievePanelInit();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void SetAchievePanelInit()
	{
		for(int i=0;i<DataManager.Instance.achieves.Length;i++)
		{
			for(int j=0;j<DataManager.Instance.achieves[i].achieveStages.Length;j++)
			{
				// Only the first unfinished stage gets an item; achievements with every stage
				// finished get none.
				if(!DataManager.Instance.achieves[i].achieveStages[j].isFinish)
				{
					CreateAchieve( DataManager.Instance.achieves[i],j);
					break;
				}
				else
				{
					continue;
				}
			}
		}
		 
	}
	public void CreateAchieve(Achieve item,int stage)
	{
		// The item comes from UIPool under achieveParent, and its data and stage are set before
		// SetAchieveInit draws it.
		GameObject obj= GameManager.instance.UIPool.SetSpawn(
			                 achievePerfab,new Vector3(0,0,0),Quaternion.identity,achieveParent);
		AchieveItem	itemData= obj.GetComponent<AchieveItem>();
		itemData.ItemData=item;
		itemData.curStage=stage;
		itemData. SetAchieveInit();
	}

}
