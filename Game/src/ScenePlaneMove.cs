/*
 * While iscanMove is set, moves toward targetTf at 8 units per second and destroys itself once it
 * is within 0.1 units.
 */
using UnityEngine;

public class ScenePlaneMove : MonoBehaviour {

	private Transform curTransform;
	public Transform targetTf;
	public bool iscanMove;

	void Awake()
	{
		curTransform = transform;
	}

	void Update()
	{
		if (!iscanMove) {
			return;
		}
		if (Vector3.Distance (curTransform.position, targetTf.position) <= 0.1f) {
			Destroy (gameObject);
		} else {
			curTransform.position = Vector3.MoveTowards (curTransform.position, targetTf.position, 8 * Time.deltaTime);
		}
	}
}
