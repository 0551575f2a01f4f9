// Stand-in for the native Android ad plugin: it shows no ads, keeps what is loaded and sends CaldavikManager the native messages.
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace com.caldavik.plugins
{
    public class CaldavikPlugin
    {
        private static readonly CaldavikPlugin plugin = new CaldavikPlugin();
        private readonly HashSet<string> loaded = new HashSet<string>();

        public static CaldavikPlugin instance()
        {
            return plugin;
        }

        public void init(string developKey, string channel, bool isLandscape)
        {
            Debug.Log("[CaldavikPlugin] init " + developKey + " " + channel + " " + isLandscape);
        }

        public void setDebugModel(bool isDebug)
        {
            Debug.Log("[CaldavikPlugin] setDebugModel " + isDebug);
        }

        public void onPause()
        {
            Debug.Log("[CaldavikPlugin] onPause");
        }

        public void onResume()
        {
            Debug.Log("[CaldavikPlugin] onResume");
        }

        // Like the native side, reports from a thread of its own, not from Unity's main thread.
        public void loadAd(string placementID)
        {
            loaded.Add(placementID);
            new Thread(() => Send("onAdPlayable", placementID + "|true|loaded")).Start();
        }

        public bool isVideoAvailable(string placementID)
        {
            return loaded.Contains(placementID);
        }

        public void playAd(string placementID)
        {
            if (loaded.Remove(placementID))
            {
                Send("onPlayFinish", placementID);
            }
            else
            {
                Send("onPlayFail", placementID + "|no ad loaded");
            }
        }

        private static void Send(string methodName, string message)
        {
            GameObject.Find("CaldavikManager").SendMessage(methodName, message);
        }
    }
}
