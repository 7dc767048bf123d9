// Stands in for Photon PUN classic's PhotonStream: the values a view writes with SendNext, read back
// in the same order with ReceiveNext from a reading stream made of them (ToArray).
using System.Collections.Generic;
using UnityEngine;

public class PhotonStream
{
    readonly bool write;
    readonly List<object> data;
    int currentItem;

    public PhotonStream(bool write, object[] incomingData)
    {
        this.write = write;
        data = incomingData == null ? new List<object>() : new List<object>(incomingData);
    }

    public bool isWriting => write;
    public bool isReading => !write;

    public void SendNext(object obj)
    {
        if (!write)
        {
            Debug.LogError("Error: you cannot write/send to a stream that you are reading!");
            return;
        }
        data.Add(obj);
    }

    public object ReceiveNext()
    {
        if (write)
        {
            Debug.LogError("Error: you cannot read this stream that you are writing!");
            return null;
        }
        return data[currentItem++];
    }

    public object[] ToArray() => data.ToArray();
}
