/*
 * Redeems eight-character gift codes by fetching a JSON reward from a remote text host and
 * applying it to the player's data. SendGiftCode runs as a coroutine. Before the request it
 * rejects offline, malformed or already-used codes. After it, the coroutine checks the reply and
 * the reward's device id, then grants diamonds and missing fighters. Used codes live in SaveData.
 * Once RegisterSaveData has run, the save system reads that data through GetData and restores it
 * through SetData under the gift_code key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AFramework;
using UnityEngine.Networking;


public class GiftCodeManager :SingletonMono<GiftCodeManager>,  ISaveData
{
    [Serializable]
    public class SaveData
    {
        public List<string> UsedGiftCode = new List<string>();
    }
    
	private static string HostUrl = "https://pastebin.com/raw/";
    
	/// <summary>
	/// Created only by SetData, so SendGiftCode depends on save data having been loaded first.
	/// </summary>
	private SaveData _myData;

    public void RegisterSaveData()
    {
        SaveGameManager.I.RegisterMandatoryData("gift_code", this);
    }

    public string GetShortUDID()
    {
        // First six characters of the device id, matched against a reward's UDID.
        return SystemInfo.deviceUniqueIdentifier.Substring(0, 6);
    }

    

    public enum eReturnCode
    {
        /// <summary>
        /// None, at -1, signals success; NUM comes out as 5, the count of failure codes.
        /// </summary>
        None = -1,
        Invalid_GiftCode,
        NoInternetConnection,
        InternalError,
        UsedGiftCode,
        WrongUDID,
        NUM
    }
    
    /// <summary>
    /// Runs as a coroutine, so the game goes on while the server answers; onResult gets the code.
    /// </summary>
    public IEnumerator SendGiftCode(string giftcode, Action<eReturnCode> onResult)
    {
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            onResult(eReturnCode.NoInternetConnection);
            yield break;
        }
        
        if (string.IsNullOrEmpty(giftcode) || giftcode.Length != 8)
        {
            onResult(eReturnCode.Invalid_GiftCode);
            yield break;
        }

        if (_myData.UsedGiftCode.Contains(giftcode))
        {
            onResult(eReturnCode.UsedGiftCode);
            yield break;
        }

        var www = UnityWebRequest.Get(HostUrl + giftcode);

        www.SendWebRequest();
        
        while (!www.isDone) yield return null;

        // The same code may have been used by another request answered while this one waited.
        if (_myData.UsedGiftCode.Contains(giftcode))
        {
            onResult(eReturnCode.UsedGiftCode);
            yield break;
        }

        if (www.isNetworkError)
        {
            Debug.LogError(www.error);
            onResult(eReturnCode.InternalError);
            yield break;
        }

        // The server answers an unknown code with an error page.
        if (www.isHttpError)
        {
            onResult(eReturnCode.Invalid_GiftCode);
            yield break;
        }
        
        var jsonResult = www.downloadHandler.text;
        Debug.LogError(jsonResult);

        var reward = JsonUtility.FromJson<GiftCodeReward>(jsonResult);

        if (reward == null)
        {
            onResult(eReturnCode.Invalid_GiftCode);
            yield break;
        }

        // A reward with no UDID applies on any device; otherwise it must match this device's short
        // id.
        if (string.IsNullOrEmpty(reward.UDID) || reward.UDID == GetShortUDID())
        {
            DataManager.I.AddDiamond(reward.Diamond);

            int fighterCount = 0;
            if (reward.Fighter != null)
            {
                for (int i = 0; i < reward.Fighter.Count; i++)
                {
                    // Fighters already owned are skipped and not counted, so fighterCount only
                    // tracks new unlocks.
                    if (!DataManager.I.IsUnlockCharacter(reward.Fighter[i]))
                    {
                        DataManager.I.UnlockNewCharacter(CurrencyType.ADS, 0, reward.Fighter[i]);
                        fighterCount += 1;
                    }
                }
            }
            
            // The code is recorded and the game saved before the dialog shows, so a later call
            // with it reports UsedGiftCode.
            _myData.UsedGiftCode.Add(giftcode);
            
            SaveGameManager.I.Save(true, true);

            DialogManager.Hide();
            MessageDialogParams param = new MessageDialogParams();
            param.msg = $"Receive gift success!! {reward.Diamond} Diamond";
            if (fighterCount > 0)
                param.msg += $" and anwsome fighters!!";

            // With no diamonds and no new fighters, the success text is replaced entirely.
            if (reward.Diamond == 0 && fighterCount == 0)
                param.msg = "Giftcode contains some fighter but you really have it!!";
            
            DialogManager.Show(DialogIndex.MessageDialog, param);

            TrackingManager.I.TrackEvent("USE_GIFTCODE_SUCCESS");
        }
        else
        {
            onResult(eReturnCode.WrongUDID);
            yield break;
        }
        

        // Only the granting path reaches this call; every failure path leaves through yield break.
        onResult(eReturnCode.None);
    }

    public object GetData()
    {
        return _myData;
    }

    public void SetData(string data)
    {
        // Empty data starts an empty used-code list.
        if (string.IsNullOrEmpty(data))
        {
            _myData = new SaveData();
        }
        else
        {
            _myData = JsonUtility.FromJson<SaveData>(data);
        }
    }

    [Serializable]
    public class GiftCodeReward
    {
        public string UDID;
        
        public int Diamond;

        public List<string> Fighter;
    }
}
