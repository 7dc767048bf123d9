/*
 * Supplies battle-royale character identities and pickups. getRandomInfo pairs a name not yet
 * handed out with a random flag. ShowKill records a kill on two Info objects and sends their
 * names, their flags and the weapon's sprite to the gameplay UI. The GetPickUpItem overloads spawn
 * copies of a pickup prefab. Used names are kept in currentNameList for the life of this
 * component.
 */
using Belderix.BattleRoyal;
using Belderix.Enum;
using Belderix.Inventory;
using System.Collections.Generic;
using UnityEngine;

namespace Belderix
{
    public class CharacterDB : MonoBehaviour
    {
        [SerializeField]
        private List<Sprite> flags;

        [SerializeField]
        private PickUpItem pickUpItemPrefab;
        /// <summary>
        /// Each read builds a new Info and uses up one more name from the pool.
        /// </summary>
        public Info getRandomInfo => new Info()
        {
            name = getRandomName(),
            flag = getRandomFlag(),
            Kill = 0

        };

        /// <summary>
        /// The kill count and death flag are updated before the UI message is built, and the weapon
        /// sprite is looked up from the weapon's InventoryType.
        /// </summary>
        public void ShowKill(Info killer , Info killed , InventoryType _weapon)
        {
            killer.Kill++;
            killed.IsDied = true;
            GameController.Instance.gameplayUI.ShowPVPKilled(new pvpKilled.Data()
            {
                killed = killed.name,
                killedFlag = killed.flag,
                weapon = Generic.Instance.ivDetail.getCurrentDetail(_weapon).ivSprite,
                killer = killer.name,
                killerFlag = killer.flag
            });
        }

        [System.Serializable]
        public class Info
        {
            public string name;
            public Sprite flag;
            public int Kill;
            public bool IsDied;
        }

        [System.Serializable]
        public class Damage
        {
            public float value;
            public Info info;
            public InventoryType weapon;
            public AI enemy;
        }

        // Individual part for getting characters name ...
        List<string> currentNameList = new List<string>();

        string[] namesList = new string[]{
            "eNemYx","PePperoni22","suspekt28",
            "gabby14","konkXx95","pHOnY32","sleezzX93","wasteBASKET7","tARGET32","xxXXXx94","geldiing2","STORK420","TOUCANxx","spaRRow2","oXx",
            "badg3r","oyst3r93","h0und8xxx","doV3","sh4rk","r4v3n","din0s4ur","go0s3","li0nXXx","tuckerxOxo","mimi","sophieee","h4rleyyy","sim0n","s4lem87",
            "soCKx","MINKA54","naLA92","lafaYYette90","loki","chilliiZ","precious1","koda","rocc00","prince55","aurora034","spence085","m0LLiee23",
            "coDy","bandi2","brunswick232","tobiie","sasss101","rubben3","hollieee574"};

        string getRandomName()
        {
            // Starts at the first name, so the first call returns namesList[0]; later calls redraw
            // at random until they find a name not in currentNameList.
            string randomName = namesList[0];
            while(currentNameList.Contains(randomName))
            {
                randomName = namesList[Random.Range(0, namesList.Length)];
            }
            currentNameList.Add(randomName);
            return randomName;
        }

        Sprite getRandomFlag()
        {
            // The int overload of Random.Range excludes its upper bound, so the index runs from 0
            // to Count-1; flags may repeat between characters.
            return flags[Random.Range(0, flags.Count)];
        }

        #region Item
         public PickUpItem GetPickUpItem(Vector3 WorldPosition)
        {
            return Instantiate(pickUpItemPrefab,WorldPosition,pickUpItemPrefab.transform.rotation);
        }

        /// <summary>
        /// Spawns the same way as the overload above, but also gives the copy its item list with
        /// ModelType.None.
        /// </summary>
        public PickUpItem GetPickUpItem(Vector3 WorldPosition , List<InventoryType> itemsList)
        {
            var pickUpItem = Instantiate(pickUpItemPrefab, WorldPosition, pickUpItemPrefab.transform.rotation);
            pickUpItem.SetPickUpItem(itemsList , PickUpItem.ModelType.None);
            return pickUpItem;
        }
        #endregion
    }
}
