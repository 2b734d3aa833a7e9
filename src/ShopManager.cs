/*
 * Runs the shop's in-app purchases and grants what each product buys. BuyAGamePack turns a pack
 * index into a product id through AGamePack, logs the click, and asks IAPManager to buy it with
 * ReceiveProduct as the callback. On success, ReceiveProduct grants diamonds, zeni, flags or
 * fighter unlocks by product id. It then records the purchase with the price at the same index in
 * AGamePackPrice, saves the game data and refreshes the menu. CurrentFighterWannaBuy carries the
 * chosen fighter from the caller into the GokuUI purchase, so the caller must set it before buying
 * that product.
 */
using System.Collections.Generic;
using System;

using UnityEngine;
using UnityEngine.SceneManagement;
using AFramework;
using AFramework.UI;
using AFramework.IAP;
using DG.Tweening;
using Spine;
using Spine.Unity;

/// <summary>
/// Singleton MonoBehaviour, reached through its singleton base the same way this class reaches
/// DataManager and AdsManager.
/// </summary>
public class ShopManager : SingletonMono<ShopManager>
{
	#region IAPPackage

	private const string GooglePlayPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

	/// <summary>
	/// A position in this array is the packIndex that BuyAGamePack takes, and AGamePackPrice is
	/// read at the same position. Reordering or inserting here shifts both, for example the tiny
	/// coin pack at 29.
	/// </summary>
	public static readonly string[] AGamePack =
	{
		//Diamon Pack
		AGame_DiamondPack_1,  //0
		AGame_DiamondPack_2,  //1
		AGame_DiamondPack_3,  //2
		AGame_DiamondPack_4,  //3
		AGame_DiamondPack_5,  //4
		AGame_DiamondPack_6,  //5
		//Starter Pack
		AGame_StarterPack_1,  //6
		//Buff Gold & Diamond
		AGame_BuffGoldPack,  //7
		//Skill Pack
		AGame_ComboPack_1,  //8
		AGame_ComboPack_2,  //9
		AGame_PoorComboPack_1,  //10
		AGame_PoorComboPack_2,  //11
		//Fighter Pack
		AGame_FighterPack_1,  //12
		AGame_FighterPack_2,  //13
		AGame_FighterPack_3,  //14
		AGame_FighterPack_4,  //15
		AGame_FighterPack_50,  //16
		AGame_FighterPack_All,  //17
		AGame_NoelPack,  //18
		//Booster
		AGame_Unlock_Booster,  //19
		//RemoveAds
		AGame_RemoveAds,  //20
		//Character Pack
		AGame_Character_GokuUI,  //21
		AGame_Character_VegetaUI,  //22
		AGame_Character_Broly,  //23
		AGame_Character_GokuSSJ4,  //24
		AGame_FighterPack_5, //25
		AGame_FighterPack_6, //26
		AGame_FighterPack_7, //27
		AGame_FighterPack_8, //28
		//Coin Pack
		AGame_CoinPack, //29
		AGame_CoinPackMedium, //30
	};


	/// <summary>
	/// Read at the index found for a purchased id in AGamePack. For example, the medium diamond id
	/// sits at index 2, so BuyIAPPack records 5 for it.
	/// </summary>
	public static readonly int[] AGamePackPrice =
	{
		//Diamon Pack
		1, //0
		1, //1
		5, //2
		1, //3
		1, //4
		1, //5
		//Starter Pack
		1, //6
		//Buff Gold & Diamond
		1, //7
		//Skill Pack
		1, //8
		1, //9
		1, //10
		1, //11
		//Fighter Pack
		5,  //12
		5, //13
		5, //14
		5, //15
		5, //16
		10, //17
		2, //18
		//Booster
		2, //19
		//RemoveAds
		3,  //20
		//Character Pack
		1, //21
		1, //22
		1, //23
		1, //24
		2, //25
		2, //26
		2, //27
		2, //28
		//Coin Pack
		1,  //29
		5, //30
		0, //31
	};

	/// <summary>
	/// ReceiveProduct reads entries 1, 2 and 3 here, by position, for the Vegeta, Broly and
	/// GokuSSJ4 products.
	/// </summary>
	public static string[] sCharacterBuyList = {
		"Ultra Instinct Goku",
		"Ultra Instinct Vegeta",
		"Boss1",
		"Boss2",
	};

