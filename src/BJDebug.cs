/*
 * Passes any message straight on to Debug.Log.
 */
using UnityEngine;

public class BJDebug {
    public static void Log(object message) {
        Debug.Log(message);
    }
}
