/*
 * Holds the endpoint of the most recently discovered server for joining.
 */
using System.Net;

public class ClientConnectData
{
    public IPEndPoint endPoint;
}
