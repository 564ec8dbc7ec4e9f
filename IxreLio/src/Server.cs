namespace IxreLio;


using Commands;
using System;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// One server or network of servers.
/// </summary>
public class Server
{
    #region Data

    private ServerData[] m_servers = new ServerData[(int)Servers.END];

    #endregion

    #region Constructors

    /// <summary>
    /// The DORMELIA_SERVER environment variable, when set, points every server at that host
    /// (ports unchanged), e.g. 127.0.0.1 for a server on this machine.
    /// </summary>
    public Server()
    {
        string host = Environment.GetEnvironmentVariable("DORMELIA_SERVER");
        m_servers[(int)Servers.Moscow] = new ServerData(host ?? "203.0.113.10", 32556);
        m_servers[(int)Servers.Amsterdam] = new ServerData(host ?? "203.0.113.11", 28232);
        m_servers[(int)Servers.LA] = new ServerData(host ?? "203.0.113.12", 28232);
        m_servers[(int)Servers.Kemerovo] = new ServerData(host ?? "203.0.113.13", 28232);
    }

    #endregion

    #region Report data

    public ServerData GetTheBest(bool acceptFiles)
    {
        ServerData best = m_servers[(int)Servers.Moscow];

        foreach (ServerData sd in m_servers)
        {
            if (sd.Disabled)
            {
                continue;
            }

            if (acceptFiles)
            {
                if (sd.AcceptFiles)
                {
                    if (!best.AcceptFiles)
                    {
                        best = sd;
                    }
                    else if (sd.Distance < best.Distance || best.Disabled)
                    {
                        best = sd;
                    }
                }
            }
            else if (sd.Distance < best.Distance || best.Disabled)
            {
                best = sd;
            }
        }

        return best;
    }

    #endregion

    #region Ping cycle

    public void Ping()
    {
        foreach (ServerData sd in m_servers)
        {
            sd.Ping();
        }
    }

    public void Check(string user, string device, Random junkGenerator)
    {
        foreach (ServerData sd in m_servers)
        {
            sd.Ping();
            if (!sd.Disabled)
            {
                sd.Check(user, device, junkGenerator);
            }
        }
    }

    public bool HasDisabled()
    {
        foreach (ServerData sd in m_servers)
        {
            if (sd.Disabled)
            {
                return true;
            }
        }
        return false;
    }

    #endregion

    #region Private sections

    public class ServerData
    {
        public string Server { get; private set; }
        public int Port { get; private set; }
        public bool AcceptFiles { get; private set; }
        public long Distance { get; private set; }
        public int Timeout { get; private set; }
        public bool Disabled => Distance == _disabled_val;

        private const long _disabled_val = -1;
        private const int _timeout_val = 5000;

        public ServerData(string server, int port)
        {
            Server = server;
            Port = port;
            Timeout = _timeout_val;
            Disable();
        }

        private void Disable()
        {
            AcceptFiles = false;
            Distance = _disabled_val;
        }

        public Socket Connect()
        {
            // Create a TCP/IP socket.  
            Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            IAsyncResult result = s.BeginConnect(Server, Port, null, null);
            result.AsyncWaitHandle.WaitOne(Timeout, true);
            if (s.Connected)
            {
                s.EndConnect(result);
                s.ReceiveTimeout = Timeout;
                s.SendTimeout = Timeout;
            }
            else
            {
                s.Close();
                Disable();
            }
            
            return s;
        }

        public void Check(string user, string device, Random junkGenerator)
        {
            // Create a TCP/IP socket.  
            Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            try
            {
                IAsyncResult result = s.BeginConnect(Server, Port, null, null);
                result.AsyncWaitHandle.WaitOne(Timeout, true);
                if (s.Connected)
                {
                    s.EndConnect(result);
                }
                else
                {
                    s.Close();
                    throw new Exception();
                }

                s.ReceiveTimeout = Timeout;
                s.SendTimeout = Timeout;

                AcceptFilesCmd cmd = new AcceptFilesCmd(user, device, s, junkGenerator);
                cmd.Send(true);

                AcceptFiles = (cmd.Get() == AcceptFilesResult.Yes);
            }
            catch (Exception)
            {
                Disable();
            }
            finally
            {
                try
                {
                    if (s.Connected)
                    {
                        s.Disconnect(false);
                    }

                }
                catch (Exception)
                {}
                s.Dispose();
            }
        }

        public void Ping()
        {
            try
            {
                using (System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping())
                {
                    var reply = ping.Send(Server);

                    if (reply.Status == System.Net.NetworkInformation.IPStatus.Success)
                    {
                        Distance = reply.RoundtripTime;
                    }
                    else
                    {
                        Disable();
                    }
                }
            }
            catch (System.Net.NetworkInformation.PingException)
            {
                Disable();
            }
        }
    }

    enum Servers
    {
        Moscow,
        Amsterdam,
        LA,
        Kemerovo,
        END
    }

    #endregion

}
