/*
 * Runs startup networking for each NetworkStartMode: Cinema hides every active Button and both
 * built-in GUIs, then starts a server and broadcasts it, while Debug and Client listen for
 * broadcasts. Each broadcast received overwrites _mostRecent and sets secureTunnelEndpoint, which
 * makes CanClient true and lets JoinMostRecentBroadcast start a client at that address. Starting a
 * server loads HostOnlineScene, added to the current scenes in Cinema mode, and starting a client
 * loads ClientOnlineScene after a one-second delay.
 */
using Sirenix.OdinInspector;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplitSceneNetworkManager : NetworkManager
{
    public bool isHost = false;
    public string HostOfflineScene;
    public string HostOnlineScene;
    public string ClientOfflineScene;
    public string ClientOnlineScene;

    public NetworkStartMode Mode;
    /// <summary>
    /// Null until the first broadcast arrives; CanClient reports exactly this.
    /// </summary>
    ClientConnectData _mostRecent;

    [ShowIf("Mode", NetworkStartMode.Client)]
    public UnityEvent ServerFound;
    
    private IEnumerator coroutine;

    // Start is called before the first frame update
    void Start()
    {
        // A mode set on an ApplicationStartNetwork in any loaded scene overrides the Mode set on
        // this component.
        ApplicationStartNetwork startup = FindObjectOfType<ApplicationStartNetwork>();
        if(startup != null)
        {
            Mode = startup.mode;
        }
        switch (Mode)
        {
            case NetworkStartMode.Debug:
                StartSearch();
                break;
            case NetworkStartMode.Cinema:
                // FindObjectsOfType returns only active buttons; the NetworkManagerHUD and
                // NetworkDiscovery components read below must be on this object.
                Button[] buttons = FindObjectsOfType<Button>();

                foreach (Button button in buttons)
                {
                    button.gameObject.SetActive(false);
                }

                GetComponent<NetworkManagerHUD>().showGUI = false;
                GetComponent<NetworkDiscovery>().showGUI = false;
                
                StartAndBroadcast();
                break;
            case NetworkStartMode.Client:
                StartSearch();
                break;
        }
    }

    public void ConnectManual(Text text)
    {
        // IPAddress.Parse throws FormatException for text that is not an IP address; the port is
        // the manager's networkPort.
        IPEndPoint endpoint = new IPEndPoint(IPAddress.Parse(text.text), networkPort);
        this.secureTunnelEndpoint = endpoint;

        this.StartClient();
        GetComponent<SyvavikNetworkDiscovery>().StopBroadcast();
    }

    public bool CanClient()
    {
        return _mostRecent != null;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void StartAndBroadcastWithEndpoint()
    {
        networkPort = 4444;
    }

    public void StartAndBroadcast()
    {
        StartServer();
        SyvavikNetworkDiscovery discovery = GetComponent<SyvavikNetworkDiscovery>();
        // StopBroadcast runs before Initialize and StartAsServer, so a discovery session that is
        // already running is ended first.
        discovery.StopBroadcast();
        discovery.Initialize();
        discovery.StartAsServer();
    }

    public void StartSearch()
    {
        SyvavikNetworkDiscovery discovery = GetComponent<SyvavikNetworkDiscovery>();
        discovery.Initialize();
        discovery.StartAsClient();
        // Each call adds another handler; after two calls, every broadcast is handled twice.
        discovery.ReceivedBroadcast += (from, data) =>
        {
            if (logLevel <= LogFilter.FilterLevel.Developer)
                Debug.LogError("Recieved a broadcast");
            // Index 3 is taken as the IP: a sender string shaped like ::ffff:a.b.c.d splits into
            // empty, empty, ffff and a.b.c.d, and fewer than four parts throws
            // IndexOutOfRangeException.
            var splits = from.Split(':');
            foreach(string split in splits)
            {
                Debug.Log("split " + split);
            }
            var endpoint = new IPEndPoint(IPAddress.Parse(splits[3]), this.networkPort);
            this.secureTunnelEndpoint = endpoint;

            _mostRecent = new ClientConnectData();
            _mostRecent.endPoint = endpoint;

            // ServerFound fires on every broadcast, not only the first.
            ServerFound.Invoke();
        };
    }

    public void JoinMostRecentBroadcast()
    {
        // Requires CanClient to be true; with no broadcast yet, _mostRecent is null and this
        // throws.
        this.secureTunnelEndpoint = _mostRecent.endPoint;
        this.StartClient();
        GetComponent<SyvavikNetworkDiscovery>().StopBroadcast();
    }

    public override void OnServerSceneChanged(string SceneName)
    {
        base.OnServerSceneChanged(SceneName);
        // The base manager uses networkSceneName to tell connecting clients which scene to load;
        // clearing it leaves clients to load ClientOnlineScene themselves through
        // LoadSceneCoroutine.
        networkSceneName = "";
    }

    public override void OnClientConnect(NetworkConnection conn)
    {
        Debug.Log("I'm A client and I connected!");
        base.OnClientConnect(conn);
    }

    public override void OnServerConnect(NetworkConnection conn)
    {
        Debug.Log("I'm a server and a client just connected!");
        base.OnServerConnect(conn);
    }

    public override void OnStartServer()
    {
        Debug.Log("Server Created");
        base.OnStartServer();
        if (HostOnlineScene != "")
        {
            // Cinema keeps the current scenes and adds HostOnlineScene; other modes replace them.
            // An empty name loads nothing.
            SceneManager.LoadScene(HostOnlineScene, Mode == NetworkStartMode.Cinema ? LoadSceneMode.Additive : LoadSceneMode.Single);
        }
    }

    public override void OnStartClient(NetworkClient client)
    {
        Debug.Log("START CLIENT");
        base.OnStartClient(client);
        coroutine = LoadSceneCoroutine();
        StartCoroutine(coroutine);
    }

    public IEnumerator LoadSceneCoroutine()
    {
        // Waits one second of scaled time before replacing all loaded scenes with
        // ClientOnlineScene; an empty name loads nothing.
        yield return new WaitForSeconds(1.0f);
        
        if (ClientOnlineScene != "")
        {
            SceneManager.LoadScene(ClientOnlineScene);
        }
    }
}
