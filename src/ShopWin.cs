using UnityEngine;

/// <summary>
/// The shop pop-up. isInShop is false when it opens for the start boosts after a run.
/// </summary>
public class ShopWin : PlainWin
{
    public static bool isInShop;
}
