using UnityEngine;

/// <summary>
/// The drone's beam: shown travelling along direction for time, then hidden.
/// </summary>
public class Laser : MonoBehaviour
{
    public float speed = 200;
    private Vector3 velocity;
    private float endTime;

    public Transform trans { get { return transform; } }

    public void Move(Vector3 direction, float time)
    {
        trans.rotation = Quaternion.LookRotation(direction);
        velocity = direction * speed;
        endTime = Time.time + time;
    }

    void Update()
    {
        trans.position += velocity * Time.deltaTime;
        if (Time.time >= endTime)
        {
            gameObject.SetActiveRecursively(false);
        }
    }
}
