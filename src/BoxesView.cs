using UnityEngine;

/// <summary>
/// The chest window's view: one slot a chest kind, chests[i].chestIdx == i.
/// </summary>
public class BoxesView : WindowView
{
    public ChestItem[] chests = new ChestItem[3];
    public GameObject backBt;
}
