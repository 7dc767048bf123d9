/*
 * Holds the game's saved settings, player choices, mission progress, statistics, minimap items,
 * vehicles and store SKUs as one ScriptableObject asset. Mission unlock and battle progress are
 * written to PlayerPrefs, and SetUnlockedMission copies the stored value back into detail. Most
 * members are thin accessors over the nested MainMenuDetails instance in detail.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Belderix
{
    [CreateAssetMenu(menuName = "GameData",fileName = "GameData")]
    public class GameData : ScriptableObject
    {
        public bool IsHeliMissionCompleted;
        public bool IsTutorialCompleted;
        public PlayerType playerType;

       [Space,Header("---Statistic----")]
        public List<Belderix.Statistics.StatsData> gameStats;
        [System.Serializable]
        public class MainMenuDetails
        {
            public Sprite SoundOnIcon;
            public Sprite SoundOffIcon;
            public MissionDetail.Mission selectedMission;
            [Space(3), Header("---Menu---")]
            public bool isCollectedStartCash;
            [Space(3), Header("---Settings---")]
            public Belderix.Enum.GraphicsSettings graphicsSettings = Belderix.Enum.GraphicsSettings.Medium;
            [Range(0, 1)] public float soundsVolume=1;
            [Range(0, 1)] public float sensitivityValue=1;
            [Range(0, 1)] public float musicVolume=1;
            public bool isSoundsON=true;
            public bool isMusicON=true;
            [Space(3), Header("---Missions---")]
            public int totalMissions = 1;
            public int unlockedMission = 1;

        }
        public MainMenuDetails detail;
        [Space, Header("........Info .....")]
        public CharacterDB.Info playerInfo;
        public Belderix.Enum.GameType gameType;


        [Space, Header("......MAP.....")]
        public float minMapHeight = 0.0f;
        /// <summary>
        /// Reached only through GetMiniMapItem, which returns the first entry of a given type.
        /// </summary>
        [SerializeField]private List<MiniMap.Item> itemsList;

        public List<Inventory.Vehicle.Detail> vehicleList = new List<Inventory.Vehicle.Detail>();

        [Header("........SKUs .....")]
        public List<string> gameSKU = new List<string>() { "remove_ads" };

        #region Statistics
        /// <summary>
        /// Only the first entry whose type matches is updated; with no match, the call does
        /// nothing.
        /// </summary>
        public void UpdateStatistics(Statistics.Type _dataType,int addValue)
        {
            foreach (var stats in gameStats)
            {
                if(stats.type == _dataType)
                {
                    // Reloads the stored total first, so each run adds to it instead of replacing it.
                    stats.SetValue();
                    stats.AddValue(addValue);
                    return;
                }
            }
        }
        #endregion
        #region Settings 
        #region Quality Settings
        public Belderix.Enum.GraphicsSettings GetGraphicsSettingsLevel()
        {
            return detail.graphicsSettings;
        }
        public void SetGraphicsSettingsLevel(Belderix.Enum.GraphicsSettings _graphicsSettings)
        {
            detail.graphicsSettings = _graphicsSettings;
        }
        #endregion
        #endregion
        #region Mission
        public int UnlockedMission
        {
            get
            {
                return detail.unlockedMission;
            }
        }
        /// <summary>
        /// The getter reads PlayerPrefs and defaults to 1.
        /// </summary>
        public int BattleMission
        {
            get
            {
                return PlayerPrefs.GetInt("BattleMission",1);
            }
            // Any value other than 1 is ignored. With 1, the stored count rises by one only if the
            // selected mission number is at least the current count. For example, stored 3 and
            // selected 3 gives 4, while selected 2 leaves it at 3.
            set
            {
                if(value==1 && SelectedMission.No>=BattleMission)
                {
                    PlayerPrefs.SetInt("BattleMission", BattleMission + 1);
                }
            }
        }
        /// <summary>
        /// Progress advances by one only when the finished mission is at or past the unlocked one
        /// and is not the last. With unlocked 2 of 5, finishing 2 unlocks 3 and stores
        /// LevelsCleared 2. Finishing 1 or 5 changes nothing.
        /// </summary>
        public void MissionCompleted(int no)
        {
            if (no >= UnlockedMission)
            {
                if (no < TotalMissions)
                {
                    detail.unlockedMission++;
                    PlayerPrefs.SetInt("UnlockedMission", detail.unlockedMission);
                    // The level buttons count the cleared levels, one less than the unlocked one.
                    PlayerPrefs.SetInt("LevelsCleared", detail.unlockedMission - 1);
                }
            }
        }
        /// <summary>
        /// Loads the saved unlock from PlayerPrefs, defaulting to 1. MissionCompleted and
        /// UnlockedMission read detail, so this must run first for saved progress to count.
        /// </summary>
        public void SetUnlockedMission()
        {
            detail.unlockedMission = PlayerPrefs.GetInt("UnlockedMission", 1);
        }
        public int TotalMissions
        {
            get
            {
                return detail.totalMissions;
            }
        }
        public MissionDetail.Mission SelectedMission { get { return detail.selectedMission; } set { detail.selectedMission = value; } }
        #endregion
        #region Gameplay Settings
        public float SensitivityValue { get { return detail.sensitivityValue; } set { detail.sensitivityValue = value; } }
        public bool IsSoundOn { get { return detail.isSoundsON; } set { detail.isSoundsON = value; } }
        public bool IsMusicOn { get { return detail.isMusicON; } set { detail.isMusicON = value; } }
        public float SoundVolume { get { return detail.soundsVolume; } set { detail.soundsVolume = value; } }
        public float MusicVolume { get { return detail.musicVolume; } set { detail.musicVolume = value; } }
        #endregion
        /// <summary>
        /// The returned sprite is the opposite of the flag: true gives SoundOffIcon and false gives
        /// SoundOnIcon.
        /// </summary>
        public Sprite getSoundIcon(bool isOn)
        {
            if (isOn)
                return detail.SoundOffIcon;

            return detail.SoundOnIcon;
        }
        #region SKU
        public void AddSKU(string sku)
        {
            if (!gameSKU.Contains(sku))
            {
                gameSKU.Add(sku);
            }
        }
        /// <summary>
        /// Copies into a new array, so changes to the result leave gameSKU untouched.
        /// </summary>
        public string[] getGameSKU()
        {
            string[] sku = new string[gameSKU.Count];
            for (int i = 0; i < gameSKU.Count; i++)
            {
                sku[i] = gameSKU[i];
            }
            return sku;
        }
        #endregion
        public MiniMap.Item GetMiniMapItem(MiniMap.ItemType _type)
        {
            foreach (var item in itemsList)
            {
                if(item.Type == _type)
                {
                    return item;
                }
            }
            // Callers get null when no item of that type is listed.
            return null;
        }
    }
}
