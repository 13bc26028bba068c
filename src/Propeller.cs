/*
 * Spins the object about its local up axis at rotationSpeed degrees per second, converted to
 * radians for RotateAroundLocal.
 */
using UnityEngine;

/// <summary>
/// 螺旋浆
/// </summary>
public class Propeller : MonoBehaviour {
    /// <summary>
    /// 旋转速度
    /// </summary>
    public float rotationSpeed = 360;

    private Transform mTransform;

    void Awake() {
        mTransform = transform;
    }

    void Update() {
        mTransform.RotateAroundLocal(Vector3.up, Time.deltaTime * rotationSpeed * Mathf.Deg2Rad);
    }
}
