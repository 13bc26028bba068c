// Stand-in for the device set-up plug-in: there is no device to set up here.
using UnityEngine;

public static class DeviceUtil
{
    public static void Init()
    {
        Debug.Log("[Device] Init");
    }
}
