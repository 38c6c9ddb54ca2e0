// Stand-in for Photon PUN classic's PhotonStream: values written and read in order from one list.
using System.Collections.Generic;
using UnityEngine;

public class PhotonStream
{
    readonly bool write;
    readonly List<object> data;
    int next;

    // write: an empty stream to write; else one reading incomingData (e.g. another stream's ToArray()).
    public PhotonStream(bool write, object[] incomingData) { this.write = write; data = new List<object>(incomingData ?? new object[0]); }

    public bool isWriting { get { return write; } }
    public object[] ToArray() { return data.ToArray(); }

    // Writes the value or reads the next into it; with nothing left to read the value is kept.
    void Ser<T>(ref T value)
    {
        if (write) data.Add(value);
        else if (next < data.Count) value = (T)data[next++];
    }

    public void Serialize(ref float value) { Ser(ref value); }
    public void Serialize(ref Vector3 value) { Ser(ref value); }
    public void Serialize(ref Quaternion value) { Ser(ref value); }
}
