/*
 * A stat definition whose running value is mirrored in PlayerPrefs under the type name. AddValue
 * adds and writes it; SetValue reloads it, reading 0 when absent. Stats that share a type share
 * one key.
 */
using UnityEngine;

namespace Belderix.Statistics
{
    [System.Serializable]
    public class StatsData
    {
        public string Title;
        public string description;
        public int    current;
        public Type   type;

        public TextType textType = TextType.String;

        public void AddValue(int value)
        {
            current += value;
            PlayerPrefs.SetInt(type.ToString(), current);
        }

        public void SetValue()
        {
            current = PlayerPrefs.GetInt(type.ToString(), 0);
        }
    }
}
