// Stand-in for Photon PUN classic's SupportLogging utility: logs the connection state on PUN's callbacks.
using UnityEngine;

public class SupportLogging : MonoBehaviour
{
    /// <summary>
    /// This stub only appends a fixed no-traffic note to each log line; PUN's SupportLogging makes
    /// it log traffic statistics at a repeating interval.
    /// </summary>
    public bool LogTrafficStats;

    void Log(string what)
    {
        Debug.Log("SupportLogger " + what + " State: " + PhotonNetwork.connectionStateDetailed
            + (PhotonNetwork.room != null ? " " + PhotonNetwork.room : "") + (LogTrafficStats ? " Traffic: none (offline)." : ""));
    }

    void OnConnectedToPhoton() { Log("OnConnectedToPhoton() AppVersion: " + PhotonNetwork.gameVersion); }
    void OnFailedToConnectToPhoton(DisconnectCause cause) { Log("OnFailedToConnectToPhoton(" + cause + ")"); }
    void OnJoinedLobby() { Log("OnJoinedLobby()"); }
    void OnJoinedRoom() { Log("OnJoinedRoom()"); }
    void OnCreatedRoom() { Log("OnCreatedRoom()"); }
    void OnLeftRoom() { Log("OnLeftRoom()"); }
    void OnDisconnectedFromPhoton() { Log("OnDisconnectedFromPhoton()"); }
}
