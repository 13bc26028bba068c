using UnityEngine;

/// <summary>
/// The character window's view: the bottom bar's items and the windows they open, in the order of
/// BottomItemSign's signs.
/// </summary>
public class CharacterView : UpgradeView
{
    public GameObject[] barItems = new GameObject[4];
    public UpgradeWin[] barWins = new UpgradeWin[4];
}
