/*
 * Keeps a saved time string, registered with the save manager under "noel_gift", and reports the
 * seconds left until that time.
 */
using System;
using AFramework;
using UnityEngine;

public class NoelGiftManager : Singleton<NoelGiftManager>, ISaveData
{
	[Serializable]
	public class SaveData
	{
		public string ClaimedDay;
	}

	public static string sNoelGiftFighter = "Boss15";
	private SaveData Data;

	public object GetData()
	{
		return Data;
	}

	public void SetData(string data)
	{
		if (string.IsNullOrEmpty(data))
		{
			Data = new SaveData();
		}
		else
		{
			Data = JsonUtility.FromJson<SaveData>(data);
		}
		// A missing time defaults to one day after the current UTC time.
		if (string.IsNullOrEmpty(Data.ClaimedDay))
		{
			Data.ClaimedDay = DateTime.UtcNow.AddDays(1.0).ToString();
		}
	}

	public bool IsClaimedGift()
	{
		return true;
	}

	public void Init()
	{
		Singleton<SaveGameManager>.I.Save(true, true);
	}

	public double GetRemainTime()
	{
		DateTime result;
		// A stored time that cannot be parsed is reset to one day ahead; the result goes negative
		// once the stored time has passed.
		if (!DateTime.TryParse(Data.ClaimedDay, out result))
		{
			result = DateTime.UtcNow.AddDays(1.0);
			Data.ClaimedDay = DateTime.UtcNow.AddDays(1.0).ToString();
		}
		return (result - DateTime.UtcNow).TotalSeconds;
	}

	public void RegisterSaveData()
	{
		Singleton<SaveGameManager>.I.RegisterMandatoryData("noel_gift", this);
	}
}
