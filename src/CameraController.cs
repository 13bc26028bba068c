using UnityEngine;

/// <summary>
/// The game camera: behind and above the player, easing sideways after it, at its ground height;
/// ShowSpeed turns the speed lines on and off.
/// </summary>
public class CameraController : MonoBehaviour
{
    public static CameraController instance;
    public Vector3 offset = new Vector3(0, 4, -6);
    public float lerpX = 5;
    public GameObject speedEffect;
    internal Transform mTransform;

    void Awake()
    {
        instance = this;
        mTransform = transform;
    }

    void LateUpdate()
    {
        PlayerController pc = GameController.instance.playerController;
        Vector3 pos = pc.mTransform.position + offset;
        pos.x = Mathf.Lerp(mTransform.position.x, pos.x, Time.deltaTime * lerpX);
        pos.y = pc.lastYPos + offset.y;
        mTransform.position = pos;
    }

    public void ShowSpeed(bool show, float time)
    {
        speedEffect.SetActiveRecursively(show);
    }
}
