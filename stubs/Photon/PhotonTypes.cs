// Stand-in for Photon PUN classic's PhotonPlayer, Room, RoomOptions, TypedLobby, ClientState and DisconnectCause.
using System;

public class PhotonPlayer
{
    public readonly bool IsLocal;
    public string NickName = "";
    readonly int actorID;

    public PhotonPlayer(int actorID, bool isLocal) { this.actorID = actorID; IsLocal = isLocal; }

    public int ID { get { return actorID; } }
    public bool isLocal { get { return IsLocal; } }
    public bool IsMasterClient { get { return IsLocal && PhotonNetwork.isMasterClient; } }
    public bool isMasterClient { get { return IsMasterClient; } }
    public override string ToString() { return string.Format("#{0:00} '{1}'{2}", ID, NickName, IsMasterClient ? "(master)" : ""); }
}

public class Room
{
    public readonly string name;
    public int maxPlayers;
    public bool open;
    public bool visible;

    public Room(string roomName, RoomOptions options)
    {
        name = roomName;
        maxPlayers = options.MaxPlayers;
        open = options.IsOpen;
        visible = options.IsVisible;
    }

    /// <summary>Only this player is ever in a room here.</summary>
    public int playerCount { get { return 1; } }
    public override string ToString() { return string.Format("Room: '{0}' {1},{2} {3}/{4} players.", name, visible ? "visible" : "hidden", open ? "open" : "closed", playerCount, maxPlayers); }
}

public class RoomOptions
{
    public byte MaxPlayers;
    public bool IsVisible = true;
    public bool IsOpen = true;
}

public enum LobbyType : byte { Default = 0, SqlLobby = 2, AsyncRandomLobby = 3 }

public class TypedLobby
{
    public string Name;
    public LobbyType Type;
    public static readonly TypedLobby Default = new TypedLobby();

    public TypedLobby() { Name = string.Empty; Type = LobbyType.Default; }
    public TypedLobby(string name, LobbyType type) { Name = name; Type = type; }
}

public enum ClientState
{
    Uninitialized, PeerCreated, Queued, Authenticated, JoinedLobby, DisconnectingFromMasterserver,
    ConnectingToGameserver, ConnectedToGameserver, Joining, Joined, Leaving, DisconnectingFromGameserver,
    ConnectingToMasterserver, QueuedComingFromGameserver, Disconnecting, Disconnected, ConnectedToMaster,
    ConnectingToNameServer, ConnectedToNameServer, DisconnectingFromNameServer, Authenticating
}

public enum DisconnectCause
{
    ExceptionOnConnect = 1023, DisconnectByClientTimeout = 1040, DisconnectByServerTimeout = 1041,
    DisconnectByServerLogic = 1043, Exception = 1026, InvalidAuthentication = 32767, MaxCcuReached = 32757
}
