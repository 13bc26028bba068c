using UnityEngine;

/// <summary>
/// The view of an upgrade window; the bottom bar is one object shared by the four windows.
/// </summary>
public class UpgradeView : WindowView
{
    public UILabel levelTxt;
    public UILabel priceTxt;
    public GameObject upgradeBt;
    public GameObject backBt;
    public BottomItemSign bottomBar;
}
