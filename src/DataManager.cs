/*
 * Keeps the player's progress in one GameSaveData object stored as JSON under a single PlayerPrefs
 * key, and keeps the music, sound and vibration toggles as separate PlayerPrefs ints. Init loads
 * or creates the save and unlocks free zeni fighters, so ConfigDataManager's fighter table must
 * already be loaded. Most mutators change saveData and then call SaveGameData at once;
 * GetDailyMission, ViewRewaredAds and ResetDailyTask change it without saving, so their changes
 * are written only by a later save.
 */
using  AFramework;
using System.Collections.Generic;
using System;
using Newtonsoft.Json;
using UnityEngine;

public class DataManager :SingletonMono<DataManager>
{
       /// <summary>
       /// Set to true only when no usable save was found and a fresh one was created; nothing here
       /// sets it back to false.
       /// </summary>
       public bool firstLaunch;
       public GameSaveData saveData;
       
       
       
       public void Init(Action _callback)
       {
              LoadSaveData();
              _callback?.Invoke();
       }
       
       private void LoadSaveData()
       {
              string json = PlayerPrefs.GetString("SAVE_GAME_DATA", string.Empty);
              // A string of ten characters or fewer counts as no save, which matches the threshold
              // below which SaveGameData refuses to write.
              if (!string.IsNullOrEmpty(json) && json.Length > 10)
              {
                     this.saveData = JsonConvert.DeserializeObject<GameSaveData>(json, new JsonSerializerSettings()
                     {
                            TypeNameHandling = TypeNameHandling.None,
                     });
                     // A zero total is rebuilt as friezaAdsWatched plus futureAdsWatched, for
                     // example 3 and 2 give 5. This runs on every load in which the total is zero.
                     if(saveData.totalAdsWatched == 0)
                            saveData.totalAdsWatched = saveData.friezaAdsWatched + saveData.futureAdsWatched;
              }
              else
              {
                     this.saveData = new GameSaveData();
                     this.saveData.InitData();
                     firstLaunch = true;
              }
              
              // Runs on every load, new or existing. Each locked fighter priced at zero zeni is
              // unlocked through UnlockNewCharacter, which also sends a tracking event and saves.
              var records = ConfigDataManager.configFighter.records;
              for (int i = 0; i < records.Count; i++)
              {
                     if(IsUnlockCharacter(records[i].name))
                            continue;
                     if (records[i].price_type == CurrencyType.ZENI && records[i].unlock_price == 0)
                     {
                            UnlockNewCharacter(records[i].price_type,records[i].unlock_price, records[i].name);
                     }
              }
       }
       
       public bool isMusicOn
       {
              // Defaults to 1, so the toggle reads as on until it is set; any stored value other
              // than 1 reads as off.
              get => PlayerPrefs.GetInt("MusicOn", 1) == 1 ? true : false;
              set
              {
                     PlayerPrefs.SetInt("MusicOn", value ? 1 : 0);
              }
       }
       
       public bool isVibrateOn
       {
              get => PlayerPrefs.GetInt("VibrateOn", 1) == 1 ? true : false;
              set
              {
                     PlayerPrefs.SetInt("VibrateOn", value ? 1 : 0);
              }
       }
       
       public bool isSoundOn
       {
              get => PlayerPrefs.GetInt("SoundOn", 1) == 1 ? true : false;
              set
              {
                     PlayerPrefs.SetInt("SoundOn", value ? 1 : 0);
              }
       }

       public void SaveGameData()
       {
              string json = JsonConvert.SerializeObject(saveData);
              // A serialized result of ten characters or fewer is not written, so the save already
              // stored is kept.
              if(string.IsNullOrEmpty(json) ||json.Length <= 10)
                     return;
              PlayerPrefs.SetString("SAVE_GAME_DATA", json);
              PlayerPrefs.Save();
       }

       public void UnlockAds()
       {
              saveData.isUnlockAds = true;
              SaveGameData();
       }

       public void LockAds()
       {
              saveData.isUnlockAds = false;
              SaveGameData();
       }

       public DailyTaskData GetDailyMission(int taskID)
       {
              // An unknown task ID gets a new empty entry, which is stored but not saved, so the
              // caller always receives an object it can change.
              if (!saveData.dailyTask.ContainsKey(taskID))
              {
                     this.saveData.dailyTask.Add(taskID,new DailyTaskData());
              }
              return this.saveData.dailyTask[taskID];
       }

       public void UpdateDailyMission(int taskID, int num)
       {
              // Adds num to the task's progress, or creates the entry with num as its starting
              // value. The value is not bounds-checked.
              if (this.saveData.dailyTask.ContainsKey(taskID))
              {
                     this.saveData.dailyTask[taskID].number += num;
              }
              else
              {
                     DailyTaskData taskData = new DailyTaskData();
                     taskData.number = num;
                     this.saveData.dailyTask.Add(taskID,taskData);
              }
              SaveGameData();
       }

