using UnityEngine;

/// <summary>
/// One item of a pattern: extend is a vehicle's move type, a coin line's length or a boost's type;
/// extend2 a coin line's y rotation or 1 for a car with coins.
/// </summary>
[System.Serializable]
public class ItemInfo
{
    public ItemName name;
    public Vector3 position;
    public float extend;
    public float extend2;
}
