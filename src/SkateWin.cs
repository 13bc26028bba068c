/*
 * Upgrade window of kind 1: CheckStates returns CanUpgrade(1), and Preview calls UI3DLoader's
 * LoadSkate(0) or HideSkate(0).
 */
using UnityEngine;

public class SkateWin : UpgradeWin
{
    public static bool CheckStates()
    {
        return CanUpgrade(1);
    }

    protected override int Kind
    {
        get { return 1; }
    }

    protected override void Preview(bool show)
    {
        if (show)
        {
            UI3DLoader.instance.LoadSkate(0);
        }
        else
        {
            UI3DLoader.instance.HideSkate(0);
        }
    }
}
