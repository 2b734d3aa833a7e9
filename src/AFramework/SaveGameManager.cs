using System.Collections.Generic;
using UnityEngine;

namespace AFramework
{
    /// <summary>
    /// Keeps each registered ISaveData as JSON in PlayerPrefs under its key.
    /// </summary>
    public class SaveGameManager : Singleton<SaveGameManager>
    {
        private Dictionary<string, ISaveData> mMandatoryData = new Dictionary<string, ISaveData>();

        /// <summary>
        /// A later registration under the same key replaces the earlier one.
        /// </summary>
        public void RegisterMandatoryData(string key, ISaveData data)
        {
            mMandatoryData[key] = data;
        }

        public void Load(bool saveData, bool saveMission)
        {
            foreach (var pair in mMandatoryData)
            {
                pair.Value.SetData(PlayerPrefs.GetString(pair.Key, string.Empty));
            }
        }

        public void Save(bool saveData, bool saveMission)
        {
            foreach (var pair in mMandatoryData)
            {
                PlayerPrefs.SetString(pair.Key, JsonUtility.ToJson(pair.Value.GetData()));
            }
            PlayerPrefs.Save();
        }
    }
}
