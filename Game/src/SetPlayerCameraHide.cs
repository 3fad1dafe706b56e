/*
 * Hides the player camera while this object is enabled and restores it on disable.
 */
using UnityEngine;

public class SetPlayerCameraHide : MonoBehaviour {

	void OnEnable()
	{
		GameSceneManager.Instance.curMoveController.SetPlayerCameraEnable (false);
	}

	void OnDisable()
	{
		GameSceneManager.Instance.curMoveController.SetPlayerCameraEnable (true);
	}
}
