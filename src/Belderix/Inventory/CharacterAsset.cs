/*
 * ScriptableObject asset that holds one character's Detail, so it is edited and shared as project
 * data.
 */
using UnityEngine;

namespace  Belderix.Inventory
{
    [CreateAssetMenu(fileName = "Character1", menuName = "Character Asset")]
    public class CharacterAsset : ScriptableObject
    {
        public Character.Detail detail;
    }
}
