using System;
using Photon;

/// <summary>
/// Connects to Photon and puts this player in a room: a random one, or a new one when none is
/// free. onLocalJoinedRoom(true) once in the room, (false) when connecting or creating fails;
/// onLocalLeftRoom(true) when the room is lost (not when left on purpose through Disconnect).
/// </summary>
public class PhotonManager : PunBehaviour {
    public event Action<bool> onLocalJoinedRoom;
    public event Action<bool> onLocalLeftRoom;

    private bool joining;
    private bool leaving;

    public void Connect() {
        this.joining = true;
        this.leaving = false;
        if (PhotonNetwork.inRoom) {
            this.joining = false;
            this.RaiseJoinedRoom(true);
        } else if (PhotonNetwork.connected) {
            this.JoinRoom();
        } else {
            PhotonNetwork.ConnectUsingSettings(AppConst.GetPhotonGameVersionSettings());
        }
    }

    /// <summary>
    /// Leaves the room and the server on purpose (the game is being left).
    /// </summary>
    public void Disconnect() {
        this.joining = false;
        if (PhotonNetwork.connected) {
            this.leaving = true;
            PhotonNetwork.Disconnect();
        }
    }

    private void JoinRoom() {
        // Reached from both OnConnectedToMaster and OnJoinedLobby; joins once per Connect.
        if (!this.joining) {
            return;
        }
        this.joining = false;
        PhotonNetwork.JoinRandomRoom();
    }

    private void RaiseJoinedRoom(bool success) {
        if (this.onLocalJoinedRoom != null) {
            this.onLocalJoinedRoom(success);
        }
    }

    #region Photon callbacks
    public override void OnConnectedToMaster() {
        this.JoinRoom();
    }

    public override void OnJoinedLobby() {
        this.JoinRoom();
    }

    public override void OnPhotonRandomJoinFailed(object[] codeAndMsg) {
        PhotonNetwork.CreateRoom(null);
    }

    public override void OnJoinedRoom() {
        this.RaiseJoinedRoom(true);
    }

    public override void OnPhotonCreateRoomFailed(object[] codeAndMsg) {
        this.RaiseJoinedRoom(false);
    }

    public override void OnFailedToConnectToPhoton(DisconnectCause cause) {
        this.joining = false;
        this.RaiseJoinedRoom(false);
    }

    public override void OnLeftRoom() {
        if (!this.leaving && this.onLocalLeftRoom != null) {
            this.onLocalLeftRoom(true);
        }
    }
    #endregion
}
