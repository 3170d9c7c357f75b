/*
 * Writes Unity log messages marked with a styled STEAM prefix.
 */
using UnityEngine;
using Steamworks;

public static class SteamDebug {

    public static void Log(string msg) {
        Debug.Log("<color=brown><i><b>STEAM:</b></i> " + msg + "</color>");
    }
}
