/*
 * Debug overlay that counts every loaded UnityEngine.Object once a second, grouped by runtime type
 * and by object name. The Refresh coroutine rebuilds the shared _Counters dictionary, a copy of it
 * sorted by total, and a per-type list of names sorted by count. OnGUI only reads these and draws
 * the types beside the name list of the type picked with a toggle.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class DetectLeaks : MonoBehaviour {

    /// <summary>
    /// Snapshot of _Counters ordered by total count, largest first; it stays null until the first
    /// pass completes, and OnGUI skips drawing until then.
    /// </summary>
    List<KeyValuePair<Type, LeakCounter>> _FullCounters = null;
    Type _SelectedType;

	// Use this for initialization
	void Start () {
        StartCoroutine(Refresh());
	}
	
    IEnumerator Refresh () {
        while (true)
        {
            // Counts are zeroed rather than entries removed, so types and names that no longer
            // exist stay listed with 0.
            foreach (var pairCounter in _Counters)
            {
                pairCounter.Value.allCounters = 0;
                if (pairCounter.Value.objectInstances != null)
                {
                    // The keys are copied first because assigning through the indexer while
                    // enumerating the key collection can invalidate that enumeration.
                    var keys = pairCounter.Value.objectInstances.Keys.ToArray();
                    foreach (var key in keys)
                    {
                        pairCounter.Value.objectInstances[key] = 0;
                    }
                }
                pairCounter.Value.sortedObjectInstances = null;
            }
            // Finds only loaded, active objects; each is tallied under its exact runtime type and
            // under its name within that type, so instances sharing a name add up to one entry.
            UnityEngine.Object[] objects = FindObjectsOfType(typeof(UnityEngine.Object));
            foreach (var item in objects)
            {
                Type t = item.GetType();
                LeakCounter counter = null;
                if (!_Counters.TryGetValue(t, out counter) || counter == null)
                {
                    counter = new LeakCounter();
                    _Counters[t] = counter;
                }
                counter.allCounters++;
                if (counter.objectInstances == null)
                {
                    counter.objectInstances = new Dictionary<string, int>();
                }
                if (!(counter.objectInstances.ContainsKey(item.name)))
                {
                    counter.objectInstances.Add(item.name, 0);
                }
                counter.objectInstances[item.name] ++;
            }
            _FullCounters = new List<KeyValuePair<Type, LeakCounter>>(_Counters);
            _FullCounters.Sort((firstPair, nextPair) =>
            {
                // The arguments are compared in reverse, giving descending order: totals 3 and 7
                // put the 7 first.
                return nextPair.Value.allCounters.CompareTo(firstPair.Value.allCounters);
            });
            foreach (var pairCounter in _Counters)
            {
                pairCounter.Value.sortedObjectInstances = new List<KeyValuePair<string, int>>(pairCounter.Value.objectInstances);
                pairCounter.Value.sortedObjectInstances.Sort((firstPair, nextPair) =>
                {
                    return nextPair.Value.CompareTo(firstPair.Value);
                });
            }
            // The whole rebuild runs within one frame before this wait, so OnGUI never sees a
            // half-filled pass.
            yield return new WaitForSeconds(1f);
        }
    }

    Vector2 _TypeScroll = Vector2.zero;
    Vector2 _InstanceScroll = Vector2.zero;
    Dictionary<Type, LeakCounter> _Counters = new Dictionary<Type, LeakCounter>();
    void OnGUI()
    {
        if (_FullCounters == null)
        {
            return;
        }
        GUILayout.BeginHorizontal();
        _TypeScroll = GUILayout.BeginScrollView(_TypeScroll, false, true, GUIStyle.none, GUI.skin.verticalScrollbar, GUI.skin.box);
        foreach (var typeCounter in _FullCounters)
        {
            GUILayout.BeginHorizontal();
            // The toggle shows on only for the selected type; clicking another type's toggle makes
            // that type the selection, while turning the selected toggle off leaves the selection
            // unchanged.
            if (GUILayout.Toggle(_SelectedType == typeCounter.Key, string.Empty, GUILayout.Width(18)))
            {
                _SelectedType = typeCounter.Key;
            }
            GUILayout.Label(typeCounter.Key + ": ", GUILayout.Width(200));
            GUILayout.Label(string.Empty + typeCounter.Value.allCounters, GUILayout.Width(40));
            GUILayout.EndHorizontal();
        }
        GUILayout.EndScrollView();
        if (_SelectedType != null)
        {
            LeakCounter counter = null;
            if (!_Counters.TryGetValue(_SelectedType, out counter) || 
                counter == null || 
                counter.sortedObjectInstances == null)
            {
                return;
            }
            _InstanceScroll = GUILayout.BeginScrollView(_InstanceScroll, false, true, GUIStyle.none, GUI.skin.verticalScrollbar, GUI.skin.box);
            foreach (var instanceCounter in counter.sortedObjectInstances)
            {
                GUILayout.BeginHorizontal();
                GUILayout.Label(instanceCounter.Key + ": ", GUILayout.Width(200));
                GUILayout.Label(string.Empty + instanceCounter.Value, GUILayout.Width(40));
                GUILayout.EndHorizontal();
            }
            GUILayout.EndScrollView();
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
    }
}
