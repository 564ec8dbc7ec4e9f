using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Commands;

namespace Commands.Tests;

/// <summary>
/// One command per connection, as the launcher and the server use it: the server half reads the
/// command byte, then runs its handler on the accepted socket.
/// </summary>
static class Loopback
{
    public static readonly Random Junk = new Random(7);

    public static void Run(Action<Command, Socket> server, Action<Socket> client)
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Exception error = null;
        var thread = new Thread(() =>
        {
            try
            {
                using Socket s = listener.AcceptSocket();
                server(SocketUtils.GetCommand(s), s);
            }
            catch (Exception ex) { error = ex; }
        });
        thread.Start();
        using (var c = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
        {
            c.Connect((IPEndPoint)listener.LocalEndpoint);
            client(c);
        }
        thread.Join();
        listener.Stop();
        if (error != null)
            throw new Exception("server half failed", error);
    }
}
