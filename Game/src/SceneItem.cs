/*
 * Pickup that applies its effect when SetDead runs: health, gold, or the pig-head call, chosen by
 * curType. It then spawns an effect and deactivates itself. A pig-head item gets an upward impulse
 * when enabled and ignores SetDead for one second.
 */
using UnityEngine;
using DG.Tweening;

public class SceneItem : MonoBehaviour {

	//注入道具类型
	public SurfaceType curType;
	public GameObject deadEffectObj;

	private Collider curBoxCollider;
	private Transform curTransform;

	private bool isInvincible;

	public int cntAdd;
	void Awake()
	{
		curTransform = transform;
		curBoxCollider = GetComponent<Collider> ();
	}

	public void SetInit(SurfaceType type,int add)
	{
		cntAdd = add;
		curType = type;
	}

	void OnEnable()
	{
		// Clears tweens left on this transform each time the object is enabled again.
		transform.DOKill (false);
		if (curType == SurfaceType.猪头) {
			// The coroutine clears the flag after 1 second; until then SetDead returns early.
			isInvincible = true;
			Rigidbody rigidbody = GetComponent<Rigidbody> ();
			rigidbody.AddForce (Vector3.up * 5,ForceMode.Impulse);
			MyTool.SetCoroutine (this, ()=>{
				isInvincible = false;
			},1f);
		} else {
			isInvincible = false;
		}
	}

	//设置死亡

	public void SetDead()
	{
		if (isInvincible) {
			return;
		}
		// Types outside this switch still spawn the effect and deactivate.
		switch (curType) {
		case SurfaceType.血量:
			GameSceneManager.Instance.curMoveController.healthController.AddHp(cntAdd);
			Singleton<UIManager>.mInstance.uiGamePanel.SetShootWoodenCreatThing (curType);
			break;
		case SurfaceType.金币:
			ItemManager.Instance.AddItem(ItemIdEnum.金币,cntAdd);
			break;
		case SurfaceType.猪头:
			GameSceneManager.Instance.SetEnemyBecomePig(13f);
			Singleton<UIManager>.mInstance.uiGamePanel.SetShootWoodenCreatThing (curType);
			SoundManager.self.SetEffectAC (SoundManager.self.pigHeadHitAudioClip);
			break;
		}
		ResourcePool.Instance.Spawn (deadEffectObj, curTransform.position, Quaternion.identity);
		gameObject.SetActive (false);
	}
}
