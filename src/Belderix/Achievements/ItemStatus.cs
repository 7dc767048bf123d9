/*
 * Serializable achievement definition (title, target max, icon, type, reward value) plus its
 * mutable progress record, which AchievementsManager saves and loads by position.
 */
using UnityEngine;

namespace Belderix.Achievements
{
    [System.Serializable]
    public class ItemData
    {
        public string   Title;
        public string   description;
        public int      max;
        public Sprite   icon;
        public Type     type;
        public ItemValue values;
        public int      valueOfReward = 100;
    }

    [System.Serializable]
    public class ItemValue
    {
        public int current;
        public bool isCompleted;
        public bool isRewadCollect;
    }
}
