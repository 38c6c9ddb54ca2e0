// Stand-in for Photon PUN classic's PhotonNetwork: offline, in process; no game server here.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class PhotonNetwork
{
    public static string gameVersion;
    /// <summary>
    /// The connection state, room and player are plain fields here that any code can overwrite; in
    /// PUN they are read-only properties.
    /// </summary>
    public static ClientState connectionStateDetailed;
    public static Room room;
    public static PhotonPlayer player;
    static int lastViewId;
    static readonly List<GameObject> instantiated = new List<GameObject>();
    // Server answers: run in a later frame by PhotonHandler.
    static readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();
    static PhotonHandler handler;

    static PhotonNetwork() { ResetState(); Engine.onReset += ResetState; }

    static void ResetState()
    {
        gameVersion = null; connectionStateDetailed = ClientState.PeerCreated; room = null;
        player = new PhotonPlayer(1); lastViewId = 0; instantiated.Clear(); pending.Clear(); handler = null;
    }

    static ClientState S { get { return connectionStateDetailed; } set { connectionStateDetailed = value; } }
    public static bool connected { get { return S >= ClientState.ConnectedToMaster && S <= ClientState.Leaving; } }
    public static bool inRoom { get { return room != null && S == ClientState.Joined; } }
    /// <summary>
    /// Only this one player ever joins a room here, so being in a room counts as being master
    /// client; PUN asks the room which player is its master.
    /// </summary>
    public static bool isMasterClient { get { return inRoom; } }
    // This machine's clock, in ms as PUN's server timestamp.
    public static int ServerTimestamp { get { return Environment.TickCount; } }
    /// <summary>
    /// Does nothing here, while PUN asks the server for a fresh timestamp.
    /// </summary>
    public static void FetchServerTimestamp() { }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (connected || S == ClientState.ConnectingToNameServer) return false;
        PhotonNetwork.gameVersion = gameVersion;
        S = ClientState.ConnectingToNameServer;
        Later(() => { if (S != ClientState.ConnectingToNameServer) return; SendMonoMessage("OnConnectedToPhoton"); ToLobby(); });
        return true;
    }

    // PUN's autoJoinLobby: OnJoinedLobby instead of OnConnectedToMaster.
    static void ToLobby() { S = ClientState.JoinedLobby; SendMonoMessage("OnJoinedLobby"); }

    static bool CanJoin(string what)
    {
        if ((S == ClientState.ConnectedToMaster || S == ClientState.JoinedLobby) && room == null) return true;
        Debug.LogError(what + " failed. State: " + S);
        return false;
    }

    // No room exists anywhere here: joining a random one fails as PUN's "no match found".
    public static bool JoinRandomRoom()
    {
        if (!CanJoin("JoinRandomRoom")) return false;
        Later(() => SendMonoMessage("OnPhotonRandomJoinFailed", new object[] { new object[] { (short)32760, "No match found" } }));
        return true;
    }

    public static bool CreateRoom(string roomName)
    {
        if (!CanJoin("CreateRoom")) return false;
        S = ClientState.Joining;
        Later(() =>
        {
            if (S != ClientState.Joining) return;
            room = new Room(string.IsNullOrEmpty(roomName) ? Guid.NewGuid().ToString() : roomName);
            S = ClientState.Joined;
            SendMonoMessage("OnCreatedRoom");
            SendMonoMessage("OnJoinedRoom");
        });
        return true;
    }

    public static bool LeaveRoom()
    {
        if (!inRoom) return false;
        S = ClientState.Leaving;
        Later(() => { CleanUpRoom(); SendMonoMessage("OnLeftRoom"); ToLobby(); });
        return true;
    }

    public static void Disconnect()
    {
        if (S == ClientState.Disconnected || S == ClientState.PeerCreated) return;
        bool wasInRoom = room != null;
        S = ClientState.Disconnecting;
        Later(() =>
        {
            CleanUpRoom();
            S = ClientState.Disconnected;
            if (wasInRoom) SendMonoMessage("OnLeftRoom");
            SendMonoMessage("OnDisconnectedFromPhoton");
        });
    }

    // PUN destroys a room's networked objects when the client leaves it.
    static void CleanUpRoom()
    {
        room = null;
        foreach (GameObject go in instantiated) if (go != null) UnityEngine.Object.Destroy(go);
        instantiated.Clear();
    }

    // Instantiates a prefab from Resources as this player's networked object.
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        GameObject prefab = inRoom ? Resources.Load<GameObject>(prefabName) : null;
        if (prefab == null) { Debug.LogError("Failed to Instantiate prefab: " + prefabName + " (not in a room, or not in Resources)."); return null; }
        GameObject go = UnityEngine.Object.Instantiate(prefab, position, rotation) as GameObject;
        foreach (var v in go.GetComponentsInChildren<PhotonView>(true)) { v.viewID = player.ID * 1000 + ++lastViewId; v.ownerId = player.ID; }
        instantiated.Add(go);
        var info = new object[] { new PhotonMessageInfo(player, go.GetComponent<PhotonView>()) };
        foreach (var mb in go.GetComponents<UnityEngine.MonoBehaviour>()) Call(mb, "OnPhotonInstantiate", info);
        return go;
    }

    // Sends a PUN callback by name to every MonoBehaviour of every active object.
    public static void SendMonoMessage(string methodName, params object[] args)
    {
        var targets = new List<UnityEngine.MonoBehaviour>();
        foreach (GameObject go in Engine.AllGameObjects())
            if (go != null && go.activeInHierarchy) targets.AddRange(go.GetComponents<UnityEngine.MonoBehaviour>());
        foreach (var mb in targets) if (mb != null) Call(mb, methodName, args);
    }

    // Calls the method of that name (any visibility, base classes too); args dropped when it takes none.
    static void Call(UnityEngine.MonoBehaviour target, string methodName, object[] args)
    {
        args = args ?? new object[0];
        for (Type t = target.GetType(); t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                int n = m.GetParameters().Length;
                if (m.Name != methodName || (n != 0 && n != args.Length)) continue;
                Invoke(target, m, n == 0 ? null : args);
                return;
            }
    }

    // A callback's exception is logged (as the engine does); the other receivers still get theirs.
    internal static void Invoke(UnityEngine.MonoBehaviour target, MethodInfo m, object[] args)
    {
        try { m.Invoke(target, args); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, target); }
    }

    static void Later(Action action)
    {
        if (handler == null)
        {
            var go = new GameObject("PhotonMono");
            UnityEngine.Object.DontDestroyOnLoad(go);
            handler = go.AddComponent<PhotonHandler>();
        }
        pending.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
    }

    // Each frame: runs, in order, what was asked in an earlier frame.
    internal static void RunReady()
    {
        int n = 0;
        while (n < pending.Count && pending[n].Key < Time.frameCount) n++;
        var now = pending.GetRange(0, n);
        pending.RemoveRange(0, n);
        foreach (var a in now) a.Value();
    }
}

class PhotonHandler : UnityEngine.MonoBehaviour
{
    void Update() { PhotonNetwork.RunReady(); }
}
