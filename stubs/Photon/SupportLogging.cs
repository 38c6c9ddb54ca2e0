// Stand-in for Photon PUN classic's SupportLogging utility: logs the connection state on PUN's callbacks.
using UnityEngine;

public class SupportLogging : UnityEngine.MonoBehaviour
{
    public bool LogTrafficStats;

    void Log(string what)
    {
        Debug.Log("SupportLogger " + what + " State: " + PhotonNetwork.connectionStateDetailed
            + (PhotonNetwork.room != null ? " " + PhotonNetwork.room : "") + (LogTrafficStats ? " Traffic: none (offline)." : ""));
    }

    public void OnConnectedToPhoton() { Log("OnConnectedToPhoton() AppVersion: " + PhotonNetwork.gameVersion + "."); }
    public void OnFailedToConnectToPhoton(DisconnectCause cause) { Log("OnFailedToConnectToPhoton(" + cause + ")."); }
    public void OnJoinedLobby() { Log("OnJoinedLobby()."); }
    public void OnJoinedRoom() { Log("OnJoinedRoom() players: " + PhotonNetwork.playerList.Length + "."); }
    public void OnCreatedRoom() { Log("OnCreatedRoom()."); }
    public void OnLeftRoom() { Log("OnLeftRoom()."); }
    public void OnDisconnectedFromPhoton() { Log("OnDisconnectedFromPhoton()."); }
}
