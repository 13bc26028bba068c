using UnityEngine;

/// <summary>
/// A car that may carry a line of coins on its roof.
/// </summary>
public class CarWithCoin : MonoBehaviour
{
    public GameObject coins;

    internal bool isEnableCoin
    {
        set { coins.SetActiveRecursively(value); }
    }
}
