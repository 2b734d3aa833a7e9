/*
 * Stores the noel gift save state for SaveGameManager. It registers itself under the key
 * "noel_gift", returns its SaveData object through GetData, and rebuilds that object from a JSON
 * string in SetData.
 */
using Newtonsoft.Json;
using UnityEngine;
using AFramework;

public class NoelGiftSaveHandler : ISaveData
{
    NoelGiftManager.SaveData data;

    public object GetData()
    {
        return data;
    }

    public static string sNoelGiftFighter = "Boss25";

    public void SetData(string data)
    {
        // A null or empty string produces a new default SaveData, so a profile with no stored
        // entry still has an object to hand back.
        if (!string.IsNullOrEmpty(data))
        {
            this.data = JsonConvert.DeserializeObject<NoelGiftManager.SaveData>(data, new JsonSerializerSettings() { });
        }
        else
        {
            this.data = new NoelGiftManager.SaveData();
        }
    }

    public bool IsClaimedGift()
    {
        return true;
    }

    public void Init()
    {
        SaveGameManager.I.Save(true, true);
    }

    public void RegisterSaveData()
    {
        SaveGameManager.I.RegisterMandatoryData("noel_gift", this);
    }
}
