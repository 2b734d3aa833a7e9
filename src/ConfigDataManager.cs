/*
 * Loads five configuration tables from Resources into static fields, one after another inside a
 * coroutine, and then invokes the caller's callback. Other classes, DataManager among them, read
 * these statics directly, so they should be used only after the callback has fired.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AFramework;
using UnityEngine;

public class ConfigDataManager :SingletonMono<ConfigDataManager>
{      
       public static ConfigBattleMap configBattleMap;
       public static ConfigFighter configFighter;
       public static ConfigAI configAI;
       public static ConfigGameMode configGameMode;
       public static ConfigDailyMission configDailyMission;

       
       
       public void Init(Action callBack)
       {
              StartCoroutine(ConfigLoadSequence(callBack));
       }
       
       private IEnumerator ConfigLoadSequence(Action callBack)
       {
              // Each while loop yields one frame at a time until its field is non-null, so the
              // callback runs only once all five tables are present.
              configBattleMap = Resources.Load("DataTable/ConfigBattleMap", typeof(ScriptableObject)) as ConfigBattleMap;
              while (!configBattleMap) yield return null;

              configFighter = Resources.Load("DataTable/ConfigFighter", typeof(ScriptableObject)) as ConfigFighter;
              while (!configFighter) yield return null;

              configAI = Resources.Load("DataTable/ConfigAI", typeof(ScriptableObject)) as ConfigAI;
              while (!configAI) yield return null;

              configGameMode = Resources.Load("DataTable/ConfigGameMode", typeof(ScriptableObject)) as ConfigGameMode;
              while (!configGameMode) yield return null;

              configDailyMission = Resources.Load("DataTable/ConfigDailyMission", typeof(ScriptableObject)) as ConfigDailyMission;
              while (!configDailyMission) yield return null;
              
              
              // The callback runs within the coroutine's final step, before its last one-frame
              // yield.
              callBack?.Invoke();
              yield return null;
       }
}
