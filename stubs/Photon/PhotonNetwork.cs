// Stands in for Photon PUN classic's PhotonNetwork, offline only: this client is the master client,
// and Instantiate makes the named prefab here (the prefab found as the host registered it).
using UnityEngine;

public static class PhotonNetwork
{
    public static bool isMasterClient => true;

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        var prefab = Host.FindPrefab(prefabName);
        if (prefab == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)");
            return null;
        }
        return Object.Instantiate(prefab, position, rotation);
    }
}
