/*
 * Performs one newline-delimited request/response exchange over a new TCP connection per call.
 * Call connects within 15 seconds, writes the request body (zipped if the request asks) plus a
 * newline, then reads one reply line, unzipping it if required, into a NetResponse carrying the
 * request's code. In develop mode each stage is logged. The elapsed time is stored on the
 * response.
 */
using System;
using System.IO;
using System.Net.Sockets;
using Executors;

public class NetCallable : ICallable<NetResponse> {
    /// <summary>
    /// Terminates the outgoing message; the reply is read with ReadLine, which likewise stops at a
    /// line break.
    /// </summary>
    private const string END_SYMBOL = "\n";
    private NetRequest request;
    private TcpClient client;
    /// <summary>
    /// Milliseconds, applied to socket and stream reads and writes; it is read only inside Call, so
    /// set TimeOut before calling.
    /// </summary>
    private int timeOut = 30000;

    public NetCallable(NetRequest request) {
        this.request = request;
    }

    public NetResponse Call() {
        TimeSpan oldTime = new TimeSpan(DateTime.Now.Ticks);
        if (request.IsDevelop()) {
            BJDebug.Log("[NetCallable] Connect " + this.request.IP + ":" + this.request.Port + " Code:" + this.request.GetCodeCMD() + " IsAsync:" + this.request.IsAsync);
        }
        // Disposed when Call ends, also when it throws.
        using TcpClient owned = this.client = new TcpClient();
        this.client.SendTimeout = this.timeOut;
        this.client.ReceiveTimeout = this.timeOut;
        this.client.NoDelay = false;

        var result = this.client.BeginConnect(this.request.IP, this.request.Port, null, null);
        var waitHandle = result.AsyncWaitHandle;
        try {
            // The connect wait is bounded separately from timeOut; on expiry the client is closed
            // and TimeoutException propagates.
            if (!waitHandle.WaitOne(TimeSpan.FromSeconds(15), false)) {
                this.client.Close();
                throw new TimeoutException();
            }

            // EndConnect rethrows any connect failure, such as a refused connection.
            this.client.EndConnect(result);
        }
        finally {
            waitHandle.Close();
        }
        NetworkStream stream = this.client.GetStream();
        stream.WriteTimeout = this.timeOut;
        stream.ReadTimeout = this.timeOut;
        String toServerZip;
        if (this.request.IsRequestZip()) {
            toServerZip = ZipUtility.Zip(this.request.Body);
        }else {
            toServerZip = this.request.Body;
        }
        Byte[] bytes = System.Text.Encoding.UTF8.GetBytes(toServerZip + END_SYMBOL);
        stream.Write(bytes, 0, bytes.Length);
        stream.Flush();

        if (this.request.IsDevelop()) {
            BJDebug.Log("[NetCallable] Send Code:" + this.request.GetCodeCMD() + " IsAsync:" + this.request.IsAsync + " Body:" + this.request.Body);
        }

        NetResponse response = new NetResponse();
        StreamReader streamReader = new StreamReader(stream);

        // Only the first line is read. ReadLine returns null if the connection ends before any
        // data arrives.
        String zipBody = streamReader.ReadLine();
        if (this.request.IsResponseZip()) {
            response.Body = ZipUtility.UnZip(zipBody);
        }else {
            response.Body = zipBody;
        }
        response.Code = this.request.Code;

        if (this.request.IsDevelop()) {
            // A null body makes this comparison false, so the second branch logs it.
            if (response.Body?.Length > 10000) {
                BJDebug.Log("[NetCallable] Recv Code:" + this.request.GetCodeCMD() + " IsAsync:" + this.request.IsAsync + " Body:Response Body is large than 10000B");
            }else {
                BJDebug.Log("[NetCallable] Recv Code:" + this.request.GetCodeCMD() + " IsAsync:" + this.request.IsAsync + " Body:" + response.Body);
            }

        }

        // Close errors are logged rather than thrown, so a received response is still returned.
        try {
            streamReader.Close();
            stream.Close();
            this.client.Close();
        } catch (Exception e) {
            BJDebug.Log("[NetCallable] Close net client: " + e.ToString());
        }

        TimeSpan newTime = new TimeSpan(DateTime.Now.Ticks);
        TimeSpan spanTime = newTime.Subtract(oldTime).Duration();
        // Truncates to whole milliseconds, e.g. 1234.7 becomes 1234; Duration keeps it
        // non-negative if the clock steps backward.
        response.SpanTime = (Int32)spanTime.TotalMilliseconds;
        if (this.request.IsDevelop()) {
            BJDebug.Log("[NetCallable] " + this.request.GetCodeCMD() + " Span Time : " + response.SpanTime + "ms");
        }

        return response;
    }

    public Int32 TimeOut {
        get {
            return this.timeOut;
        }
        set {
            this.timeOut = value;
        }
    }
}
