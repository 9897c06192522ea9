// Does the engine's part at start-up: creates the start-up object with the mode given, builds what
// LobbyScene holds when it loads, and runs frames in real time.
// dotnet run --project example -- MODE [ADDRESS]   (MODE: Cinema, Client or Debug)
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

SplitSceneNetworkManager manager = null;
Button joinButton = null;
bool clientOnline = false;
SceneManager.sceneLoaded += (scene, mode) =>
{
    Console.WriteLine("Loaded " + scene.name + " (" + mode + ")");
    if (scene.name == "LobbyScene")
    {
        manager = Lobby.Build(out joinButton);
    }
    clientOnline |= scene.name == "ClientOnlineScene";
};
new GameObject("Start").AddComponent<ApplicationStartNetwork>().mode = Enum.Parse<NetworkStartMode>(args[0]);

var clock = Stopwatch.StartNew();
for (int frame = 0; !clientOnline; frame++)
{
    Thread.Sleep(20);
    Engine.RunFrame((float)clock.Elapsed.TotalSeconds - UnityEngine.Time.time);
    if (frame == 1 && args.Length > 1)
    {
        // A connect button hands the typed address to the manager.
        var typed = new GameObject("Address", typeof(Text)).GetComponent<Text>();
        typed.text = args[1];
        manager.ConnectManual(typed);
    }
    else if (joinButton != null && joinButton.gameObject.activeSelf && joinButton.interactable)
    {
        // The player clicks the join button as soon as it can be pressed.
        joinButton.onClick.Invoke();
        joinButton = null;
    }
}

/// <summary>
/// What LobbyScene holds: the network manager with its HUD and discovery, and a join button.
/// </summary>
public static class Lobby
{
    public static SplitSceneNetworkManager Build(out Button joinButton)
    {
        var network = new GameObject("NetworkManager");
        var manager = network.AddComponent<SplitSceneNetworkManager>();
        manager.HostOnlineScene = "HostOnlineScene";
        manager.ClientOnlineScene = "ClientOnlineScene";
        network.AddComponent<NetworkManagerHUD>();
        network.AddComponent<SyvavikNetworkDiscovery>();

        var button = new GameObject("JoinButton", typeof(RectTransform));
        var join = button.AddComponent<NetworkJoinButton>();
        join.GoText = "Join";
        join.NoGoText = "Searching";
        new GameObject("Label", typeof(RectTransform), typeof(Text)).transform.SetParent(button.transform, false);
        joinButton = button.GetComponent<Button>();
        joinButton.interactable = false;
        return manager;
    }
}
