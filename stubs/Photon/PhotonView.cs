// Stand-in for Photon PUN classic's PhotonView, RPC targets, PunRPC, IPunObservable and PhotonMessageInfo (in process).
using System;
using System.Collections.Generic;
using UnityEngine;

public enum PhotonTargets { All = 0, Others = 1, MasterClient = 2, AllBuffered = 3, OthersBuffered = 4, AllViaServer = 5, AllBufferedViaServer = 6 }

public enum ViewSynchronization { Off, ReliableDeltaCompressed, Unreliable, UnreliableOnChange }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public interface IPunObservable
{
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}

public struct PhotonMessageInfo
{
    public readonly PhotonPlayer sender;
    public readonly PhotonView photonView;
    readonly int timeInt;

    public PhotonMessageInfo(PhotonPlayer player, int timestamp, PhotonView view)
    {
        sender = player; timeInt = timestamp; photonView = view;
    }

    public double timestamp { get { return (uint)timeInt / 1000.0; } }
    public override string ToString() { return string.Format("[PhotonMessageInfo: Sender='{1}' Senttime={0}]", timestamp, sender); }
}

public class PhotonView : Photon.MonoBehaviour
{
    public int viewID;
    /// <summary>Owner's player ID; 0 is a scene object (mine when master client). Set another ID for a remote copy.</summary>
    public int ownerId;
    public object[] instantiationData;
    public ViewSynchronization synchronization = ViewSynchronization.UnreliableOnChange;
    public List<Component> ObservedComponents = new List<Component>();

    public Component observed
    {
        get { return ObservedComponents.Count > 0 ? ObservedComponents[0] : null; }
        set { if (ObservedComponents.Count > 0) ObservedComponents[0] = value; else ObservedComponents.Add(value); }
    }

    public bool isMine
    {
        get { return ownerId == PhotonNetwork.player.ID || (ownerId == 0 && PhotonNetwork.isMasterClient); }
    }
    public bool isSceneView { get { return ownerId == 0; } }
    public PhotonPlayer owner
    {
        get { return ownerId == 0 ? null : ownerId == PhotonNetwork.player.ID ? PhotonNetwork.player : new PhotonPlayer(ownerId, false); }
    }

    public static PhotonView Get(Component component) { return component.GetComponent<PhotonView>(); }
    public static PhotonView Get(GameObject gameObj) { return gameObj.GetComponent<PhotonView>(); }

    /// <summary>All, MasterClient and the buffered/via-server variants run the [PunRPC] method here; Others reach nobody.</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered) return;
        if (target == PhotonTargets.MasterClient && !PhotonNetwork.isMasterClient) return;
        var info = new PhotonMessageInfo(PhotonNetwork.player, PhotonNetwork.ServerTimestamp, this);
        parameters = parameters ?? new object[0];
        var withInfo = new object[parameters.Length + 1];
        parameters.CopyTo(withInfo, 0);
        withInfo[parameters.Length] = info;
        bool found = false;
        foreach (var mb in GetComponents<UnityEngine.MonoBehaviour>())
            foreach (var m in mb.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
            {
                if (m.Name != methodName || !m.IsDefined(typeof(PunRPC), true)) continue;
                var ps = m.GetParameters();
                object[] args = ps.Length == parameters.Length ? parameters
                    : ps.Length == withInfo.Length && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo) ? withInfo : null;
                if (args == null) continue;
                PhotonNetwork.Invoke(mb, m, args);
                found = true;
                break;
            }
        if (!found) Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [PunRPC] attribute that takes " + parameters.Length + " parameters.");
    }

    /// <summary>Runs OnPhotonSerializeView on the observed components (all IPunObservable ones when none is set).
    /// Stand-in helper: write with one view's stream, read with another's.</summary>
    public void SerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        var targets = new List<IPunObservable>();
        foreach (var c in ObservedComponents) if (c is IPunObservable o) targets.Add(o);
        if (targets.Count == 0) targets.AddRange(GetComponents<IPunObservable>());
        foreach (var o in targets) o.OnPhotonSerializeView(stream, info);
    }

    public override string ToString() { return string.Format("View ({0}) {1} (owner {2})", viewID, gameObject != null ? gameObject.name : "GO==null", ownerId); }
}
