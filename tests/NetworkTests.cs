/*
 * Exercises NetCallable and ManagedExecutor against one EchoServer on a free loopback port, which
 * all the tests share. Each test instance gets its own executor component. Frames pumps that
 * executor's Update on the test thread until a condition holds or about 2 seconds pass.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Businesses;
using Executors;
using UnityEngine;
using Xunit;

public class NetworkTests
{
    static readonly EchoServer server = new EchoServer(0);
    readonly ManagedExecutor executor = new GameObject("ManagedExecutor").AddComponent<ManagedExecutor>();

    static NetRequest Echo(bool zip)
    {
        return new NetRequest { IP = "127.0.0.1", Port = server.Port, Code = 42, Body = "hello", RequestZip = zip, ResponseZip = zip };
    }

    void Frames(Func<bool> done)
    {
        for (int frame = 0; frame < 200 && !done(); frame++)
        {
            executor.Update();
            Thread.Sleep(10);
        }
    }

    [Fact]
    public void CallSendsTheBodyZippedWhenAsked()
    {
        NetRequest request = Echo(true);
        request.ResponseZip = false;
        request.Develop = true;
        // Call runs on the test thread with no executor; ResponseZip is off, so the body stays as
        // the server sent it back.
        NetResponse response = new NetCallable(request).Call();
        // The server echoes the line as it went over the wire.
        Assert.Equal("hello", ZipUtility.UnZip(response.Body));
        Assert.Equal(42, response.Code);
    }

    [Fact]
    public void SuccessReachesTheHandlerUnzippedOnTheUpdateThread()
    {
        NetResponse got = null;
        int thread = 0;
        // With both zip flags on, the expected body is plain "hello"; the callback records its
        // thread so it can be compared with the thread that pumped Update.
        executor.Submit(new NetCallable(Echo(true)), new NetCallableHandler(response => { got = response; thread = Environment.CurrentManagedThreadId; }, null, null));
        Frames(() => got != null);
        Assert.Equal("hello", got.Body);
        Assert.Equal(Environment.CurrentManagedThreadId, thread);
    }

    [Fact]
    public void ServerNotThereReachesFailCallbackAndThrowingSuccessCallbackReachesFinalCallback()
    {
        // Binding port 0 and stopping at once gives a port with nothing listening, so the first
        // call cannot connect.
        TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        NetRequest request = Echo(false);
        request.Port = ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();
        bool failed = false;
        bool final = false;
        executor.Submit(new NetCallable(request), new NetCallableHandler(null, () => failed = true, null));
        // This call reaches the server, but its success callback throws, and the test expects
        // FinalCallback to run anyway.
        executor.Submit(new NetCallable(Echo(false)), new NetCallableHandler(response => throw new InvalidOperationException(), null, () => final = true));
        Frames(() => failed && final);
        Assert.True(failed);
        Assert.True(final);
    }

    [Fact]
    public void PendingCallIsCancelledOnDestroy()
    {
        bool failed = false;
        executor.Submit(new NetCallable(Echo(false)), new NetCallableHandler(null, () => failed = true, null));
        // No Update has run yet, so the task is still pending whether or not its thread has
        // finished, and OnDestroy cancels it.
        executor.OnDestroy();
        Assert.True(failed);
    }
}
