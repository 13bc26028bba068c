/*
 * Upgrade window of kind 2: CheckStates returns CanUpgrade(2), and Preview calls UI3DLoader's
 * LoadSuperPower or HideSuperPower to show or hide the preview.
 */
using UnityEngine;

public class SuperPowerWin : UpgradeWin
{
    public static bool CheckStates()
    {
        return CanUpgrade(2);
    }

    protected override int Kind
    {
        get { return 2; }
    }

    protected override void Preview(bool show)
    {
        if (show)
        {
            UI3DLoader.instance.LoadSuperPower();
        }
        else
        {
            UI3DLoader.instance.HideSuperPower();
        }
    }
}
