/*
 * Keeps one persistent object per name across scene loads: a repeat named "!EventSystem" destroys
 * itself, while any other repeat destroys and replaces the cached one.
 */
using UnityEngine;
using System.Collections.Generic;

public class GlobalData : MonoBehaviour
{
	public static Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();

	void Awake ()
	{
		DontDestroyOnLoad (gameObject);
		if (cache.ContainsKey(name))
		{
			if (name.Equals("!EventSystem"))
			{
				DestroyImmediate(gameObject);
			}
			else
			{
				DestroyImmediate(cache[name]);
				cache[name] = gameObject;
			}
		}
		else
		{
			cache[name] = gameObject;
		}
	}
}
