/*
 * Wraps a Java plugin object for Android builds. The static constructor fetches the plugin
 * singleton from the Java class's static instance method. Each public method checks the platform
 * and, on Android, calls the Java method of the same name with its arguments unchanged. Elsewhere
 * the methods do nothing, and isVideoAvailable returns false.
 */
using UnityEngine;

public class CaldavikAndroid
{
    /// <summary>
    /// Stays null when not running on Android. Each method's platform check keeps it from being
    /// used there.
    /// </summary>
    private static AndroidJavaObject _plugin;

    static CaldavikAndroid()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }

        // The using block disposes only the class handle, while the instance it returned stays
        // held in _plugin.
        using (AndroidJavaClass pluginClass = new AndroidJavaClass("com.caldavik.plugins.CaldavikPlugin"))
        {
            _plugin = pluginClass.CallStatic<AndroidJavaObject>("instance");
        }
    }

    public static void init(string developKey, string channel, bool isLandscape)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        _plugin.Call("init", developKey, channel, isLandscape);
    }


    public static void setDebugModel(bool isDebug)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        _plugin.Call("setDebugModel", isDebug);
    }

    public static void onPause()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        _plugin.Call("onPause");
    }

    public static void onResume()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        _plugin.Call("onResume");
    }

    public static bool isVideoAvailable(string placementID)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return false;
        }
        return _plugin.Call<bool>("isVideoAvailable", placementID);
    }

    public static void loadAd(string placementID)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        _plugin.Call("loadAd", placementID);
    }

    public static void playAd(string placementID)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        _plugin.Call("playAd", placementID);
    }

}
