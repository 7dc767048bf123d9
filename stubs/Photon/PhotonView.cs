// Stands in for Photon PUN classic's PhotonView, offline only (no game server): this client owns
// every view, and an RPC runs at once, here, as PUN's offline mode runs it: the [PunRPC] methods of
// that name on the object's scripts are called with the arguments.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class PhotonView : Photon.MonoBehaviour
{
    const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public bool isMine => true;

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        parameters = parameters ?? new object[0];
        bool found = false;
        foreach (var script in GetComponents<UnityEngine.MonoBehaviour>())
        {
            for (var type = script.GetType(); type != null && type != typeof(UnityEngine.MonoBehaviour); type = type.BaseType)
            {
                var method = type.GetMethods(Methods | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == methodName && m.IsDefined(typeof(PunRPC), true) && Fits(m.GetParameters(), parameters));
                if (method == null) continue;
                found = true;
                try { method.Invoke(script, parameters.Length == 0 ? null : parameters); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw(); }
                break;
            }
        }
        if (!found)
            Debug.LogError("PhotonView of \"" + name + "\" has no method \"" + methodName + "\" marked with the [PunRPC](C#) or @PunRPC(JS) property! Args: "
                + string.Join(", ", parameters.Select(p => p == null ? "null" : p.GetType().Name)));
    }

    static bool Fits(ParameterInfo[] wanted, object[] given)
    {
        if (wanted.Length != given.Length) return false;
        for (int i = 0; i < wanted.Length; i++)
        {
            var t = wanted[i].ParameterType;
            if (given[i] == null ? t.IsValueType : !t.IsInstanceOfType(given[i])) return false;
        }
        return true;
    }
}
