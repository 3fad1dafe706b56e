/*
 * Keeps a UI label over a world-space target by projecting the target through the player camera
 * and back through the UI camera, and shows its distance from the current move controller in whole
 * meters. The label destroys itself once the target is gone and hides when the target is inactive.
 */
using UnityEngine;
using UnityEngine.UI;
public class RoadDistance : MonoBehaviour
{
    public Transform roadTran;
	public Vector3 roadDisVet;
	/// <summary>
	/// Added to the target position before projection, to place the label relative to the target.
	/// </summary>
	public Vector3 offset = new Vector3(0f,0f,0f);
	public Text distanceText;
	float distanceNum;
	// Use this for initialization
	void Start () {
	}
	// Update is called once per frame
	void Update ()
	{
		if (roadTran != null) {
            // World point goes to screen point through the player camera, then back to world
            // through the UI camera, so the label sits over the target on screen.
            roadDisVet = GameSceneManager.Instance.curMoveController.playerCamera.WorldToScreenPoint(roadTran.position + offset);
            transform.position = GameManager.instance.UICamera.ScreenToWorldPoint(roadDisVet);
			transform.localScale = new Vector3 (1, 1, 1);
		} else {
			// A destroyed or unset target removes the label for good.
			Destroy (gameObject);
		}
	}

	// Is called after Update
	void LateUpdate()
	{
	ShowDistance();
	}

	 public void ShowDistance()
	{
		if (roadTran == null) {
			return;
		}
		if (roadTran.gameObject.activeSelf) {
            distanceNum = Vector3.Distance(GameSceneManager.Instance.curMoveController.transform.position, roadTran.position);
			// The cast drops the fraction, e.g. 12.8 becomes "12m".
			distanceText.text = ((int)distanceNum).ToString () + "m";
		} else {
			// Once hidden, this component's Update and LateUpdate stop, so it does not show itself
			// again.
			gameObject.SetActive (false);
		}
	}

}
