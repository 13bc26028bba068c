/*
 * Spins the object at rotateSpeed degrees per second about local up or local forward. It disables
 * itself when off screen and re-enables when seen again, unless quality is Low.
 */
using UnityEngine;

/// <summary>
/// z轴旋转
/// </summary>
public class Rotation : MonoBehaviour {

    public float rotateSpeed = 60;

    public bool rotationY = true;

    public bool stop;

    private Transform mTransform;

    private Vector3 v;

    void Awake() {
        mTransform = transform;
        // The axis is chosen once in Awake, so changing rotationY later has no effect.
        if (rotationY) {
            v = Vector3.up;
        } else {
            v = Vector3.forward;
        }
    }

    void OnDisable() {
        // Clearing stop on disable means a paused spinner resumes once it is visible and
        // re-enabled.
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
