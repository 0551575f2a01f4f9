/*
 * Exposes a static ad API to Unity code. The public methods pass each request straight to
 * CaldavikAndroid. The static constructor subscribes to CaldavikManager's callbacks and re-raises
 * them through this class's own events. Each handler checks for subscribers, then hands the
 * invocation to Loom.QueueOnMainThread instead of raising the event in place. Init is the only
 * method that also touches CaldavikManager directly.
 */
using System;
using UnityEngine;

public class Caldavik
{
    public const string VERSION = "3.0";

    //视频广告
    public const string ZONE_ID_VIDEO = "video";
    //可选广告
    public const string ZONE_ID_REWARDED_VIDEO = "rewardedVideo";

    //视频播放状态变化
    public static event Action<string, bool, string> OnAdPlayableEvent;
    //视频播放完成
    public static event Action<string> OnPlayFinishEvent;
    //视频播放失败
    public static event Action<string, string> OnPlayFailEvent;
    //用户点击视频中下载按钮
    public static event Action<string> OnDownloadActionEvent;
    //用户in-app关闭视频详情页
    public static event Action<string> OnVideoDetailCloseEvent;

    /// <summary>
    /// Runs on first use of Caldavik, so the manager's events are forwarded before any call below
    /// reaches the native side.
    /// </summary>
    static Caldavik()
    {
        CaldavikManager.OnAdPlayableEvent += OnAdPlayable;
        CaldavikManager.OnPlayFinishEvent += OnPlayFinish;
        CaldavikManager.OnPlayFailEvent += OnPlayFail;
        CaldavikManager.OnDownloadActionEvent += OnDownloadAction;
        CaldavikManager.OnVideoDetailCloseEvent += OnVideoDetailClose;
    }

    /// <summary>
    /// The arguments reach the native init unchanged. Off Android the only work done is
    /// CaldavikManager.noop, because CaldavikAndroid.init returns at once.
    /// </summary>
    public static void Init(string developKey, string channel, bool isLandscape)
    {
        // Called first so that CaldavikManager's type initialisation runs before the native init
        // call.
        CaldavikManager.noop();
        CaldavikAndroid.init(developKey, channel, isLandscape);
    }

    public static void SetDebugModel(bool isDebug)
    {
        CaldavikAndroid.setDebugModel(isDebug);
    }

    public static void OnPause()
    {
        CaldavikAndroid.onPause();
    }

    public static void OnResume()
    {
        CaldavikAndroid.onResume();
    }

    /// <summary>
    /// Returns false on any platform other than Android, so outside a device build no ad ever
    /// reports as available.
    /// </summary>
    public static bool isVideoAvailable(string placementID)
    {
        return CaldavikAndroid.isVideoAvailable(placementID);
    }

    public static void LoadAd(string placementID)
    {
        CaldavikAndroid.loadAd(placementID);
    }

    public static void PlayAd(string placementID)
    {
        CaldavikAndroid.playAd(placementID);
    }

    /// <summary>
    /// The subscriber check runs when the manager raises the callback, so nothing is queued while
    /// no handler is attached. The zone ID, flag and message are captured by the lambda and
    /// delivered when the queue runs it.
    /// </summary>
    private static void OnAdPlayable(string zoneID, bool isPlayable, string msg)
    {
        if (OnAdPlayableEvent != null)
        {
            Loom.QueueOnMainThread(() => {
                OnAdPlayableEvent(zoneID, isPlayable, msg);           
            });
        }
    }

    private static void OnPlayFinish(string zoneID)
    {
        if (OnPlayFinishEvent != null)
        {
            Loom.QueueOnMainThread(() => {
            OnPlayFinishEvent(zoneID);
            });
        }
    }

    private static void OnPlayFail(string zoneID, string msg)
    {
        if (OnPlayFailEvent != null)
        {
            Loom.QueueOnMainThread(() => {
            OnPlayFailEvent(zoneID, msg);
            });
        }
    }

    /// <summary>
    /// Follows the same pattern as OnAdPlayable but forwards only the zone ID.
    /// </summary>
    private static void OnDownloadAction(string zoneID)
    {

        if (OnDownloadActionEvent != null)
        {
            Loom.QueueOnMainThread(() => {
                OnDownloadActionEvent(zoneID);
            });
        }
    }

    private static void OnVideoDetailClose(string zoneID)
    {
        if (OnVideoDetailCloseEvent != null)
        {
            Loom.QueueOnMainThread(() => {
            OnVideoDetailCloseEvent(zoneID);
            });
        }
    }
}
