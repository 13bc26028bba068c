// Stand-in for the Flurry analytics service: each call prints its event and value.
using UnityEngine;

public static class FlurryManager
{
    /// <summary>
    /// Each event only goes to the Unity console here; nothing is sent to the Flurry service.
    /// </summary>
    static void Log(string evt, object value)
    {
        Debug.Log("[Flurry] " + evt + " " + value);
    }

    public static void Function(string name) { Log("Function", name); }
    public static void OpenItem(int itemNumber) { Log("OpenItem", itemNumber); }
    public static void PlayEndlessMode() { Log("PlayEndlessMode", ""); }
    public static void PlayEndlessModeTime(int minutes) { Log("PlayEndlessModeTime", minutes); }
    public static void PlayLevel(int level) { Log("PlayLevel", level); }
    public static void PlayLevelFail(int level) { Log("PlayLevelFail", level); }
    public static void PlayLevelFirst(int level) { Log("PlayLevelFirst", level); }
    public static void PlayLevelFirstWin(int level) { Log("PlayLevelFirstWin", level); }
    public static void PlayLevelStar(int level) { Log("PlayLevelStar", level); }
    public static void PlayLevelWin(int level) { Log("PlayLevelWin", level); }
    public static void Tutorial(int step) { Log("Tutorial", step); }
}
