using UnityEngine;

public class Laser : MonoBehaviour
{
    public Transform trans { get { return transform; } }
    public void Move(Vector3 direction, float time) { }
}
