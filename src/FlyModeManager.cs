using UnityEngine;

public class FlyModeManager : MonoBehaviour
{
    public static FlyModeManager instance;
    public float ItemHeight = 20;
}
