// Stand-in for Photon PUN classic's PhotonPlayer, Room, ClientState and DisconnectCause.
public class PhotonPlayer
{
    public readonly int ID;
    public string NickName = "";
    public PhotonPlayer(int id) { ID = id; }
    public override string ToString() { return string.Format("#{0:00} '{1}'", ID, NickName); }
}

public class Room
{
    public readonly string name;
    public Room(string roomName) { name = roomName; }
    public override string ToString() { return "Room: '" + name + "' 1 player."; }
}

// Order matters: PhotonNetwork.connected is ConnectedToMaster..Leaving.
public enum ClientState { PeerCreated, ConnectingToNameServer, ConnectedToMaster, JoinedLobby, Joining, Joined, Leaving, Disconnecting, Disconnected }

public enum DisconnectCause { ExceptionOnConnect = 1023, DisconnectByServerTimeout = 1041 }
