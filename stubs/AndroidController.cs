// Stand-in for the Android side of the game (the Java plug-in): the host sets the login day.
using UnityEngine;

public static class AndroidController
{
    /// <summary>
    /// The day of the daily login reward, or -1 when there is none; set by the host.
    /// </summary>
    public static int loginDay = -1;

    public static int GetLoginDay()
    {
        return loginDay;
    }

    public static void hideFeatureView()
    {
        Debug.Log("[Android] hideFeatureView");
    }
}
