// Stand-in for Photon PUN classic's PhotonNetwork: offline, in process; no game server here.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class PhotonNetwork
{
    public static string gameVersion;
    public static bool autoJoinLobby;
    public static bool automaticallySyncScene;
    public static bool isMessageQueueRunning;
    public static int sendRate;
    public static int sendRateOnSerialize;
    public static ClientState connectionStateDetailed;
    public static Room room;
    public static PhotonPlayer player;
    static bool offline;
    static int lastViewId;
    static readonly List<GameObject> instantiated = new List<GameObject>();
    // Work that PUN would do when the server answers: runs in the next frame (see PhotonHandler).
    static readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();
    static PhotonHandler handler;

    static PhotonNetwork()
    {
        ResetState();
        Engine.onReset += ResetState;
    }

    static void ResetState()
    {
        gameVersion = null;
        autoJoinLobby = true;
        automaticallySyncScene = false;
        isMessageQueueRunning = true;
        sendRate = 20;
        sendRateOnSerialize = 10;
        connectionStateDetailed = ClientState.PeerCreated;
        room = null;
        player = new PhotonPlayer(1, true);
        offline = false;
        lastViewId = 0;
        instantiated.Clear();
        pending.Clear();
        handler = null;
    }

    public static bool connected
    {
        get
        {
            switch (connectionStateDetailed)
            {
                case ClientState.Uninitialized: case ClientState.PeerCreated: case ClientState.ConnectingToNameServer:
                case ClientState.Disconnecting: case ClientState.Disconnected: return false;
                default: return true;
            }
        }
    }
    public static bool connectedAndReady
    {
        get { var s = connectionStateDetailed; return s == ClientState.ConnectedToMaster || s == ClientState.JoinedLobby || s == ClientState.Joined; }
    }
    public static bool connecting { get { return connectionStateDetailed == ClientState.ConnectingToNameServer; } }
    public static bool inRoom { get { return room != null && connectionStateDetailed == ClientState.Joined; } }
    public static bool insideLobby { get { return connectionStateDetailed == ClientState.JoinedLobby; } }
    public static bool isMasterClient { get { return offline || inRoom; } }
    public static PhotonPlayer[] playerList { get { return inRoom ? new[] { player } : new PhotonPlayer[0]; } }
    public static string playerName { get { return player.NickName; } set { player.NickName = value; } }

    /// <summary>Offline mode: "connected" at once, rooms are local (as in PUN).</summary>
    public static bool offlineMode
    {
        get { return offline; }
        set
        {
            if (value == offline) return;
            offline = value;
            room = null;
            connectionStateDetailed = value ? ClientState.ConnectedToMaster : ClientState.Disconnected;
            if (value) Later(() => SendMonoMessage("OnConnectedToMaster"));
        }
    }

    /// <summary>This machine's clock (offset 0): milliseconds, as PUN's server timestamp.</summary>
    public static int ServerTimestamp { get { return Environment.TickCount; } }
    public static double time { get { return (uint)ServerTimestamp / 1000.0; } }
    public static void FetchServerTimestamp() { }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (connected || connecting) { Debug.LogWarning("ConnectUsingSettings() failed: already connected or connecting."); return false; }
        PhotonNetwork.gameVersion = gameVersion;
        connectionStateDetailed = ClientState.ConnectingToNameServer;
        Later(() =>
        {
            if (connectionStateDetailed != ClientState.ConnectingToNameServer) return;
            SendMonoMessage("OnConnectedToPhoton");
            ToMaster();
        });
        return true;
    }

    // PUN: with autoJoinLobby the client joins the lobby and sends OnJoinedLobby instead of OnConnectedToMaster.
    static void ToMaster()
    {
        if (autoJoinLobby && !offline) { connectionStateDetailed = ClientState.JoinedLobby; SendMonoMessage("OnJoinedLobby"); }
        else { connectionStateDetailed = ClientState.ConnectedToMaster; SendMonoMessage("OnConnectedToMaster"); }
    }

    static bool CanJoin(string what)
    {
        if (connectedAndReady && !inRoom) return true;
        Debug.LogError(what + " failed. Client is not on the master server or is already in a room. State: " + connectionStateDetailed);
        return false;
    }

    /// <summary>No room exists anywhere here, so joining a random room fails (PUN's "no match found"), except offline.</summary>
    public static bool JoinRandomRoom()
    {
        if (!CanJoin("JoinRandomRoom")) return false;
        if (offline) return CreateRoom(null, null, null); // PUN's offline mode makes a local room
        Later(() => SendMonoMessage("OnPhotonRandomJoinFailed", new object[] { (object)new object[] { (short)32760, "No match found" } }));
        return true;
    }

    public static bool CreateRoom(string roomName) { return CreateRoom(roomName, null, null); }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!CanJoin("CreateRoom")) return false;
        connectionStateDetailed = ClientState.Joining;
        Later(() => EnterRoom(roomName, roomOptions));
        return true;
    }

    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        return CreateRoom(roomName, roomOptions, typedLobby);
    }

    static void EnterRoom(string roomName, RoomOptions options)
    {
        if (connectionStateDetailed != ClientState.Joining) return;
        options = options ?? new RoomOptions();
        room = new Room(string.IsNullOrEmpty(roomName) ? Guid.NewGuid().ToString() : roomName, options);
        connectionStateDetailed = ClientState.Joined;
        SendMonoMessage("OnCreatedRoom");
        SendMonoMessage("OnJoinedRoom");
    }

    public static bool LeaveRoom()
    {
        if (!inRoom) { Debug.LogWarning("PhotonNetwork.LeaveRoom() called while not in a room."); return false; }
        connectionStateDetailed = ClientState.Leaving;
        Later(() =>
        {
            CleanUpRoom();
            SendMonoMessage("OnLeftRoom");
            if (offline) connectionStateDetailed = ClientState.ConnectedToMaster;
            else ToMaster();
        });
        return true;
    }

    public static void Disconnect()
    {
        if (offline) { offline = false; room = null; connectionStateDetailed = ClientState.Disconnected; SendMonoMessage("OnDisconnectedFromPhoton"); return; }
        if (connectionStateDetailed == ClientState.Disconnected || connectionStateDetailed == ClientState.PeerCreated) return;
        bool wasInRoom = room != null;
        connectionStateDetailed = ClientState.Disconnecting;
        Later(() =>
        {
            CleanUpRoom();
            connectionStateDetailed = ClientState.Disconnected;
            if (wasInRoom) SendMonoMessage("OnLeftRoom");
            SendMonoMessage("OnDisconnectedFromPhoton");
        });
    }

    // PUN destroys the networked objects of a room when the client leaves it.
    static void CleanUpRoom()
    {
        room = null;
        foreach (GameObject go in instantiated) if (go != null) UnityEngine.Object.Destroy(go);
        instantiated.Clear();
    }

    /// <summary>Instantiates a prefab registered in Resources as this player's networked object.</summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        return Instantiate(prefabName, position, rotation, group, null);
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        if (!inRoom) { Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. State: " + connectionStateDetailed); return null; }
        GameObject prefab = Resources.Load<GameObject>(prefabName);
        if (prefab == null) { Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder."); return null; }

        // As PUN does: the prefab's views get their ids and owner before the copy, so Awake sees them.
        PhotonView[] views = prefab.GetComponentsInChildren<PhotonView>(true);
        var saved = new int[views.Length, 2];
        for (int i = 0; i < views.Length; i++)
        {
            saved[i, 0] = views[i].viewID; saved[i, 1] = views[i].ownerId;
            views[i].viewID = player.ID * 1000 + (++lastViewId);
            views[i].ownerId = player.ID;
            views[i].instantiationData = data;
        }
        GameObject go;
        try { go = UnityEngine.Object.Instantiate(prefab, position, rotation) as GameObject; }
        finally
        {
            for (int i = 0; i < views.Length; i++) { views[i].viewID = saved[i, 0]; views[i].ownerId = saved[i, 1]; views[i].instantiationData = null; }
        }
        instantiated.Add(go);
        PhotonView first = go.GetComponent<PhotonView>();
        var info = new PhotonMessageInfo(player, ServerTimestamp, first);
        foreach (var mb in go.GetComponents<UnityEngine.MonoBehaviour>()) Call(mb, "OnPhotonInstantiate", new object[] { info });
        return go;
    }

    public static void Destroy(GameObject targetGo)
    {
        if (targetGo == null) return;
        instantiated.Remove(targetGo);
        UnityEngine.Object.Destroy(targetGo);
    }

    public static void Destroy(PhotonView targetView) { if (targetView != null) Destroy(targetView.gameObject); }

    /// <summary>Sends a PUN callback by name to every MonoBehaviour of every active object (as PUN does).</summary>
    public static void SendMonoMessage(string methodName, params object[] args)
    {
        var targets = new List<UnityEngine.MonoBehaviour>();
        foreach (GameObject go in Engine.AllGameObjects())
            if (go != null && go.activeInHierarchy) targets.AddRange(go.GetComponents<UnityEngine.MonoBehaviour>());
        foreach (var mb in targets) if (mb != null) Call(mb, methodName, args);
    }

    // Calls the method of that name (any visibility, base classes included); args are dropped when it takes none.
    internal static bool Call(UnityEngine.MonoBehaviour target, string methodName, object[] args)
    {
        args = args ?? new object[0];
        for (Type t = target.GetType(); t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (m.Name != methodName) continue;
                int n = m.GetParameters().Length;
                if (n != 0 && n != args.Length) continue;
                Invoke(target, m, n == 0 ? null : args);
                return true;
            }
        return false;
    }

    // An exception in a callback is logged (as the engine does) and the other receivers still get theirs.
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

    // Called by PhotonHandler each frame: runs, in order, what was asked in an earlier frame.
    internal static void RunReady()
    {
        int n = 0;
        while (isMessageQueueRunning && n < pending.Count && pending[n].Key < Time.frameCount) n++;
        if (n == 0) return;
        var now = pending.GetRange(0, n);
        pending.RemoveRange(0, n);
        foreach (var a in now) a.Value();
    }
}

/// <summary>Hidden runner that delivers PhotonNetwork's answers in the frame after the request.</summary>
internal sealed class PhotonHandler : UnityEngine.MonoBehaviour
{
    void Update() { PhotonNetwork.RunReady(); }
}
