using UnityEngine;

/// <summary>
/// A line of coin children along z; length shows those that lie within it.
/// </summary>
public class CoinLine : MonoBehaviour
{
    internal float length
    {
        set
        {
            foreach (Transform c in transform)
            {
                c.gameObject.SetActiveRecursively(c.localPosition.z < value);
            }
        }
    }
}
