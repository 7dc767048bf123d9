/*
 * A ScriptableObject asset, made from the editor's Create menu, listing achievements as ItemData
 * entries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Belderix.Achievements
{
    [CreateAssetMenu(menuName = "AchievementsData", fileName = "AchievementsData")]
    public class AchievementsData : ScriptableObject
    {
        public List<ItemData> gameAchievements;
    }
}
