/*
 * Trigger hook that tests for chapter index 0 and an enemy-layer collider.
 */
using UnityEngine;

public class TeachCollider : MonoBehaviour {

	void OnTriggerEnter(Collider other)
	{
		if (DataManager.Instance.curSelectChapterI == 0) {
			if (other.gameObject.layer == ConstData.EnemyLayer) {
			}
		}
	}
}
