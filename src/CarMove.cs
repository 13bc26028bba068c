using UnityEngine;

/// <summary>
/// A vehicle that drives toward the player, lights on, once the player comes within
/// triggerDistance of where the pattern put it.
/// </summary>
public class CarMove : MonoBehaviour
{
    public float speed = 8;
    public float triggerDistance = 40;
    public GameObject lights;
    internal BusMoveType type;
    private float triggerZ;
    private bool moving;

    public void SetLight(bool on)
    {
        if (lights)
        {
            lights.SetActiveRecursively(on);
        }
    }

    public void SetTriggerPos(ref Vector3 pos)
    {
        enabled = true;
        moving = false;
        transform.position = pos;
        triggerZ = pos.z - triggerDistance;
        SetLight(true);
    }

    void Update()
    {
        if (!moving)
        {
            moving = type == BusMoveType.forward && GameController.instance.player.position.z > triggerZ;
            return;
        }
        transform.AddTransformPosZ(-speed * Time.deltaTime);
    }
}
