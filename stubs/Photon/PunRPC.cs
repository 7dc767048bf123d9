// Stands in for Photon PUN classic's [PunRPC]: marks the methods PhotonView.RPC may call.
using System;

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}
