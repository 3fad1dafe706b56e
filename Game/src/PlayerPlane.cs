/*
 * Each frame copies the current player controller's world position and rotation onto this object,
 * so it follows the player rigidly with no offset or smoothing.
 */
using UnityEngine;

public class PlayerPlane : MonoBehaviour
{
    private Transform curTransform;

    public Transform bodyTf;

    public float rotateSpeed;

    private void Awake()
    {
        curTransform = transform;
    }

    private void Update()
    {
        curTransform.position = GameSceneManager.Instance.curMoveController.transform.position;
        curTransform.rotation = GameSceneManager.Instance.curMoveController.transform.rotation;

    }
}
