/*
 * Checks the Caldavik ad calls end to end through CaldavikManager, with the platform set to
 * Android. Static setup creates one Loom and subscribes Record to all five Caldavik events. Record
 * stamps each event with the managed thread it ran on, and Reached only matches entries stamped
 * with the calling thread's ID, so an event recorded on another thread does not count. WaitFor
 * pumps the Loom until the event is reached or 200 frames of at least 10 ms, about 2 seconds, have
 * passed. Events pile up in one static queue across tests, which is why each test uses its own
 * zone name.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class CaldavikTests
{
    // Each event as it reached its subscriber, with the thread it ran on.
    static readonly ConcurrentQueue<string> events = new ConcurrentQueue<string>();
    static readonly Loom loom = new GameObject("Loom").AddComponent<Loom>();

    static CaldavikTests()
    {
        Caldavik.OnAdPlayableEvent += (zoneID, isPlayable, msg) => Record("playable", zoneID, isPlayable, msg);
        Caldavik.OnPlayFinishEvent += zoneID => Record("finish", zoneID);
        Caldavik.OnPlayFailEvent += (zoneID, msg) => Record("fail", zoneID, msg);
        Caldavik.OnDownloadActionEvent += zoneID => Record("download", zoneID);
        Caldavik.OnVideoDetailCloseEvent += zoneID => Record("detailClose", zoneID);
    }

    public CaldavikTests()
    {
        // The native plugin is looked up on first use, so that use is on Android.
        Application.platform = RuntimePlatform.Android;
        // xUnit constructs the class once per test, so Init runs before every test.
        Caldavik.Init("key", "channel", true);
    }

    static void Record(params object[] e)
    {
        events.Enqueue(string.Join(" ", e) + " @" + Environment.CurrentManagedThreadId);
    }

    static bool Reached(string e)
    {
        return events.Contains(e + " @" + Environment.CurrentManagedThreadId);
    }

    static void WaitFor(string e)
    {
        for (int frame = 0; frame < 200 && !Reached(e); frame++)
        {
            loom.Update();
            Thread.Sleep(10);
        }
        Assert.True(Reached(e), e);
    }

    [Fact]
    public void InitCreatesTheManagerAndCallsReachThePlugin()
    {
        // Console.Out is swapped to capture the plugin's Debug.Log lines, which the UnityEngine
        // stub writes to Console, and it is restored before the asserts run.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        Caldavik.Init("key", "channel", true);
        Caldavik.SetDebugModel(true);
        Caldavik.OnPause();
        Caldavik.OnResume();
        Console.SetOut(console);
        Assert.NotNull(GameObject.Find("CaldavikManager"));
        foreach (string call in new[] { "init key channel True", "setDebugModel True", "onPause", "onResume" })
        {
            Assert.Contains(call, log.ToString());
        }
    }

    [Fact]
    public void LoadedAdBecomesPlayableOnTheMainThread()
    {
        // The plugin's loaded zones last for the whole run, so this only holds while no other test
        // loads this zone.
        Assert.False(Caldavik.isVideoAvailable(Caldavik.ZONE_ID_VIDEO));
        Caldavik.LoadAd(Caldavik.ZONE_ID_VIDEO);
        // Record joins its arguments with spaces, so zone, isPlayable and msg give "playable video
        // True loaded".
        WaitFor("playable video True loaded");
        Assert.True(Caldavik.isVideoAvailable(Caldavik.ZONE_ID_VIDEO));
    }

    [Fact]
    public void PlayAdFinishesWhenLoadedAndFailsWhenNot()
    {
        Caldavik.LoadAd("playZone");
        Caldavik.PlayAd("playZone");
        WaitFor("finish playZone");
        // Playing removed the zone from the loaded ones, so this second PlayAd takes the fail
        // path.
        Caldavik.PlayAd("playZone");
        WaitFor("fail playZone no ad loaded");
    }

    [Fact]
    public void UserActionsReachSubscribersOnlyInLoomUpdate()
    {
        GameObject manager = GameObject.Find("CaldavikManager");
        manager.SendMessage("onDownloadAction", "userZone");
        manager.SendMessage("onVideoDetailClose", "userZone");
        // SendMessage runs the handler on this thread at once, so this False shows the event was
        // queued rather than raised directly.
        Assert.False(Reached("download userZone"));
        loom.Update();
        // A single loom.Update runs everything queued so far, so both events arrive.
        Assert.True(Reached("download userZone"));
        Assert.True(Reached("detailClose userZone"));
    }

    [Fact]
    public void OffAndroidNothingReachesThePlugin()
    {
        // Switching back to Android before the second check shows that the zone was never loaded,
        // not merely that the off-Android query returns false.
        Application.platform = RuntimePlatform.LinuxEditor;
        Caldavik.LoadAd("offZone");
        Assert.False(Caldavik.isVideoAvailable("offZone"));
        Application.platform = RuntimePlatform.Android;
        Assert.False(Caldavik.isVideoAvailable("offZone"));
    }
}