	/// <summary>
	/// Each pack array lists the fighters its purchase unlocks, as names passed to
	/// IsUnlockCharacter and UnlockNewCharacter. With an empty array the loop does nothing and only
	/// the success message shows.
	/// </summary>
	public static readonly string[] PackNoel_Fighters = {"Boss13", "Boss14", "Boss16", "Boss17"};
	public static readonly string[] Pack1_Fighters = {"Ultra Instinct Vegeta", "Ultra Instinct Goku", "Boss8", "Boss7"};
	public static readonly string[] Pack2_Fighters = {};
	public static readonly string[] Pack3_Fighters = {};
	public static readonly string[] Pack4_Fighters = {};
	public static readonly string[] Pack5_Fighters = {"Cell", "Mabuu", "Trunk", "Beruss", "Picolo"};
	public static readonly string[] Pack50_Fighters =
	{
		"ZAMASU", "ANDROID 17", "TOPU 4", "TOPU 9", "TOPU 1", "HIT", "JIREN", "CHAMPA U6",
		"ZENO", "NEW SAIYAN", "ULTRA JIREN", "GOKU BLUE", "GOD BLACK GOKU",
	};
	/// <summary>
	/// This list repeats every Pack50 name and also holds VEGETA and GOKU_SSJ3 from the starter
	/// pack. The IsUnlockCharacter check skips fighters the player already owns, so the overlap
	/// unlocks nothing twice.
	/// </summary>
	public static readonly string[] PackAll_Fighters =
	{
		"ZAMASU", "ANDROID 17", "TOPU 4", "TOPU 9", "TOPU 1", "HIT", "JIREN", "CHAMPA U6",
		"ZENO", "NEW SAIYAN", "ULTRA JIREN", "GOKU BLUE", "GOD BLACK GOKU",
		"Boss1", "Boss2", "Boss3", "Boss4", 
		"Boss5",
		"Boss9", "Oozaru Cumber", "FU",
		"VEGETA", "GOKU_SSJ3",
	};

	/// <summary>
	/// These are const rather than readonly because the switch in ReceiveProduct uses them as case
	/// labels. IAPManager's callback returns the same ids.
	/// </summary>
	public const string AGame_DiamondPack_1 = "com.dragon.tinydiamond";
	public const string AGame_DiamondPack_2 = "com.dragon.littlediamond";
	public const string AGame_DiamondPack_3 = "com.dragon.mediumdiamond";
	public const string AGame_DiamondPack_4 = "com.dragon.bigdiamond";
	public const string AGame_DiamondPack_5 = "com.dragon.superbigdiamond";
	public const string AGame_DiamondPack_6 = "com.dragon.hugediamond";
	public const string AGame_StarterPack_1 = "com.dragon.starterpack";
	public const string AGame_BuffGoldPack = "com.dragon.goldbuff";
	public const string AGame_ComboPack_1 = "com.dragon.combo5.5";
	public const string AGame_ComboPack_2 = "com.dragon.combo10.7";
	public const string AGame_PoorComboPack_1 = "com.dragon.combo1.5";
	public const string AGame_PoorComboPack_2 = "com.dragon.combo1.7";
	public const string AGame_FighterPack_1 = "com.dragon.fighter_pack.1";
	public const string AGame_FighterPack_2 = "com.dragon.fighter_pack.2";
	public const string AGame_FighterPack_3 = "com.dragon.fighter_pack.3";
	public const string AGame_FighterPack_4 = "com.dragon.fighter_pack.4";
	public const string AGame_FighterPack_50 = "com.dragon.fighter_pack.50";
	public const string AGame_FighterPack_All = "com.dragon.fighter_pack.all";
	public const string AGame_NoelPack = "com.dragon.noel_fighter_pack";
	public const string AGame_Unlock_Booster = "com.dragon.booster";
	public const string AGame_RemoveAds = "com.dragon.removeads";
	public const string AGame_Character_GokuUI = "com.dragon.gokuui";
	public const string AGame_Character_VegetaUI = "com.dragon.vegetaui";
	public const string AGame_Character_Broly = "com.dragon.broly";
	public const string AGame_Character_GokuSSJ4 = "com.dragon.gokussj4";

