// Stand-in for Photon PUN classic's PhotonStream: values written and read in order from one list.
using System.Collections.Generic;
using UnityEngine;

public class PhotonStream
{
    readonly bool write;
    readonly List<object> data;
    int currentItem;

    /// <summary>write true: an empty stream to write to; false: a stream reading incomingData (e.g. another stream's ToArray()).</summary>
    public PhotonStream(bool write, object[] incomingData)
    {
        this.write = write;
        data = incomingData == null ? new List<object>() : new List<object>(incomingData);
    }

    public bool isWriting { get { return write; } }
    public bool isReading { get { return !write; } }
    public int Count { get { return data.Count; } }
    public object[] ToArray() { return data.ToArray(); }

    public void SendNext(object obj)
    {
        if (!write) { Debug.LogError("Error: you cannot write/send to a stream that is being read. Check isWriting."); return; }
        data.Add(obj);
    }

    public object ReceiveNext()
    {
        if (write) { Debug.LogError("Error: you cannot read this stream that you are writing!"); return null; }
        return currentItem < data.Count ? data[currentItem++] : null;
    }

    // Writes the value, or reads the next one into it; with nothing left to read the value is kept.
    void Serialize<T>(ref T value)
    {
        if (write) data.Add(value);
        else if (currentItem < data.Count) value = (T)data[currentItem++];
    }

    public void Serialize(ref bool value) { Serialize<bool>(ref value); }
    public void Serialize(ref int value) { Serialize<int>(ref value); }
    public void Serialize(ref float value) { Serialize<float>(ref value); }
    public void Serialize(ref string value) { Serialize<string>(ref value); }
    public void Serialize(ref Vector3 value) { Serialize<Vector3>(ref value); }
    public void Serialize(ref Quaternion value) { Serialize<Quaternion>(ref value); }
}
