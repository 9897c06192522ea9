/*
 * Extends NetworkDiscovery to pass the sender address and data of each received broadcast to
 * subscribers of ReceivedBroadcast.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Types;

public class SyvavikNetworkDiscovery : NetworkDiscovery
{
    public delegate void BroadcastEvent(string fromAddress, string data);
    public event BroadcastEvent ReceivedBroadcast;

    public override void OnReceivedBroadcast(string fromAddress, string data)
    {
        base.OnReceivedBroadcast(fromAddress, data);
        // With no subscribers, the broadcast is handled only by the base class.
        if(ReceivedBroadcast != null)
            ReceivedBroadcast(fromAddress, data);
    }
}
