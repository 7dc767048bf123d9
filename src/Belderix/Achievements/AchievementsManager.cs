/*
 * Keeps one achievement store alive across scenes, advances progress by achievement type, and
 * saves each item's progress as JSON in the persistent data folder, loading it back in Start.
 * UpdateAchievements advances the first open item of a type. When that item reaches its target, it
 * shows an unlock popup on the canvas AdsManager holds, raises CompletedCount and saves. An
 * AchievementsUI registers itself through ShowStartDetail; after that, setting either count also
 * updates that screen. Saved values are matched to achievements by list position, so the file
 * depends on the order of data.gameAchievements.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Belderix.Achievements
{
    /// <summary>
    /// access all achievements from anywhere in game
    /// whcih is related to that application only
    /// same for all scenes
    /// </summary>
    public class AchievementsManager : MonoBehaviour
    {
        #region FIELDS

        /// <summary>
        /// Name of the save file, appended to Application.persistentDataPath in FilePath.
        /// </summary>
        [SerializeField] private string           fileName;
        [SerializeField] private UnlockMessage    unlockMessagePrefab;
        /// <summary>
        /// Achievement definitions; the order of gameAchievements is the index used when saved
        /// values are written back.
        /// </summary>
        public                   AchievementsData data;

        /// <summary>
        /// it provides acess to achievement manager from anywhere
        /// </summary>
        public static AchievementsManager Instance;

        /// <summary>
        /// Assigned by ShowStartDetail; while it is null, the count setters only store their value.
        /// </summary>
        [HideInInspector] public AchievementsUI ui;

        /// <summary>
        /// Counts achievements that are completed but whose reward is not yet collected, as tallied
        /// in ShowStartDetail.
        /// </summary>
        private int completedCount;
        /// <summary>
        /// Counts achievements whose reward has been collected.
        /// </summary>
        private int collectedCount;
        /// <summary>
        /// Number of achievements, set in ShowStartDetail and used as the denominator of the
        /// collected ratio.
        /// </summary>
        private int maxItems;

        #endregion

        #region INITIALIZERS

        /// <summary>
        /// The first instance becomes the singleton and survives scene loads; later copies are
        /// destroyed at once, so only the surviving one reaches Start and loads the file.
        /// </summary>
        private void Awake()
        {
            if (!Instance)
            {
                Instance = this;
                DontDestroyOnLoad(this.gameObject);
            }
            else
            {
                DestroyImmediate(this.gameObject);
            }
        }

        // Start is called before the first frame update
        void Start()
        {
            // Runs after every Awake, so Instance is already settled when the saved values are
            // applied.
            Load();
        }

        #endregion

        #region ACCESSORS

        /// <summary>
        /// Each assignment, including Instance.CompletedCount++ (a get followed by a set), also
        /// refreshes the registered UI.
        /// </summary>
        public int CompletedCount
        {
            get { return completedCount; }
            set
            {
                completedCount = value;
                if (ui)
                {
                    ui.ShowCompleted(completedCount);
                }
            }
        }

        public int CollectedCount
        {
            get { return collectedCount; }
            set
            {
                collectedCount = value;
                if (ui)
                {
                    ui.ShowCollected(collectedCount, maxItems);
                }
            }
        }

        /// <summary>
        /// Recounts from the data. Example: 5 achievements, 2 collected and 1 completed but
        /// uncollected gives collected 2/5 and completed 1. An item that is both completed and
        /// collected counts only as collected.
        /// </summary>
        public void ShowStartDetail(AchievementsUI _ui)
        {
            ui = _ui;
            maxItems = data.gameAchievements.Count;
            // The counts are reset through the setters, so a UI that is already registered briefly
            // shows zeros before the loop refills it.
            CollectedCount = 0;
            CompletedCount = 0;

            foreach (var item in data.gameAchievements)
            {
                if (item.values.isRewadCollect)
                {
                    Instance.CollectedCount++;
                }
                else if (item.values.isCompleted)
                {
                    Instance.CompletedCount++;
                }
            }

            // Explicit final refresh; it repeats what the setters already pushed during the loop.
            _ui.ShowCollected(CollectedCount, maxItems);
            _ui.ShowCompleted(CompletedCount);
        }

        /// <summary>
        /// The getter builds a new list of the items' ItemValue objects in list order. The setter
        /// writes entries back by index, so a shorter saved list leaves later items unchanged.
        /// </summary>
        List<ItemValue> ValueList
        {
            get
            {
                List<ItemValue> values = new List<ItemValue>();

                foreach (var item in data.gameAchievements)
                {
                    values.Add(item.values);
                }

                return values;
            }
            set
            {
                for (int i = 0; i < value.Count; i++)
                {
                    data.gameAchievements[i].values = value[i];
                }
            }
        }

        #endregion

        #region METHODS

        /// <summary>
        /// Based on the event update the difference achievements
        /// </summary>
        /// <param name="_dataType"></param>
        /// <param name="addValue"></param>
        public void UpdateAchievements(Type _dataType, int addValue)
        {
            // The event is logged for every call, even when no item matches.
            if (AdsManager.Instance)
            {
                AdsManager.Instance.SetEventWithParam("Update Achievements", _dataType.ToString(), addValue);
            }

            foreach (var item in data.gameAchievements)
            {
                // Items of the type are skipped once their current value reaches max. Example: two
                // items of one type with max 5 and 10, the first at 4; adding 3 makes it 7, shows
                // the popup and counts it, and the next call advances the second item.
                if (!item.values.isCompleted && item.type == _dataType && item.values.current < item.max)
                {
                    // current can overshoot max, as in 4 + 3 against a max of 5.
                    item.values.current += addValue;
                    if (item.values.current >= item.max)
                    {
                        // show popup message "complete"
                        // instantiate to the correct canvas, which the ads manager holds
                        if (AdsManager.Instance)
                        {
                            // Parented under the AdsManager canvas; the scale is reset to one
                            // after instantiating, and SetAsLastSibling draws the popup above its
                            // siblings. Without AdsManager there is no popup, but the count still
                            // rises.
                            var unlockMessage = Instantiate(unlockMessagePrefab, AdsManager.Instance.CanvasObj.transform);
                            unlockMessage.transform.localScale = Vector3.one;
                            unlockMessage.transform.SetAsLastSibling();

                            unlockMessage.Show(item.Title, item.icon, "Achievement Unlocked");
                        }
                        CompletedCount++;
                    }

                    // Saving happens only when an item changed; the break limits each call to at
                    // most one item, even when several share the type.
                    Save();
                    break;
                }
            }
        }

        public void TestAchievements()
        {
            // Random.Range with ints excludes its upper bound, so the cast yields a Type value
            // from 0 to 13.
            UpdateAchievements((Type) UnityEngine.Random.Range(0, 14), 1);
        }

        #region SAVE AND LOAD

        public void PlayerPrefSave(ItemData _item)
        {
            // Keys are built from the type name alone, so items that share a type share these
            // three keys.
            PlayerPrefs.SetInt("Ach" + _item.type.ToString() + "Value", _item.values.current);
            PlayerPrefs.SetInt("Ach" + _item.type.ToString() + "Completed", _item.values.isCompleted ? 1 : 0);
            PlayerPrefs.SetInt("Ach" + _item.type.ToString() + "Collected", _item.values.isRewadCollect ? 1 : 0);
        }

        /// <summary>
        /// Missing keys read as 0, giving current 0 and both flags false.
        /// </summary>
        public ItemValue PlayerPrefGetValue(ItemData _item)
        {
            ItemValue itemValue = new ItemValue();
            itemValue.current = PlayerPrefs.GetInt("Ach" + _item.type.ToString() + "Value", 0);
            itemValue.isCompleted = PlayerPrefs.GetInt("Ach" + _item.type.ToString() + "Completed", 0) == 0 ? false : true;
            itemValue.isRewadCollect = PlayerPrefs.GetInt("Ach" + _item.type.ToString() + "Collected", 0) == 0 ? false : true;

            return itemValue;
        }

        /// <summary>
        /// saveing gamedata asset to the device
        /// </summary>
        public void Save()
        {
            // CreateText replaces any existing file. The list is wrapped in SavedValues because
            // JsonUtility serializes objects, not a bare list at top level.
            var fileSave = File.CreateText(FilePath);
            fileSave.Write(JsonUtility.ToJson(new SavedValues { values = ValueList }));
            fileSave.Close();
        }

        /// <summary>
        /// path of the gamedata file on the device
        /// </summary>
        string FilePath
        {
            get
            {
                // there are multiple file on the device based on the platform
                // so we cannot let it hard as a single file
                return Application.persistentDataPath + "//" + fileName;
            }
        }

        /// <summary>
        /// Load gamedata asset from the device
        /// </summary>
        public void Load()
        {
            // When the file is missing, the values already in the data asset are kept.
            if (File.Exists(FilePath))
            {
                print("Exist");

                var fileLoad = File.OpenText(FilePath);
                try
                {
                    // JsonUtility.FromJson throws ArgumentException on text it cannot parse; that
                    // exception is caught below.
                    var saved = JsonUtility.FromJson<SavedValues>(fileLoad.ReadToEnd());
                    if (saved != null && saved.values != null)
                    {
                        // Replaces each item's ItemValue with the loaded object, position by
                        // position.
                        ValueList = saved.values;
                    }
                }
                catch (System.ArgumentException)
                {
                    // a file in an unreadable format keeps the default values
                }

                // Reached after the parse or the caught ArgumentException; any other exception
                // type skips this Close.
                fileLoad.Close();
            }
            else
            {
                print("not Exist");
            }
        }

        /// <summary>
        /// Serializable wrapper that gives JsonUtility an object with a values field to read and
        /// write.
        /// </summary>
        [System.Serializable]
        private class SavedValues
        {
            public List<ItemValue> values;
        }

        #endregion

        #endregion
    }
}
