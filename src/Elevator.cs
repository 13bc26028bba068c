using UnityEngine;

public class Elevator : MonoBehaviour
{
    public Transform playerPos;
}
