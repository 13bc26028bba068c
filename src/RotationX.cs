/*
 * Spins the object about its local X axis at rotateSpeed degrees per second. Visibility toggles it
 * as in Rotation, and Low quality keeps it off.
 */
using UnityEngine;

public class RotationX : MonoBehaviour {
    public float rotateSpeed = 60;

    public bool stop;

    private Transform mTransform;

    private Vector3 v;

    void Awake() {
        mTransform = transform;
        v = new Vector3(1, 0, 0);
    }

    void OnDisable() {
        // Pausing through stop lasts only until the component is next disabled.
        stop = false;
    }

    void OnBecameInvisible() {
        enabled = false;
    }

    void OnBecameVisible() {
        if (QualityManager.CurrentQuality != Quality.Low) {
            enabled = true;
        }
    }

    void Update() {
        if (stop) {
            return;
        }
        mTransform.Rotate(v, Time.deltaTime * rotateSpeed);
    }
}
