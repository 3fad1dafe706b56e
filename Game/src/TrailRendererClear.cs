/*
 * Prevents a stale trail after quick re-enabling: OnDisable records the time, OnEnable shortens
 * the trail lifetime if old points may remain, and Update later restores the saved lifetime.
 */
using UnityEngine;

public class TrailRendererClear : MonoBehaviour {
    private float hideTime = 0f;
    private bool isUpdate = false;
    private TrailRenderer rend;
    private float time;

    void Awake () {
        this.rend = gameObject.GetComponent<TrailRenderer>();
        if (this.rend == null) {
            enabled = false;
            return;
        }
        this.time = this.rend.time;

        this.isUpdate = false;
    }

    void OnEnable () {
        if (Time.time - this.hideTime < this.time) {
            this.rend.time = 0.01f;
            this.isUpdate = true;
            // Moves hideTime back so Update restores the full lifetime once about 0.02 seconds
            // have passed.
            this.hideTime = Time.time - this.time + 0.02f;
        }
    }

    void OnDisable () {
        this.isUpdate = false;
        this.hideTime = Time.time;
    }

    void Update () {
        if (this.isUpdate) {
            if (Time.time - this.hideTime > this.time) {
                rend.time = this.time;
                this.isUpdate = false;
            }
        }
    }
}
