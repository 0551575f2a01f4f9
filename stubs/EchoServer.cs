// Stand-in for the game's server: a TCP server on loopback that answers each line it reads with that same line.
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public class EchoServer {
    private TcpListener listener;

    // Port 0 takes a free port; Port tells which.
    public EchoServer(int port) {
        this.listener = new TcpListener(IPAddress.Loopback, port);
        this.listener.Start();
        new Thread(this.Serve) { IsBackground = true }.Start();
    }

    public int Port {
        get {
            return ((IPEndPoint)this.listener.LocalEndpoint).Port;
        }
    }

    // One client at a time, until it closes.
    private void Serve() {
        while (true) {
            using (TcpClient client = this.listener.AcceptTcpClient()) {
                StreamReader reader = new StreamReader(client.GetStream());
                StreamWriter writer = new StreamWriter(client.GetStream());
                string line;
                while ((line = reader.ReadLine()) != null) {
                    writer.Write(line + "\n");
                    writer.Flush();
                }
            }
        }
    }
}
