// Stand-in for Unity's old networking API, UNET (UnityEngine.Networking). This machine has no LAN:
// discovery sends its broadcast to the loopback address, and the manager's server listens on
// loopback. All of it runs on the frame loop's thread, through coroutines that poll the sockets.
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class NetworkDiscovery : MonoBehaviour
    {
        public int broadcastPort = 47777;
        public string broadcastData = "HELLO";
        public int broadcastInterval = 1000;
        public bool showGUI = true;
        Socket sender;
        Socket listener;

        /// <summary>
        /// This does nothing and returns void. In UNET, Initialize, StartAsServer and StartAsClient
        /// each return a bool telling whether the socket was set up.
        /// </summary>
        public void Initialize()
        {
        }

        public void StartAsServer()
        {
            sender = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            StartCoroutine(Broadcast(sender));
        }

        IEnumerator Broadcast(Socket socket)
        {
            while (sender == socket)
            {
                socket.SendTo(Encoding.UTF8.GetBytes(broadcastData), new IPEndPoint(IPAddress.Loopback, broadcastPort));
                yield return new WaitForSeconds(broadcastInterval / 1000f);
            }
        }

        public void StartAsClient()
        {
            listener = new Socket(AddressFamily.InterNetworkV6, SocketType.Dgram, ProtocolType.Udp) { DualMode = true, Blocking = false };
            listener.Bind(new IPEndPoint(IPAddress.IPv6Any, broadcastPort));
            StartCoroutine(Listen(listener));
        }

        IEnumerator Listen(Socket socket)
        {
            var buffer = new byte[1024];
            while (listener == socket)
            {
                while (listener == socket && socket.Available > 0)
                {
                    EndPoint from = new IPEndPoint(IPAddress.IPv6Any, 0);
                    int length = socket.ReceiveFrom(buffer, ref from);
                    OnReceivedBroadcast(((IPEndPoint)from).Address.ToString(), Encoding.UTF8.GetString(buffer, 0, length));
                }
                yield return null;
            }
        }

        public void StopBroadcast()
        {
            sender?.Dispose();
            listener?.Dispose();
            sender = null;
            listener = null;
        }

        public virtual void OnReceivedBroadcast(string fromAddress, string data)
        {
        }
    }

    public class NetworkManager : MonoBehaviour
    {
        public int networkPort = 7777;
        public EndPoint secureTunnelEndpoint;
        public LogFilter.FilterLevel logLevel = LogFilter.FilterLevel.Info;
        public static string networkSceneName = "";

        public void StartServer()
        {
            var server = new TcpListener(IPAddress.Loopback, networkPort);
            server.Start();
            OnStartServer();
            StartCoroutine(Accept(server));
        }

        IEnumerator Accept(TcpListener server)
        {
            while (true)
            {
                while (server.Pending())
                {
                    server.AcceptSocket();
                    OnServerConnect(new NetworkConnection());
                }
                yield return null;
            }
        }

        public NetworkClient StartClient()
        {
            var client = new NetworkClient();
            OnStartClient(client);
            // This always connects to secureTunnelEndpoint. UNET's manager uses networkAddress and
            // networkPort when no tunnel endpoint is set.
            StartCoroutine(Connect(client.socket, secureTunnelEndpoint));
            return client;
        }

        IEnumerator Connect(Socket socket, EndPoint endPoint)
        {
            Task connecting = socket.ConnectAsync(endPoint);
            while (!connecting.IsCompleted)
            {
                yield return null;
            }
            if (connecting.IsFaulted)
            {
                Debug.LogError("Could not connect to " + endPoint + ": " + connecting.Exception.InnerException.Message);
            }
            else
            {
                OnClientConnect(new NetworkConnection());
            }
        }

        public virtual void OnStartServer()
        {
        }

        public virtual void OnServerConnect(NetworkConnection conn)
        {
        }

        public virtual void OnStartClient(NetworkClient client)
        {
        }

        public virtual void OnClientConnect(NetworkConnection conn)
        {
        }

        public virtual void OnServerSceneChanged(string sceneName)
        {
        }
    }

    public class NetworkManagerHUD : MonoBehaviour
    {
        public bool showGUI = true;
    }

    public class NetworkConnection
    {
    }

    public class NetworkClient
    {
        internal readonly Socket socket = new Socket(SocketType.Stream, ProtocolType.Tcp);
    }

    public class NetworkWriter
    {
    }

    public class NetworkReader
    {
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public virtual bool OnSerialize(NetworkWriter writer, bool initialState)
        {
            return false;
        }

        public virtual void OnDeserialize(NetworkReader reader, bool initialState)
        {
        }
    }

    public static class LogFilter
    {
        // More detail is a lower level; Developer is the most detailed.
        public enum FilterLevel
        {
            Developer = 0,
            Info = 2
        }
    }
}

namespace UnityEngine.Networking.Types
{
    public enum NetworkID : ulong
    {
        Invalid = ulong.MaxValue
    }
}
