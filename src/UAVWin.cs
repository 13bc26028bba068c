/*
 * Upgrade window of kind 3: CheckStates returns CanUpgrade(3), and Preview calls UI3DLoader's
 * LoadUAV or HideUAV.
 */
using UnityEngine;

public class UAVWin : UpgradeWin
{
    public static bool CheckStates()
    {
        return CanUpgrade(3);
    }

    protected override int Kind
    {
        get { return 3; }
    }

    protected override void Preview(bool show)
    {
        if (show)
        {
            UI3DLoader.instance.LoadUAV();
        }
        else
        {
            UI3DLoader.instance.HideUAV();
        }
    }
}
