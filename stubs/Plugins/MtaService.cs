// Plain stand-in of the MTA statistics plugin: it sends nothing and logs each call.
using UnityEngine;

public class MtaService
{
    public static void SetDebugEnable(bool enable) { Debug.Log("MTA debug " + enable); }
    public static void SetCustomUserId(string userId) { Debug.Log("MTA user " + userId); }
    public static void SetInstallChannel(string channel) { Debug.Log("MTA channel " + channel); }
    public static void StartStatServiceWithAppKey(string appKey) { Debug.Log("MTA started " + appKey); }
}
