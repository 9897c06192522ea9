/// <summary>
/// Startup roles: Debug and Client search for servers; Cinema hosts and broadcasts.
/// </summary>
public enum NetworkStartMode
{
    Debug = 0,
    Cinema = 1,
    Client = 2
}
