/*
 * Displays one kill-feed entry: Show copies the names and sprites of a Data object into the Text
 * and Image references set in the editor. CharacterDB.ShowKill builds that Data and passes it to
 * the gameplay UI.
 */
using UnityEngine;
using UnityEngine.UI;
using Belderix;
namespace Belderix.BattleRoyal
{
    public class pvpKilled : MonoBehaviour
    {
        #region Editor Compo
        [SerializeField]
        private Text killer ;

        [SerializeField]
        private Image killerFlag;

        [SerializeField]
        private Text killed;

        [SerializeField]
        private Image killedFlag;

        [SerializeField]
        private Image weapon;
        #endregion

        public class Data
        {
            public string killer;
            public Sprite killerFlag;
            public Sprite weapon;
            public string killed;
            public Sprite killedFlag;
        }

        /// <summary>
        /// Each field is assigned without checks, so all five serialized references must be set
        /// before this is called.
        /// </summary>
        public void Show(Data data)
        {
            killer.text = data.killer;
            killed.text = data.killed;
            killerFlag.sprite = data.killerFlag;
            killedFlag.sprite = data.killedFlag;
            weapon.sprite = data.weapon;
        }

    }
}
