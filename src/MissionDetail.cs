using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's missions, in order; GameData keeps the selected one.
/// </summary>
[CreateAssetMenu(fileName = "MissionDetail", menuName = "MissionDetail")]
public class MissionDetail : ScriptableObject
{
    public List<Mission> missions;

    [System.Serializable]
    public class Mission
    {
        public int No;
        public string Title;
        [TextArea(2, 5)]
        public string Detail;
        [Tooltip("Enemies to kill in the mission.")]
        public int Enemy;
        [Tooltip("Mission time in seconds.")]
        public float Time;
    }
}
