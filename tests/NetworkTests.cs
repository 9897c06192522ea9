/*
 * Drives the lobby's split-scene network manager through host and client starts on loopback ports
 * that each test keeps to itself. The tests check the console log, the scenes that load and the
 * state of the join button. Console output goes into a StringWriter so a test can wait for the
 * server's line. RunUntil steps the engine with short sleeps so socket work can complete between
 * frames. StartHost brings up a second, Cinema-mode lobby in the same process beside the client
 * one.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Xunit;

public class NetworkTests : EngineTest
{
    const string ServerLog = "I'm a server and a client just connected!";
    readonly StringWriter log = new StringWriter();

    public NetworkTests()
    {
        // Each test instance swaps in its own writer, so a search of the log sees only output
        // written during that test.
        Console.SetOut(log);
    }

    // What LobbyScene holds, as the example builds it, on ports of this test's own.
    static SplitSceneNetworkManager Lobby(NetworkStartMode mode, int port, out Button joinButton)
    {
        var manager = global::Lobby.Build(out joinButton);
        manager.Mode = mode;
        manager.networkPort = port;
        // Discovery uses the port after the game port, so 47111 is paired with 47112 and the pairs
        // of different tests stay apart.
        manager.GetComponent<NetworkDiscovery>().broadcastPort = port + 1;
        return manager;
    }

    // The host's Cinema start hides every button it finds: in one process, the client's join button
    // is kept out of its sight until it has started.
    static void StartHost(int port, Button joinButton)
    {
        joinButton.gameObject.SetActive(false);
        Lobby(NetworkStartMode.Cinema, port, out _);
        Engine.RunFrame(0.01f);
        joinButton.gameObject.SetActive(true);
    }

    static void RunUntil(Func<bool> done)
    {
        // At most 200 frames of about 10 ms each, roughly two seconds, before the final assert
        // fails the test.
        for (int frame = 0; frame < 200 && !done(); frame++)
        {
            Thread.Sleep(10);
            Engine.RunFrame(0.01f);
        }
        Assert.True(done());
    }

    [Fact]
    public void CinemaHidesButtonsServesAndBroadcasts()
    {
        // Bound to the host's broadcast port (47101 + 1) before the host starts, so the first
        // datagram is not missed; the timeout keeps Receive from blocking the test forever.
        using var listener = new UdpClient(47102) { Client = { ReceiveTimeout = 5000 } };
        new GameObject("Start").AddComponent<ApplicationStartNetwork>().mode = NetworkStartMode.Cinema;
        // The lobby is built in Client mode, yet the test expects the Cinema start to hide its
        // button and GUIs and to load the host scene.
        var manager = Lobby(NetworkStartMode.Client, 47101, out Button joinButton);
        Engine.RunFrame(0.01f);

        Assert.False(joinButton.gameObject.activeSelf);
        Assert.False(manager.GetComponent<NetworkManagerHUD>().showGUI);
        Assert.False(manager.GetComponent<NetworkDiscovery>().showGUI);
        Assert.Contains("HostOnlineScene Additive", Loaded);
        IPEndPoint from = null;
        Assert.Equal("HELLO", Encoding.UTF8.GetString(listener.Receive(ref from)));
        // A plain TCP connect to the game port is enough for the server to log its connected line.
        using var client = new TcpClient("127.0.0.1", 47101);
        RunUntil(() => log.ToString().Contains(ServerLog));
    }

    [Fact]
    public void ClientFindsTheHostByItsBroadcast()
    {
        var client = Lobby(NetworkStartMode.Client, 47111, out Button joinButton);
        var label = joinButton.GetComponentInChildren<Text>();
        int found = 0;
        client.ServerFound.AddListener(() => found++);
        Engine.RunFrame(0.01f);
        Assert.False(client.CanClient());
        Assert.False(joinButton.interactable);
        Assert.Equal("Searching", label.text);

        StartHost(47111, joinButton);
        RunUntil(() => found > 0);
        Engine.RunFrame(0.01f);
        // The found endpoint is the host's loopback address with the game port, not the broadcast
        // port.
        Assert.Equal(new IPEndPoint(IPAddress.Loopback, 47111), client.secureTunnelEndpoint);
        Assert.True(joinButton.interactable);
        Assert.Equal("Join", label.text);
    }

    [Fact]
    public void JoinConnectsAndLoadsTheClientSceneASecondLater()
    {
        Lobby(NetworkStartMode.Client, 47121, out Button joinButton);
        Engine.RunFrame(0.01f);
        StartHost(47121, joinButton);
        RunUntil(() => joinButton.interactable);

        float clickedAt = UnityEngine.Time.time;
        joinButton.onClick.Invoke();
        RunUntil(() => log.ToString().Contains(ServerLog));
        // Moves time to 0.9 s after the click, just before the one-second delay ends; the next 0.2
        // s frame crosses it, e.g. a click at 2.0 steps to 2.9, then 3.1.
        Engine.RunFrame(clickedAt + 0.9f - UnityEngine.Time.time);
        Assert.DoesNotContain("ClientOnlineScene Single", Loaded);
        Engine.RunFrame(0.2f);
        Assert.Contains("ClientOnlineScene Single", Loaded);
    }

    [Fact]
    public void ConnectManualStartsTheClientOnlyForAnAddress()
    {
        var client = Lobby(NetworkStartMode.Client, 47131, out _);
        Lobby(NetworkStartMode.Cinema, 47131, out _);
        Engine.RunFrame(0.01f);
        var typed = new GameObject("Address").AddComponent<Text>();

        typed.text = "not an address";
        // The bad text throws before anything starts, so no START CLIENT line is logged.
        Assert.Throws<FormatException>(() => client.ConnectManual(typed));
        Assert.DoesNotContain("START CLIENT", log.ToString());

        typed.text = "127.0.0.1";
        client.ConnectManual(typed);
        RunUntil(() => log.ToString().Contains(ServerLog));
    }

    [Fact]
    public void OnServerSceneChangedClearsTheNetworkSceneName()
    {
        NetworkManager.networkSceneName = "HostOnlineScene";
        new GameObject("Network").AddComponent<SplitSceneNetworkManager>().OnServerSceneChanged("HostOnlineScene");
        // Called directly on a fresh manager, with no network running.
        Assert.Equal("", NetworkManager.networkSceneName);
    }
}