	public const string AGame_FighterPack_5 = "com.dragon.fighter_pack.5";
	public const string AGame_FighterPack_6 = "com.dragon.fighter_pack.6";
	public const string AGame_FighterPack_7 = "com.dragon.fighter_pack.7";
	public const string AGame_FighterPack_8 = "com.dragon.fighter_pack.8";

	public const string AGame_CoinPack = "com.dragon.tinycoin";
	public const string AGame_CoinPackMedium = "com.dragon.mediumcoin";

	#endregion

    /// <summary>
    /// Index into ConfigDataManager.configFighter.records for the GokuUI product. The value -1
    /// means no fighter is chosen, and ReceiveProduct clamps it to a valid index before use.
    /// </summary>
    public int CurrentFighterWannaBuy = -1;

    #region AGame_IAP
    /// <summary>
    /// Purchase callback handed to IAPManager.PurchaseItem by BuyAGamePack.
    /// </summary>
    void ReceiveProduct(bool isSuccess, string id)
	{
		// A failed purchase grants nothing, records nothing and skips the save and menu refresh.
		if (!isSuccess) return;

		// This is -1 when the id is not in AGamePack, and the BuyIAPPack call below then passes
		// price 0.
		int price_index = Array.FindIndex(AGamePack, packageID => packageID == id);

		switch (id)
		{
			case AGame_DiamondPack_1:
				// The first-purchase bonus adds half, rounded down by integer division. 25 becomes
				// 25 + 12 = 37, and that figure is both added and shown in the dialog.
				int diamondPack1 = 25;
				if (Singleton<GameDataManager>.I.HasFirstPurchaseBonus())
					diamondPack1 += diamondPack1 / 2;
				SingletonMono<DataManager>.I.saveData.diamond += diamondPack1;
				DialogManager.Show(DialogIndex.BuyDiamondDialog, new BuyDiamondDialogParams
					{
						diamond = diamondPack1
					});
				break;
			case AGame_DiamondPack_2:
				break;
			case AGame_DiamondPack_3:
				// With the bonus, 200 becomes 200 + 100 = 300.
				int diamondPack3 = 200;
				if (Singleton<GameDataManager>.I.HasFirstPurchaseBonus())
					diamondPack3 += diamondPack3/2;
				SingletonMono<DataManager>.I.saveData.diamond += diamondPack3;
				DialogManager.Show(DialogIndex.BuyDiamondDialog, new BuyDiamondDialogParams
					{
						diamond = diamondPack3
					});
				break;
			case AGame_DiamondPack_4:
				break;
			case AGame_DiamondPack_5:
				break;
			case AGame_DiamondPack_6:
				break;
			case AGame_StarterPack_1:
				// Each unlock is guarded, so buying the pack again does not add VEGETA or
				// GOKU_SSJ3 twice.
				if (!SingletonMono<DataManager>.I.IsUnlockCharacter("VEGETA"))
					SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("VEGETA");
				if (!SingletonMono<DataManager>.I.IsUnlockCharacter("GOKU_SSJ3"))
					SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("GOKU_SSJ3");

				DialogManager.Show(DialogIndex.MessageDialog, new MessageDialogParams {msg = "Starter Pack 1 purchase success"});
				break;
			case AGame_BuffGoldPack:
				// This only sets the flag. The code that reads buffgold applies the effect.
				SingletonMono<DataManager>.I.saveData.buffgold = true;
				DialogManager.Show(DialogIndex.MessageDialog,
					new MessageDialogParams {msg = "Buff Win Gold purchase success"});
				break;
			case AGame_FighterPack_1:
				// Same guarded-unlock loop as the other fighter packs, run over Pack1_Fighters.
				for (int i = 0; i < Pack1_Fighters.Length; i++)
				{
					if (!SingletonMono<DataManager>.I.IsUnlockCharacter(Pack1_Fighters[i]))
						SingletonMono<DataManager>.I.saveData.UnlockNewCharacter(Pack1_Fighters[i]);
				}

				DialogManager.Show(DialogIndex.MessageDialog,
					new MessageDialogParams {msg = "Fighter Ultral Instinct Pack purchase success"});
				break;
			case AGame_FighterPack_2:
				for (int i = 0; i < Pack2_Fighters.Length; i++)
				{
					if (!SingletonMono<DataManager>.I.IsUnlockCharacter(Pack2_Fighters[i]))
						SingletonMono<DataManager>.I.saveData.UnlockNewCharacter(Pack2_Fighters[i]);
				}

				DialogManager.Show(DialogIndex.MessageDialog,
					new MessageDialogParams {msg = "Fighter Xeno Pack purchase success"});
				break;
			case AGame_FighterPack_3:
				for (int i = 0; i < Pack3_Fighters.Length; i++)
				{
					if (!SingletonMono<DataManager>.I.IsUnlockCharacter(Pack3_Fighters[i]))
						SingletonMono<DataManager>.I.saveData.UnlockNewCharacter(Pack3_Fighters[i]);
				}

				DialogManager.Show(DialogIndex.MessageDialog,
					new MessageDialogParams {msg = "Fighter Abe SSJ Pack purchase success"});
				break;
			case AGame_FighterPack_4:
				for (int i = 0; i < Pack4_Fighters.Length; i++)
				{
					if (!SingletonMono<DataManager>.I.IsUnlockCharacter(Pack4_Fighters[i]))
						SingletonMono<DataManager>.I.saveData.UnlockNewCharacter(Pack4_Fighters[i]);
				}

				DialogManager.Show(DialogIndex.MessageDialog,
					new MessageDialogParams {msg = "Fighter Super God Pack purchase success"});
				break;
			case AGame_FighterPack_5:
				for (int i = 0; i < Pack5_Fighters.Length; i++)
				{
					if (!SingletonMono<DataManager>.I.IsUnlockCharacter(Pack5_Fighters[i]))
						SingletonMono<DataManager>.I.saveData.UnlockNewCharacter(Pack5_Fighters[i]);
				}

				DialogManager.Show(DialogIndex.MessageDialog,
					new MessageDialogParams {msg = "Fighter Old God Pack purchase success"});
				break;
			case AGame_FighterPack_50:
				for (int i = 0; i < Pack50_Fighters.Length; i++)
				{
					if (!SingletonMono<DataManager>.I.IsUnlockCharacter(Pack50_Fighters[i]))
						SingletonMono<DataManager>.I.saveData.UnlockNewCharacter(Pack50_Fighters[i]);
				}

				DialogManager.Show(DialogIndex.MessageDialog,
					new MessageDialogParams {msg = "Special Fighter Pack purchase success"});
				break;
			case AGame_FighterPack_All:
				for (int i = 0; i < PackAll_Fighters.Length; i++)
				{
					if (!SingletonMono<DataManager>.I.IsUnlockCharacter(PackAll_Fighters[i]))
						SingletonMono<DataManager>.I.saveData.UnlockNewCharacter(PackAll_Fighters[i]);
				}

				DialogManager.Show(DialogIndex.MessageDialog,
					new MessageDialogParams {msg = "All Fighter Pack purchase success"});
				break;
			case AGame_NoelPack:
				for (int i = 0; i < PackNoel_Fighters.Length; i++)
				{
					if (!SingletonMono<DataManager>.I.IsUnlockCharacter(PackNoel_Fighters[i]))
						SingletonMono<DataManager>.I.saveData.UnlockNewCharacter(PackNoel_Fighters[i]);
				}

				DialogManager.Show(DialogIndex.MessageDialog,
					new MessageDialogParams {msg = "Noel Pack purchase success"});
				break;
			case AGame_Unlock_Booster:
				DialogManager.Show(DialogIndex.MessageDialog,
					new MessageDialogParams {msg = "Purchase Forever Booster success"});
				break;
			case AGame_RemoveAds:
				// Hides the banner right away. Only the save below persists the purchase.
				SingletonMono<AdsManager>.I.HideBanner();
				DialogManager.Show(DialogIndex.MessageDialog,
					new MessageDialogParams { msg = "Purchase Remove Ads success" });
				break;
			case AGame_Character_GokuUI:

				// Mathf.Clamp keeps the index inside records. An unset value of -1 becomes 0, and
				// a value past the end becomes Count - 1, so the purchase always unlocks some
				// record.
				CurrentFighterWannaBuy = Mathf.Clamp(CurrentFighterWannaBuy, 0, ConfigDataManager.configFighter.records.Count - 1);

				// This unlock has no IsUnlockCharacter guard, unlike the pack cases.
				SingletonMono<DataManager>.I.saveData.UnlockNewCharacter(ConfigDataManager.configFighter.records[CurrentFighterWannaBuy].name);
				DialogManager.Show(DialogIndex.MessageDialog,
					new MessageDialogParams {msg = string.Format("{0} purchase success", ConfigDataManager.configFighter.records[CurrentFighterWannaBuy].display_name)});
				
				// Reset so the next GokuUI purchase must pick a fighter again rather than reuse
				// this one.
				CurrentFighterWannaBuy = -1;
				
				break;
			case AGame_Character_VegetaUI:
				SingletonMono<DataManager>.I.saveData.UnlockNewCharacter(sCharacterBuyList[1]);
				DialogManager.Show(DialogIndex.MessageDialog,
					new MessageDialogParams { msg = "Fighter Vegita purchase success" });
				break;
			case AGame_Character_Broly:
				SingletonMono<DataManager>.I.saveData.UnlockNewCharacter(sCharacterBuyList[2]);
				DialogManager.Show(DialogIndex.MessageDialog,
					new MessageDialogParams { msg = "Fighter Brocky purchase success" });
				break;
			case AGame_Character_GokuSSJ4:
				SingletonMono<DataManager>.I.saveData.UnlockNewCharacter(sCharacterBuyList[3]);
				DialogManager.Show(DialogIndex.MessageDialog,
					new MessageDialogParams { msg = "Fighter Gosu SSJ purchase success" });
				break;
			case AGame_FighterPack_6:
			case AGame_FighterPack_7:
			case AGame_FighterPack_8:
				break;
			case AGame_CoinPack:
				// Fixed amount with no first-purchase bonus, unlike the diamond packs.
				SingletonMono<DataManager>.I.saveData.zeni += 100;
				DialogManager.Show(DialogIndex.BuyZeniDialog, new BuyZeniDialogParams
				{
					zeni = 100
				});
				break;
			case AGame_CoinPackMedium:
				SingletonMono<DataManager>.I.saveData.zeni += 800;
				DialogManager.Show(DialogIndex.BuyZeniDialog, new BuyZeniDialogParams
				{
					zeni = 800
				});
				break;
		}

		// Runs for every successful id, including cases that grant nothing in the switch. The
		// price index found above picks the price, or 0 when there is none.
		Singleton<GameDataManager>.I.BuyIAPPack(id, price_index >= 0 ? AGamePackPrice[price_index] : 0);

		// Saving after the grant persists the new balances and unlocks. Refreshing afterwards lets
		// the menu show them.
		SingletonMono<DataManager>.I.SaveGameData();
		CanvasManager.RefreshMenu();
	}

	/// <summary>
	/// packIndex must be a valid index into AGamePack, or the lookup throws
	/// IndexOutOfRangeException. Without a connection the method shows a message and returns before
	/// tracking or purchasing.
	/// </summary>
	public void BuyAGamePack(int packIndex)
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			DialogManager.Show(DialogIndex.MessageDialog,new MessageDialogParams{msg = "Dont have internet connection! Please try later!"});
			return;
		}

		string name = AGamePack[packIndex];
		// The click is tracked before the purchase starts, so the event fires whether or not the
		// purchase later succeeds.
		TrackClickBuy(name);
		// ReceiveProduct runs later, when IAPManager reports the result together with the product
		// id.
		ManualSingletonMono<IAPManager>.I.PurchaseItem(name, ReceiveProduct);
	}

	public void TrackClickBuy(string packageID)
	{
		// The event carries one property, Package, set to the product id.
		Dictionary<string, object> properties = new Dictionary<string, object>();
		properties["Package"] = packageID;
		SingletonMono<TrackingManager>.I.TrackEvent("CLICK_IAP", properties);
	}

	#endregion
}
