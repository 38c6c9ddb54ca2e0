// Stand-in for Photon PUN classic's PhotonView, PhotonTargets, PunRPC, IPunObservable and PhotonMessageInfo (in process).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public enum PhotonTargets { All = 0, Others = 1, MasterClient = 2 }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public interface IPunObservable { void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info); }

public struct PhotonMessageInfo
{
    public readonly PhotonPlayer sender;
    public readonly PhotonView photonView;
    public PhotonMessageInfo(PhotonPlayer player, PhotonView view) { sender = player; photonView = view; }
}

public class PhotonView : Photon.MonoBehaviour
{
    public int viewID;
    // Owner's player ID; 0: a scene object (mine when master). Another ID makes a remote copy.
    public int ownerId;
    public List<Component> ObservedComponents = new List<Component>();

    public bool isMine { get { return ownerId == PhotonNetwork.player.ID || (ownerId == 0 && PhotonNetwork.isMasterClient); } }

    public static PhotonView Get(Component component) { return component.GetComponent<PhotonView>(); }

    // All and MasterClient run the [PunRPC] method here; Others reach nobody.
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (target == PhotonTargets.Others || (target == PhotonTargets.MasterClient && !PhotonNetwork.isMasterClient)) return;
        parameters = parameters ?? new object[0];
        var withInfo = new object[parameters.Length + 1];
        parameters.CopyTo(withInfo, 0);
        withInfo[parameters.Length] = new PhotonMessageInfo(PhotonNetwork.player, this);
        foreach (var mb in GetComponents<UnityEngine.MonoBehaviour>())
            foreach (var m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (m.Name != methodName || !m.IsDefined(typeof(PunRPC), true)) continue;
                var ps = m.GetParameters();
                object[] args = ps.Length == parameters.Length ? parameters
                    : ps.Length == withInfo.Length && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo) ? withInfo : null;
                if (args == null) continue;
                PhotonNetwork.Invoke(mb, m, args);
                // This stub runs only the first matching method it finds and then returns; PUN
                // classic invokes the method on every MonoBehaviour of the view's GameObject that
                // has a fitting [PunRPC] method of that name.
                return;
            }
        Debug.LogError("PhotonView " + viewID + " has no [PunRPC] " + methodName + " taking " + parameters.Length + " parameters.");
    }
}
