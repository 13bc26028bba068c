using UnityEngine;

/// <summary>
/// The game camera's data: its transform for the section layout.
/// </summary>
public class CameraData : MonoBehaviour
{
    public static CameraData instance;
    internal Transform mTransform;

    void Awake()
    {
        instance = this;
        mTransform = transform;
    }
}
