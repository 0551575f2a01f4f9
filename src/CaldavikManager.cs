/*
 * Turns native messages, delivered by method name to one GameObject, into static C# events,
 * raising each only when it has a subscriber. The static constructor creates that GameObject,
 * named CaldavikManager, the first time the class is used. Calling the empty noop is therefore
 * enough to make the GameObject exist before messages arrive.
 */
using System;
using UnityEngine;

public class CaldavikManager : MonoBehaviour
{
    public static event Action<string, bool, string> OnAdPlayableEvent;
    public static event Action<string> OnPlayFinishEvent;
    public static event Action<string, string> OnPlayFailEvent;
    public static event Action<string> OnDownloadActionEvent;
    public static event Action<string> OnVideoDetailCloseEvent;

    // The native side sends its messages to the GameObject of this name.
    static CaldavikManager()
    {
        GameObject manager = new GameObject("CaldavikManager");
        manager.AddComponent<CaldavikManager>();
        // Keeps the receiver through scene loads, so later native messages still find it.
        DontDestroyOnLoad(manager);
    }

    public static void noop()
    {
    }

    // A native message is one string: "zoneID|isPlayable|msg", "zoneID|msg" or "zoneID".
    private void onAdPlayable(string message)
    {
        // The limit of 3 keeps any '|' inside msg: "video|true|a|b" gives video, true and "a|b";
        // bool.Parse accepts true or false in any case and throws on other text.
        string[] parts = message.Split('|', 3);
        if (OnAdPlayableEvent != null)
        {
            OnAdPlayableEvent(parts[0], bool.Parse(parts[1]), parts[2]);
        }
    }

    private void onPlayFinish(string zoneID)
    {
        if (OnPlayFinishEvent != null)
        {
            OnPlayFinishEvent(zoneID);
        }
    }

    private void onPlayFail(string message)
    {
        // With a limit of 2, "playZone|no ad loaded" gives playZone and "no ad loaded".
        string[] parts = message.Split('|', 2);
        if (OnPlayFailEvent != null)
        {
            OnPlayFailEvent(parts[0], parts[1]);
        }
    }

    private void onDownloadAction(string zoneID)
    {
        if (OnDownloadActionEvent != null)
        {
            OnDownloadActionEvent(zoneID);
        }
    }

    private void onVideoDetailClose(string zoneID)
    {
        if (OnVideoDetailCloseEvent != null)
        {
            OnVideoDetailCloseEvent(zoneID);
        }
    }
}