       public void ClaimedDailyMission(int taskID)
       {
              if (this.saveData.dailyTask.ContainsKey(taskID))
              {
                     this.saveData.dailyTask[taskID].isClaimed = true;
              }
              else
              {
                     DailyTaskData taskData = new DailyTaskData();
                     taskData.isClaimed = true;
                     this.saveData.dailyTask.Add(taskID,taskData);
              }
              SaveGameData();
       }

       public void UpdateLoginReward(int day)
       {
              saveData.dayLogin = day;
              SaveGameData();
       }

       public void ViewRewaredAds()
       {
              // rewardVideoView is the daily count, since ResetDailyTask zeroes it;
              // totalAdsWatched is never reset here.
              saveData.rewardVideoView += 1;
              saveData.totalAdsWatched += 1;
              bool messageShown = false;
              foreach (var record in ConfigDataManager.configFighter.records)
              {
                     // Unlocks every locked ads-priced fighter whose price has now been reached;
                     // for example, a price of 5 unlocks on the fifth total view. The unlock goes
                     // straight to saveData, so no tracking event is sent, and only the first
                     // unlock in a call shows the dialog.
                     if (record.price_type == CurrencyType.ADS && !IsUnlockCharacter(record.name)
                         && record.unlock_price <= saveData.totalAdsWatched)
                     {
                            saveData.UnlockNewCharacter(record.name);
                            if (!messageShown)
                            {
                                   var messageParams = new MessageDialogParams();
                                   messageParams.msg = "You have unlocked a new warrior through view Ads!!";
                                   DialogManager.Show(DialogIndex.MessageDialog, messageParams);
                            }

                            messageShown = true;
                     }
              }
       }
       
       public void AddDiamond(int diamond)
       {
              saveData.diamond += diamond;
              SaveGameData();
       }

       public void SpendDiamond(int diamond)
       {
              // Subtracts with no balance check; callers must make sure there are enough diamonds
              // first. SpendZeni works the same way.
              saveData.diamond -= diamond;
              SaveGameData();
       }

       public void AddZeni(int zeni)
       {
              saveData.zeni += zeni;
              SaveGameData();
       }
       
       public void SpendZeni(int zeni)
       {
              saveData.zeni -= zeni;
              SaveGameData();
       }
       
       public int diamond => saveData.diamond;
       public int zeni => saveData.zeni;

       public void UnlockNewCharacter(CurrencyType type, int price, string name)
       {
              SingletonMono<TrackingManager>.I.TrackEvent("UNLOCK_FIGHTER", "Name",name);    
              // Only DIAMOND and ZENI prices are deducted; any other currency type, such as ADS,
              // costs nothing here.
              if(type == CurrencyType.DIAMOND)
                     saveData.diamond -= price;
              else if (type == CurrencyType.ZENI)
                     saveData.zeni -= price;
              
              saveData.UnlockNewCharacter(name);
              SaveGameData();
       }
       
       public int GetNumUnlockedCharacter()
       {
              return saveData.GetNumUnlockedCharacter();
       }
       
       public bool IsUnlockCharacter(string name)
       {
              return saveData.unlockCharacter.Contains(name);
       }

       public void CheckResetNewDay()
       {
              // Compares the calendar date of lastLogin with today, and ResetDailyTask then
              // restamps lastLogin, so the new-day logic runs at most once per day.
              if (saveData.lastLogin.Date != DateTime.Today)
              {
                     ResetDailyTask(true);

                     // While days of the bonus remain, each new day grants 25 diamonds; for
                     // example, with 3 remaining the player gets 25 now and the dialog shows 2.
                     if (saveData.dailyDiamondRemain > 0)
                     {
                            saveData.dailyDiamondRemain--;
                            saveData.diamond += 25;
                            var messageParams = new MessageDialogParams();
                            messageParams.msg = $"You earned 25 diamond! Bonus remmains {saveData.dailyDiamondRemain} days!";
                            DialogManager.Show(DialogIndex.MessageDialog, messageParams);
                     }

                     saveData.playedDay++;
                     SaveGameData();
              }
       }

       public void ResetDailyTask(bool newday)
       {
              // refreshDailyTaskReward is cleared only on a real new day, while the other daily
              // fields are cleared on every call.
              if(newday)
                     saveData.refreshDailyTaskReward = false;
              saveData.doubleDailyTaskReward = false;
              saveData.rewardVideoView = 0;
              saveData.dailyTask = new Dictionary<int, DailyTaskData>();
              
              // lastLogin is stamped with TimeUtility.GetTimeNow, which is what CheckResetNewDay
              // compares against today.
              saveData.lastLogin = TimeUtility.GetTimeNow();
       }
       
       public bool hasFirstPurchaseBonus
       {
              get
              {
                     // Returns true when no pack in ShopManager.AGamePack has a purchase count
                     // above zero, and also when the purchase dictionary is null.
                     var purchased = saveData.iapPurchased;
                     if (purchased == null)
                            return true;

                     for (int i = 0; i < ShopManager.AGamePack.Length; i++)
                     {
                            if (purchased.ContainsKey(ShopManager.AGamePack[i])
                                && purchased[ShopManager.AGamePack[i]] > 0)
                                   return false;
                     }
                     
                     return true;
              }
       }
}
