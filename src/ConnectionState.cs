/// <summary>
/// States of the connection to a server.
/// </summary>
public enum ConnectionState
{
    /// <summary>The connection is not open.</summary>
    Disconnected = 0,

    /// <summary>Trying to connect to the target server.</summary>
    Connecting = 1,

    /// <summary>The connection to the target server is established.</summary>
    Connected = 2,

    /// <summary>The client is disconnecting.</summary>
    Disconnecting = 3,

    /// <summary>The application is being initialized.</summary>
    InitializingApplication = 4,
}
