/*
 * On player contact, if the grenade flag is unset, disables its box collider and dispatches
 * ActiveGrenade once.
 */
using UnityEngine;

public class SetActiveGerande : MonoBehaviour {

	bool isOnTrigger;
	void OnTriggerEnter(Collider other)
	{
		if (!isOnTrigger) {
			if (other.CompareTag ("Player")) {
				if (!PlayerPrefsExtend.Instance ().isActiveGrenade) {
					isOnTrigger = true;
					GetComponent<BoxCollider> ().enabled = false;
					GameEventDispatcher.dispatcherEvent (null, new ActiveGrenade ());
				}
			}
		}
	}
}
