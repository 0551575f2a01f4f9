/*
 * Runs the ad and network code end to end without a device: it marks the platform as Android,
 * creates the Loom and ManagedExecutor components, subscribes a printer to each of the five
 * Caldavik events, then drives ad calls, simulated taps and two TCP requests. Every subscriber and
 * handler callback goes through Print, which bumps the shared seen counter. Frames pumps
 * loom.Update and executor.Update on this thread until seen reaches a target, so work queued for
 * the main thread gets its turn. The targets add up across the run: 2 after loading, 6 after
 * playing and tapping, 8 after the requests.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Businesses;
using Executors;

// Does Unity's part (the platform, a scene's GameObjects, each frame's Update) and a game script's part.
public class Program
{
    static Loom loom;
    static ManagedExecutor executor;
    static int seen;

    static void Print(params object[] parts)
    {
        Console.WriteLine(string.Join(" ", parts));
        seen++;
    }

    // Runs frames until that many events and callbacks have been printed.
    static void Frames(int count)
    {
        // At most 500 frames of at least 20 ms each, about 10 seconds, after which it returns
        // without error even if the count was not reached.
        for (int frame = 0; frame < 500 && seen < count; frame++)
        {
            loom.Update();
            executor.Update();
            Thread.Sleep(20);
        }
    }

    public static void Main()
    {
        // Set before the first Caldavik call, since the tests show that calls made off Android do
        // not reach the plugin.
        Application.platform = RuntimePlatform.Android;
        loom = new GameObject("Loom").AddComponent<Loom>();
        executor = new GameObject("ManagedExecutor").AddComponent<ManagedExecutor>();

        Caldavik.OnAdPlayableEvent += (zoneID, isPlayable, msg) => Print("OnAdPlayableEvent", zoneID, isPlayable, msg);
        Caldavik.OnPlayFinishEvent += zoneID => Print("OnPlayFinishEvent", zoneID);
        Caldavik.OnPlayFailEvent += (zoneID, msg) => Print("OnPlayFailEvent", zoneID, msg);
        Caldavik.OnDownloadActionEvent += zoneID => Print("OnDownloadActionEvent", zoneID);
        Caldavik.OnVideoDetailCloseEvent += zoneID => Print("OnVideoDetailCloseEvent", zoneID);
        Caldavik.Init("develop-key", "channel", true);
        Caldavik.SetDebugModel(true);
        Caldavik.OnPause();
        Caldavik.OnResume();
        Console.WriteLine("isVideoAvailable " + Caldavik.isVideoAvailable(Caldavik.ZONE_ID_VIDEO));
        Caldavik.LoadAd(Caldavik.ZONE_ID_VIDEO);
        Caldavik.LoadAd(Caldavik.ZONE_ID_REWARDED_VIDEO);
        Frames(2);
        Console.WriteLine("isVideoAvailable " + Caldavik.isVideoAvailable(Caldavik.ZONE_ID_VIDEO));
        Caldavik.PlayAd(Caldavik.ZONE_ID_VIDEO);
        // A zone that was never loaded, to produce the fail event.
        Caldavik.PlayAd("neverLoaded");
        // The user's taps in the ad, sent as the native side would.
        GameObject manager = GameObject.Find("CaldavikManager");
        manager.SendMessage("onDownloadAction", Caldavik.ZONE_ID_REWARDED_VIDEO);
        manager.SendMessage("onVideoDetailClose", Caldavik.ZONE_ID_REWARDED_VIDEO);
        Frames(6);

        NetCallableHandler handler = new NetCallableHandler(
            response => Print("SuccessCallback Code:", response.Code, "Body:", response.Body, "SpanTime:", response.SpanTime),
            () => Print("FailCallback"),
            () => Print("FinalCallback"));
        EchoServer server = new EchoServer(0);
        executor.Submit(new NetCallable(new NetRequest { IP = "127.0.0.1", Port = server.Port, Code = 1001, Body = "hello server", Develop = true, RequestZip = true, ResponseZip = true }), handler);
        // Binding port 0 and then stopping the listener leaves a free port with nothing listening,
        // so the second request cannot connect.
        TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        int closedPort = ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();
        executor.Submit(new NetCallable(new NetRequest { IP = "127.0.0.1", Port = closedPort, Code = 1002, Body = "hello" }), handler);
        Frames(8);
    }
}
