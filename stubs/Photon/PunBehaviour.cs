// Stand-in for Photon PUN classic's Photon.MonoBehaviour and Photon.PunBehaviour (callback base classes).
namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        PhotonView pvCache;
        public PhotonView photonView { get { if (pvCache == null) pvCache = PhotonView.Get(this); return pvCache; } }
    }

    // PUN's callbacks; PhotonNetwork sends them by name.
    public class PunBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Only part of PUN's callback set; OnCreatedRoom, for one, has no override here.
        /// </summary>
        public virtual void OnConnectedToMaster() { }
        public virtual void OnJoinedLobby() { }
        public virtual void OnFailedToConnectToPhoton(DisconnectCause cause) { }
        public virtual void OnDisconnectedFromPhoton() { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnLeftRoom() { }
        public virtual void OnPhotonCreateRoomFailed(object[] codeAndMsg) { }
        public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg) { }
        public virtual void OnPhotonInstantiate(PhotonMessageInfo info) { }
    }
}
