/*
 * Inspector-editable shake settings: a target transform, minimum and maximum Vector3 bounds, and a
 * speed.
 */
using UnityEngine;
using DG.Tweening;

[System.Serializable]
public class BasicShake
{
    [System.Serializable]
    public struct Intensity
    {
        public Vector3 min;
        public Vector3 max;
    }
    public Transform target;
    public Intensity intensity;
    [Space(10)]
    public float speed = 10f;
}
