/*
 * Applies an effect chosen by curSurfaceType when SetDead runs. A prop box spawns a health or
 * pig-head pickup, gold spawns a drop and adds coins, and health heals. The oil barrel forwards
 * the current gun's damage to OilBox, the alarm raises the alarm prop counter, and the hat grants
 * an item with a localized notice. The VisibilityWithEnum attributes tie the box fields to 道具箱.
 */
using UnityEngine;
using DG.Tweening;

public class Surface : MonoBehaviour
{

	//注入道具类型
	public SurfaceType curSurfaceType;

	/// <summary>
	/// 道具箱里装什么
	/// </summary>
	[VisibilityWithEnum("curSurfaceType", true, new int[]{(int)SurfaceType.道具箱})]
	public PropsType curPropType;
	private Transform curTransform;

	// 金币
	[VisibilityWithEnum("curSurfaceType", true, new int[]{(int)SurfaceType.道具箱})]
	public int goldCnt = 0;
	[VisibilityWithEnum("curSurfaceType", true, new int[]{(int)SurfaceType.道具箱})]
	public GameObject goldAddObj;
	// 生命
	[VisibilityWithEnum("curSurfaceType", true, new int[]{(int)SurfaceType.道具箱})]
	public int hpAdd = 0;
	[VisibilityWithEnum("curSurfaceType", true, new int[]{(int)SurfaceType.道具箱})]
	public GameObject hpAddObj;
	// 猪头
	[VisibilityWithEnum("curSurfaceType", true, new int[]{(int)SurfaceType.道具箱})]
	public GameObject pigHeadObj;
	[CNName("击中警报器特效")]
	public GameObject AlarmDestroyEffect;

	//圣诞帽
	[CNName("获取提示")]
	public string str;

	/// <summary>
	/// Set only by SetInit, and read only for 血量.
	/// </summary>
	private int cntAdd;

	void Awake ()
	{
		curTransform = transform;
	}

	public void SetInit (SurfaceType type, int add)
	{
		cntAdd = add;
		curSurfaceType = type;
	}

	public void SetDead ()
	{
		switch (curSurfaceType) {
		case SurfaceType.道具箱:
			CreatSceneItem ();
			break;
		case SurfaceType.金币:
			// goldCnt is used both for the drop and for the coins added.
			Transform goldObj = ResourcePool.Instance.Spawn (goldAddObj, curTransform.position, curTransform.rotation);
			goldObj.GetComponent<GoldDrop> ().SetInit (goldCnt, curTransform.position);
			ItemManager.Instance.AddItem(ItemIdEnum.金币, goldCnt);
			break;
		case SurfaceType.猪头:
			GameSceneManager.Instance.SetEnemyBecomePig(13f);
			SoundManager.self.SetEffectAC (SoundManager.self.pigHeadHitAudioClip);
			break;
		case SurfaceType.血量:
			GameSceneManager.Instance.curMoveController.healthController.AddHp(cntAdd);
			break;
		case SurfaceType.油桶:
			AttackParam baseParam = new AttackParam ();
				// The gun's damage is truncated to an int.
				baseParam.damage = (int)GameSceneManager.Instance.curPlayerGun.curGunProperty.gunData.damage;
			GetComponent<OilBox>().ReceiveAttack(baseParam);
			break;
		case SurfaceType.警报器:
			ResourcePool.Instance.Spawn(AlarmDestroyEffect,curTransform.position,curTransform.rotation);
			curTransform.gameObject.SetActive (false);
			// Plot.ChackDestroyProp compares this same counter with destroyPropNum when its
			// propType is 警报器.
			int alarmNum = DataManager.Instance.GetPropNum (PropType.警报器);
			alarmNum++;
			DataManager.Instance.SetPropNum (PropType.警报器, alarmNum);
			break;
		case SurfaceType.圣诞帽:
			SoundManager.self.SetPlayAudio (UIAudioType.获得奖品);
			ItemManager.Instance.AddItem (ItemIdEnum.圣诞帽, 1);
			GetComponent<PropHide> ().SetHide ();
			Singleton<UIManager>.mInstance.uiGamePanel.ShowGetSomething (LanguageManager.instance.GetLanguageText(str));
			break;
		}
	}

	void CreatSceneItem ()
	{
		// 血量 means the box drops health, and the spawned object's Surface is set to heal
		// hpAdd.
		if (curPropType == PropsType.血量) {
			Transform item = ResourcePool.Instance.Spawn (hpAddObj, curTransform.position, curTransform.rotation);
			item.GetComponent<Surface> ().SetInit (SurfaceType.血量, hpAdd);
		} else if (curPropType == PropsType.猪头) {
			Transform pigHeadTF = ResourcePool.Instance.Spawn (pigHeadObj, curTransform.position, curTransform.rotation);
			pigHeadTF.LookAt (GameSceneManager.Instance.curMoveController.transform);
		}
	}
}
